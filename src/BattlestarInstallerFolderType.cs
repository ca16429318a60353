/*
 * Install folder kinds; User makes the environment read the current-user registry hive.
 */
namespace Google.Hpe.Shared.V1
{
    public enum BattlestarInstallerFolderType
    {
        User,
        Common,
        Long,
        Short,
    }
}
