/*
 * Answers questions about an install from three sources: paths under the --install-dir argument,
 * attributes of this assembly, and Omaha values under Software\Google\Update. Properties are
 * computed on every read, so registry and file changes show at once. Only the app icon is cached,
 * in a static field shared by all instances. The folder type picks the registry hive: User reads
 * the current-user hive, and any other type reads the local-machine hive.
 */
using Google.Hpe.Shared.V1;
using Google.Play.Games.Metrics;
using Google.Play.Games.OmahaInteg;
using Google.Play.Games.ReleaseInfo;
using Google.Play.Games.Service.BattlestarEnvironment.API;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
namespace Google.Play.Games.Service.BattlestarEnvironment
{
    /// The environment of a Windows install, from its folders and Omaha's registry values.
    public class WindowsBattlestarEnvironment : IBattlestarEnvironment
    {
        /// <summary>
        /// Its product, title, informational version, version and configuration attributes supply
        /// the names and version strings below.
        /// </summary>
        private static readonly Assembly Library = typeof(WindowsBattlestarEnvironment).Assembly;

        /// <summary>
        /// Static, so the first extracted icon is shared by every instance for the life of the
        /// process.
        /// </summary>
        private static Icon appIcon;

        public WindowsBattlestarEnvironment(BattlestarInstallerParams battlestarInstallerParams)
        {
            BattlestarInstallerParams = battlestarInstallerParams;
        }

        public string ImagesRootDir => InInstallDir("images");
        public string VendorRootDir => InInstallDir("vendor");
        public string EmulatorRootFileSystem => Path.Combine(ImagesRootDir, "rootfs.img");
        public string EmulatorBios => Path.Combine(ImagesRootDir, "bios.rom");
        /// <summary>
        /// Read from the launcher_path client-state value, and null when the value or key is
        /// absent.
        /// </summary>
        public string BootstrapperExePath => (string)ClientState("launcher_path");
        public string ServiceExeDir => InInstallDir("service");
        public string EmulatorRuntimeDir => InInstallDir("emulator");
        public string DriverDir => InInstallDir("drivers");

        public string LocalAppDataDir => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationName);

        /// <summary>
        /// For "C:\dir", GetPathRoot gives "C:\", and trimming the separator leaves "C:".
        /// </summary>
        public string InstallFolderDriveLetter =>
            Path.GetPathRoot(BattlestarInstallerParams.InstallDir).TrimEnd(Path.DirectorySeparatorChar);

        public string UserAppDataFolderDriveLetter => Path.GetPathRoot(LocalAppDataDir).TrimEnd(Path.DirectorySeparatorChar);

        public string DefaultLogDir => Path.Combine(LocalAppDataDir, "Logs");
        /// <summary>
        /// True only for the User folder type, which also sends every registry read to the
        /// current-user hive.
        /// </summary>
        public bool IsInstalledInSxsuMode => InstallFolderType == BattlestarInstallerFolderType.User;

        /// <summary>
        /// File.Exists is false for a null path, so a missing launcher_path value keeps this false.
        /// </summary>
        public bool IsInstalled => File.Exists(EmulatorBios) && File.Exists(EmulatorRootFileSystem)
            && File.Exists(BootstrapperExePath);

        public string ProductName => Library.GetCustomAttribute<AssemblyProductAttribute>().Product;
        /// <summary>
        /// The title also names the local app-data folder and the executable name.
        /// </summary>
        public string ApplicationName => Library.GetCustomAttribute<AssemblyTitleAttribute>().Title;
        public string ApplicationNameWithSuffix => ApplicationName + ".exe";
        public string ExitingText => "Exiting " + ProductName + "...";

        /// <summary>
        /// Returns null until all three files exist. After that, the first extracted icon is
        /// returned to every instance, even if launcher_path later changes.
        /// </summary>
        public Icon AppIcon => IsInstalled ? appIcon ?? (appIcon = Icon.ExtractAssociatedIcon(BootstrapperExePath)) : null;

        public string Version => Library.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        public string VersionCode => Library.GetName().Version.Build.ToString();

