namespace Google.Play.Games.ReleaseInfo
{
    /// The variants an install can take.
    public enum InstallVariant
    {
        Unspecified,
        Standard,
        Developer,
    }
}
