/*
 * Variants taken from an ap value after its first hyphen; Unspecified is the fallback.
 */
namespace Google.Play.Games.ReleaseInfo
{
    public enum InstallVariant
    {
        Unspecified,
        Standard,
        Developer,
    }
}