        public string VersionType => Library.GetCustomAttribute<AssemblyConfigurationAttribute>().Configuration;

        public Version WindowsVersion => Environment.OSVersion.Version;
        public string OmahaAppId => "{95EE0C3C-FC43-4CDD-8D24-FCBD29FEC40D}";
        /// <summary>
        /// Reads pv from the Clients key, while most values come from ClientState.
        /// </summary>
        public string OmahaChannelVersion => (string)ReadValue(@"\Clients\" + OmahaAppId, "pv");
        public string RegistryUserName => Environment.UserName;
        /// <summary>
        /// Parsed anew from the ap value on each read; with no ap value this is Production.
        /// </summary>
        public OmahaChannel OmahaChannel => GetCurrentApValue().Channel;
        public ReleaseChannel ReleaseChannel => BattlestarInstallerParams.Channel;
        public BattlestarInstallerParams BattlestarInstallerParams { get; }
        public BattlestarInstallerFolderType InstallFolderType => BattlestarInstallerParams.FolderType;

        /// <summary>
        /// Both values are read from the Update key itself, since the subkey is empty.
        /// </summary>
        public GoogleUpdaterDetails OmahaDetails =>
            new GoogleUpdaterDetails((string)ReadValue("", "path"), (string)ReadValue("", "version"));

        /// <summary>
        /// On for Dev and Staging, off for Production and Static.
        /// </summary>
        public bool IsInternalSettingsOn => IsDev || ReleaseChannel == ReleaseChannel.Staging;
        public bool EnableDelayedCompatibilityCheck => ReleaseChannel == ReleaseChannel.Staging;
        public string ContentDir => Path.Combine(ServiceExeDir, "Content");
        /// <summary>
        /// A missing value gives null. A present value must be a DWORD, which reads as int, for the
        /// unboxing cast to succeed.
        /// </summary>
        public int? RecorderLogSource => (int?)ClientState("recorder_log_source");
        public string RecorderBattlestarWindowsId => (string)ClientState("recorder_windows_id");
        public string RecorderDelegateLibDllDir => Path.Combine(ServiceExeDir, "DelegateLib.dll");
        public string CrashpadHandlerExePath => Path.Combine(ServiceExeDir, "crashpad_handler.exe");
        public string CPerfettoDllPath => Path.Combine(ServiceExeDir, "cperfetto.dll");

        /// <summary>
        /// Windows 11 still reports major version 10, so its first build, 22000, marks it.
        /// </summary>
        public bool IsAtLeastWindows11 => Environment.OSVersion.Platform == PlatformID.Win32NT
            && WindowsVersion >= new Version(10, 0, 22000);

        public bool IsDev => ReleaseChannel == ReleaseChannel.Dev;

        /// <summary>
        /// Each call reads the registry again and builds a new ApValue.
        /// </summary>
        public ApValue GetCurrentApValue() => new ApValue((string)ClientState("ap"));
        public InstallVariant GetCurrentVariant() => GetCurrentApValue().Variant;
        public string GetStagedVersion() => (string)ClientState("staged_pv");
        /// <summary>
        /// Staged and target ap values are parsed the same way, and only their variants are kept.
        /// </summary>
        public InstallVariant GetStagedVariant() => new ApValue((string)ClientState("staged_ap")).Variant;
        public InstallVariant GetTargetVariant() => new ApValue((string)ClientState("target_ap")).Variant;
        public string GetTargetPv() => (string)ClientState("target_pv");

        private string InInstallDir(string name) => Path.Combine(BattlestarInstallerParams.InstallDir, name);

        private object ClientState(string name) => ReadValue(@"\ClientState\" + OmahaAppId, name);

        private object ReadValue(string subKey, string name)
        {
            // The hive is chosen on every read from the current folder type.
            RegistryKey hive = IsInstalledInSxsuMode ? Registry.CurrentUser : Registry.LocalMachine;
            // OpenSubKey gives null for a missing key, which makes the result null. The key is
            // disposed after the single read.
            using (RegistryKey key = hive.OpenSubKey(@"Software\Google\Update" + subKey))
            {
                return key?.GetValue(name);
            }
        }
    }
}
