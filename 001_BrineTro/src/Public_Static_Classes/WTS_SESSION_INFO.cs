/*
 * Session record: ID, station name as an ANSI string pointer, connect state, laid out in
 * declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace BrineTro.Public_Static_Classes
{
    internal struct WTS_SESSION_INFO
    {
        public Int32 SessionID;
        [MarshalAs(UnmanagedType.LPStr)]
        public string pWinStationName;
        public WTS_CONNECTSTATE_CLASS State;
    }
}
