/*
 * Channels accepted by --channel; Dev and Staging turn on extra environment settings.
 */
namespace Google.Play.Games.Metrics
{
    public enum ReleaseChannel
    {
        Dev,
        Staging,
        Production,
        Static,
    }
}
