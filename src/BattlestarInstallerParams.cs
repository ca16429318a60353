using Google.Play.Games.Metrics;
using System;
using System.Linq;
namespace Google.Hpe.Shared.V1
{
    /// The command line args passed to BattlestarInstaller.
    public class BattlestarInstallerParams
    {
        /// <summary>
        /// Parses --install-dir=PATH, --folder-type=NAME and --channel=NAME.
        /// </summary>
        /// <exception cref="ArgumentException">An argument is unknown, a name is unknown, or
        /// --install-dir is missing.</exception>
        public BattlestarInstallerParams(string[] args)
        {
            foreach (string arg in args)
            {
                int equals = arg.IndexOf('=');
                string name = equals < 0 ? arg : arg.Substring(0, equals);
                string value = arg.Substring(equals + 1);
                switch (name)
                {
                    case "--install-dir":
                        InstallDir = value;
                        break;
                    case "--folder-type":
                        FolderType = Parse<BattlestarInstallerFolderType>(name, value);
                        break;
                    case "--channel":
                        Channel = Parse<ReleaseChannel>(name, value);
                        break;
                    default:
                        throw new ArgumentException("Unknown argument: " + arg);
                }
            }
            if (InstallDir == null)
            {
                throw new ArgumentException("Missing --install-dir");
            }
        }

        public string InstallDir { get; }

        public BattlestarInstallerFolderType FolderType { get; } = BattlestarInstallerFolderType.Common;

        public ReleaseChannel Channel { get; } = ReleaseChannel.Production;

        private static T Parse<T>(string name, string value) where T : struct
        {
            if (!Enum.GetNames(typeof(T)).Contains(value, StringComparer.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Unknown " + name + " value: " + value);
            }
            return (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
