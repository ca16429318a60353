/*
 * Holds the updater's path and version as read from the registry; either may be null.
 */
namespace Google.Play.Games.OmahaInteg
{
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
