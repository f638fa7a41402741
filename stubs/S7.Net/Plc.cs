// Stand-in for the S7.Net library (NuGet package S7netplus), compiled into BrineTro where the real
// package is not used (see README, "Stand-ins (stubs/)"). It is not the real library and talks to no
// device: a Plc "connects" to a PLC kept in this process's memory, one per IP address, whose data
// blocks are byte arrays in S7 byte order (big-endian). Only the members that
// Omni_Class_SiemensSPS calls exist. A test reaches a PLC's memory through Plc.SetDataBlock and
// Plc.GetDataBlock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace S7.Net
{
    public enum CpuType
    {
        S7200,
        S71200
    }

    public enum DataType
    {
        DataBlock
    }

    public class Plc
    {
        // The memory of every PLC in this process: IP address -> (data block number -> bytes).
        static readonly Dictionary<string, Dictionary<int, byte[]>> pri_static_dic_Memory = new Dictionary<string, Dictionary<int, byte[]>>(StringComparer.OrdinalIgnoreCase);

        // "DB7.DBW2.0", "DB7.DBD4.0", "DB7.DBX0.1": block, area letter, byte, bit.
        static readonly Regex pri_static_rgx_Address = new Regex(@"^DB(\d+)\.DB([XWD])(\d+)\.(\d+)$", RegexOptions.IgnoreCase);

        readonly string pri_str_IP;

        public Plc(CpuType cpu, string ip, short rack, short slot)
        {
            pri_str_IP = ip ?? "";
        }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// Defines (or replaces) data block db of the PLC at ip with these bytes. The array itself is
        /// kept, so the caller sees every later write in it.
        /// </summary>
        public static void SetDataBlock(string ip, int db, byte[] bytes)
        {
            lock (pri_static_dic_Memory)
            {
                if (!pri_static_dic_Memory.TryGetValue(ip, out Dictionary<int, byte[]> dic_Blocks))
                {
                    dic_Blocks = new Dictionary<int, byte[]>();
                    pri_static_dic_Memory[ip] = dic_Blocks;
                }
                dic_Blocks[db] = bytes;
            }
        }

        /// <summary>
        /// The live bytes of data block db of the PLC at ip, or null when that block is not defined.
        /// </summary>
        public static byte[] GetDataBlock(string ip, int db)
        {
            lock (pri_static_dic_Memory)
            {
                if (pri_static_dic_Memory.TryGetValue(ip, out Dictionary<int, byte[]> dic_Blocks) && dic_Blocks.TryGetValue(db, out byte[] bytes))
                {
                    return bytes;
                }
            }
            return null;
        }

        /// <summary>
        /// Connects to the PLC in memory; any address answers.
        /// </summary>
        public void Open()
        {
            IsConnected = true;
        }

        public void Close()
        {
            IsConnected = false;
        }

        public byte[] ReadBytes(DataType dataType, int db, int startByteAdr, int count)
        {
            byte[] bytes = new byte[count];
            lock (pri_static_dic_Memory)
            {
                Array.Copy(Block(db, startByteAdr, count), startByteAdr, bytes, 0, count);
            }
            return bytes;
        }

        /// <summary>
        /// Reads a word (ushort), a double word (uint) or a bit (bool) at an address such as
        /// "DB7.DBW2.0", "DB7.DBD4.0" or "DB7.DBX0.1".
        /// </summary>
        public object Read(string variable)
        {
            ParseAddress(variable, out int db, out char area, out int start, out int bit);
            lock (pri_static_dic_Memory)
            {
                switch (area)
                {
                    case 'W':
                        {
                            byte[] bytes = Block(db, start, 2);
                            return (ushort)((bytes[start] << 8) | bytes[start + 1]);
                        }
                    case 'D':
                        {
                            byte[] bytes = Block(db, start, 4);
                            return ((uint)bytes[start] << 24) | ((uint)bytes[start + 1] << 16) | ((uint)bytes[start + 2] << 8) | bytes[start + 3];
                        }
                    default:
                        return (Block(db, start, 1)[start] & (1 << bit)) != 0;
                }
            }
        }

        /// <summary>
        /// Writes a word, a double word or a bit at an address of the same form as Read. Numbers are
        /// stored with their low 16 or 32 bits, so negative values keep their two's complement.
        /// </summary>
        public void Write(string variable, object value)
        {
            ParseAddress(variable, out int db, out char area, out int start, out int bit);
            lock (pri_static_dic_Memory)
            {
                switch (area)
                {
                    case 'W':
                        {
                            byte[] bytes = Block(db, start, 2);
                            ushort word = unchecked((ushort)Convert.ToInt64(value, CultureInfo.InvariantCulture));
                            bytes[start] = (byte)(word >> 8);
                            bytes[start + 1] = (byte)word;
                            break;
                        }
                    case 'D':
                        {
                            byte[] bytes = Block(db, start, 4);
                            uint dword = unchecked((uint)Convert.ToInt64(value, CultureInfo.InvariantCulture));
                            bytes[start] = (byte)(dword >> 24);
                            bytes[start + 1] = (byte)(dword >> 16);
                            bytes[start + 2] = (byte)(dword >> 8);
                            bytes[start + 3] = (byte)dword;
                            break;
                        }
                    default:
                        {
                            byte[] bytes = Block(db, start, 1);
                            if (Convert.ToBoolean(value, CultureInfo.InvariantCulture))
                            {
                                bytes[start] |= (byte)(1 << bit);
                            }
                            else
                            {
                                bytes[start] &= (byte)~(1 << bit);
                            }
                            break;
                        }
                }
            }
        }

        static void ParseAddress(string variable, out int db, out char area, out int start, out int bit)
        {
            Match match = pri_static_rgx_Address.Match(variable ?? "");
            if (!match.Success)
            {
                throw new ArgumentException("Address not understood: " + variable, nameof(variable));
            }
            db = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            area = char.ToUpperInvariant(match.Groups[2].Value[0]);
            start = int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
            bit = int.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture);
            if (bit > 7)
            {
                throw new ArgumentException("Bit number above 7: " + variable, nameof(variable));
            }
        }

        // The bytes of block db of this PLC, checked to hold count bytes from start on. The caller
        // holds the lock.
        byte[] Block(int db, int start, int count)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("The PLC " + pri_str_IP + " is not connected.");
            }
            if (!pri_static_dic_Memory.TryGetValue(pri_str_IP, out Dictionary<int, byte[]> dic_Blocks) || !dic_Blocks.TryGetValue(db, out byte[] bytes))
            {
                throw new InvalidOperationException("The PLC " + pri_str_IP + " has no data block DB" + db + ".");
            }
            if (start < 0 || count < 0 || start + count > bytes.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(start), "DB" + db + " has " + bytes.Length + " bytes; " + count + " from byte " + start + " are outside it.");
            }
            return bytes;
        }
    }
}
