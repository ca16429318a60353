namespace Google.Play.Games.Metrics
{
    /// The release channels that usage reporting tells apart.
    public enum ReleaseChannel
    {
        Dev,
        Staging,
        Production,
        Static,
    }
}
