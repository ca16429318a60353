/*
 * Parses "--name=value" arguments into an install directory, a folder type and a release channel.
 * Any unknown name, bad enum value or missing install directory throws ArgumentException. Folder
 * type and channel default to Common and Production, and a repeated flag overwrites the earlier
 * one.
 */
using Google.Play.Games.Metrics;
using System;
using System.Linq;
namespace Google.Hpe.Shared.V1
{
    /// The command line args passed to BattlestarInstaller.
    public class BattlestarInstallerParams
    {
        public BattlestarInstallerParams(string[] args)
        {
            foreach (string arg in args)
            {
                // A limit of 2 keeps any '=' inside the value, as in a path.
                string[] pair = arg.Split(new[] { '=' }, 2);
                switch (pair[0])
                {
                    case "--install-dir":
                        // A bare "--install-dir" sets null, so the check below fails even if an
                        // earlier arg had set a path. An empty value after '=' gives "", which
                        // passes.
                        InstallDir = pair.Length > 1 ? pair[1] : null;
                        break;
                    case "--folder-type":
                        FolderType = Parse<BattlestarInstallerFolderType>(pair);
                        break;
                    case "--channel":
                        Channel = Parse<ReleaseChannel>(pair);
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

        private static T Parse<T>(string[] pair) where T : struct
        {
            // This fails on a missing value or a name not in the enum, compared ignoring case. For
            // example, "--folder-type=Roaming" gives "Unknown value of --folder-type=Roaming",
            // because the join rebuilds the arg.
            if (pair.Length < 2 || !Enum.GetNames(typeof(T)).Contains(pair[1], StringComparer.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Unknown value of " + string.Join("=", pair));
            }
            return (T)Enum.Parse(typeof(T), pair[1], true);
        }
    }
}
