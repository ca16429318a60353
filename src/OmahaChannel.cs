namespace Google.Play.Games.OmahaInteg
{
    /// The update channels that Omaha serves.
    public enum OmahaChannel
    {
        Dev,
        Staging,
        Production,
    }
}
