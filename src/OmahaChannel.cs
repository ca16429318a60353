/*
 * Channels taken from an ap value before its first hyphen; Production is the fallback.
 */
namespace Google.Play.Games.OmahaInteg
{
    public enum OmahaChannel
    {
        Dev,
        Staging,
        Production,
    }
}
