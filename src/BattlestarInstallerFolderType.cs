namespace Google.Hpe.Shared.V1
{
    /// The kinds of folder the installer can install into.
    public enum BattlestarInstallerFolderType
    {
        User,
        Common,
        Long,
        Short,
    }
}
