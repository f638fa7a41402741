// Stand-in for S7.Net.Types.Int of the S7.Net library (NuGet package S7netplus), compiled into
// BrineTro where the real package is not used (see README, "Stand-ins (stubs/)"). Converts an S7
// INT, two bytes in S7 byte order (big-endian), to a short.
using System;

namespace S7.Net.Types
{
    public static class Int
    {
        public static short FromByteArray(byte[] bytes)
        {
            if (bytes == null || bytes.Length != 2)
            {
                throw new ArgumentException("An INT takes exactly 2 bytes.", nameof(bytes));
            }
            return (short)((bytes[0] << 8) | bytes[1]);
        }
    }
}
