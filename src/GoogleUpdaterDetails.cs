namespace Google.Play.Games.OmahaInteg
{
    /// Where Omaha itself is installed, and its version.
    public class GoogleUpdaterDetails
    {
        public GoogleUpdaterDetails(string path, string version)
        {
            Path = path;
            Version = version;
        }

        public string Path { get; }

        public string Version { get; }
    }
}
