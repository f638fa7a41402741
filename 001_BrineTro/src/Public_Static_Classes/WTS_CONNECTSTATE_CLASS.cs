/*
 * Mirrors the Windows session connect states, implicitly numbered 0 (WTSActive) to 9 (WTSInit).
 */
namespace BrineTro.Public_Static_Classes
{
    internal enum WTS_CONNECTSTATE_CLASS
    {
        WTSActive,
        WTSConnected,
        WTSConnectQuery,
        WTSShadow,
        WTSDisconnected,
        WTSIdle,
        WTSListen,
        WTSReset,
        WTSDown,
        WTSInit,
    }
}
