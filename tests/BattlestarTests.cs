/*
 * xUnit tests that build environments from argument lists and run them against the real
 * current-user registry and a temp folder. The shared environment uses the User folder type, so
 * its Omaha reads go to the current-user hive, where the tests write through the update key. Each
 * test gets a new instance, and Dispose deletes the written keys, the version value and the
 * folder.
 */
using Google.Hpe.Shared.V1;
using Google.Play.Games.OmahaInteg;
using Google.Play.Games.ReleaseInfo;
using Google.Play.Games.Service.BattlestarEnvironment;
using Microsoft.Win32;
using System;
using System.IO;
using Xunit;
namespace Google.Play.Games.Tests
{
    public class BattlestarTests : IDisposable
    {
        /// <summary>
        /// Static, so every test in the class shares one folder path. Dispose deletes the folder
        /// after each test, so the next test starts with no files.
        /// </summary>
        private static readonly string Dir = Path.GetTempPath() + Guid.NewGuid();
        private readonly WindowsBattlestarEnvironment env = Make("--install-dir=" + Dir, "--folder-type=User");
        /// <summary>
        /// CreateSubKey opens the key if it exists. Dispose deletes only what these tests write.
        /// </summary>
        private readonly RegistryKey update = Registry.CurrentUser.CreateSubKey(@"Software\Google\Update");

        public void Dispose()
        {
            // Passing false lets cleanup succeed when a test wrote nothing there.
            update.DeleteSubKeyTree(@"ClientState\" + env.OmahaAppId, false);
            update.DeleteSubKeyTree(@"Clients\" + env.OmahaAppId, false);
            update.DeleteValue("version", false);
            update.Dispose();
            if (Directory.Exists(Dir))
            {
                Directory.Delete(Dir, true);
            }
        }

        private static WindowsBattlestarEnvironment Make(params string[] args) =>
            new WindowsBattlestarEnvironment(new BattlestarInstallerParams(args));

        /// <summary>
        /// Writes under ClientState unless "Clients\" is passed, creating the subkey as needed.
        /// </summary>
        private void Write(string name, object value, string subKey = @"ClientState\") =>
            update.CreateSubKey(subKey + env.OmahaAppId).SetValue(name, value);

        [Theory]
        [InlineData("--verbose")]
        [InlineData("--folder-type=Roaming")]
        [InlineData("--install-dir")]
        public void InstallerParamsRejectBadArgs(string arg)
        {
            // Each arg appears in its message: "--verbose" in the unknown-argument message,
            // "Roaming" through the rebuilt pair, and a bare "--install-dir" in "Missing
            // --install-dir".
            Assert.Contains(arg, Assert.Throws<ArgumentException>(() => Make(arg)).Message);
        }

        [Theory]
        [InlineData("dev", true, true, false)]
        [InlineData("Staging", false, true, true)]
        [InlineData("production", false, false, false)]
        public void ChannelSettingsFollowReleaseChannel(string channel, bool dev, bool internalOn, bool delayed)
        {
            // Channel names match ignoring case. The "x" directory is never read by these flags.
            var settings = Make("--install-dir=x", "--channel=" + channel);

            Assert.Equal(dev, settings.IsDev);
            Assert.Equal(internalOn, settings.IsInternalSettingsOn);
            Assert.Equal(delayed, settings.EnableDelayedCompatibilityCheck);
        }

        [Fact]
        public void LayoutIsBuiltOnInstallAndUserFolders()
        {
            Assert.Equal(Path.Combine(Dir, "images", "bios.rom"), env.EmulatorBios);
            Assert.Equal(Path.Combine(Dir, "service", "Content"), env.ContentDir);
            // Expects the assembly title to be Battlestar.
            Assert.EndsWith(Path.Combine("Battlestar", "Logs"), env.DefaultLogDir);
            Assert.StartsWith(env.InstallFolderDriveLetter + Path.DirectorySeparatorChar, Dir);
            Assert.StartsWith(env.UserAppDataFolderDriveLetter + Path.DirectorySeparatorChar, env.DefaultLogDir);
        }

        [Fact]
        public void IsInstalledOnlyOnceAllKeyFilesExist()
        {
            string launcher = Path.Combine(Dir, "launcher.exe");
            Directory.CreateDirectory(env.ImagesRootDir);
            Write("launcher_path", launcher);

            // Before each file is written, the checks see the state with that file and the ones
            // after it still missing.
            foreach (string file in new[] { env.EmulatorBios, env.EmulatorRootFileSystem, launcher })
            {
                Assert.False(env.IsInstalled);
                Assert.Null(env.AppIcon);
                File.WriteAllText(file, "");
            }
            // The second environment returns the same object because the icon cache is static.
            Assert.NotNull(env.AppIcon);
            Assert.Same(env.AppIcon, new WindowsBattlestarEnvironment(env.BattlestarInstallerParams).AppIcon);
        }

        [Fact]
        public void ProductVersionAndOperatingSystemAreRead()
        {
            Assert.Equal("Exiting Battlestar...", env.ExitingText);
            Assert.StartsWith("1.0.0", env.Version);
            // Expects build part 0 and the Debug configuration from the test assembly's
            // attributes.
            Assert.Equal("0", env.VersionCode);
            Assert.Equal("Debug", env.VersionType);
            Assert.Equal(Environment.OSVersion.Version, env.WindowsVersion);
            // Asserts only that Windows 11 is never reported off Win32NT.
            Assert.False(env.IsAtLeastWindows11 && Environment.OSVersion.Platform != PlatformID.Win32NT);
        }

        [Fact]
        public void OmahaStateIsReadFromTheUserHiveInSxsuModeOnly()
        {
            // The version value sits directly on Update, pv under Clients, and the rest under
            // ClientState.
            update.SetValue("version", "1.3");
            Write("pv", "2.0", @"Clients\");
            Write("staged_ap", "staging-standard");
            Write("recorder_log_source", 7);

            Assert.Equal("1.3", env.OmahaDetails.Version);
            Assert.Equal("2.0", env.OmahaChannelVersion);
            Assert.Equal(InstallVariant.Standard, env.GetStagedVariant());
            Assert.Equal(7, env.RecorderLogSource);
            // Without --folder-type the type is Common, so the read goes to the local-machine
            // hive, where this test wrote nothing.
            Assert.Null(Make("--install-dir=x").RecorderLogSource);
        }

        /// <summary>
        /// "DEV" has no hyphen, so its variant is Unspecified. "beta" is no channel, so it falls
        /// back to Production, and "x" is no variant.
        /// </summary>
        [Theory]
        [InlineData("DEV", OmahaChannel.Dev, InstallVariant.Unspecified)]
        [InlineData("beta-Standard", OmahaChannel.Production, InstallVariant.Standard)]
        [InlineData("staging-x", OmahaChannel.Staging, InstallVariant.Unspecified)]
        public void ApValueIsReadAfreshAndParsed(string ap, OmahaChannel channel, InstallVariant variant)
        {
            // No ap value is written yet, so the channel falls back to Production.
            Assert.Equal(OmahaChannel.Production, env.OmahaChannel);

            Write("ap", ap);

            Assert.Equal(channel, env.GetCurrentApValue().Channel);
            Assert.Equal(variant, env.GetCurrentVariant());
        }
    }
}
