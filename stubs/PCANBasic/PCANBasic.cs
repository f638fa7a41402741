// Stand-in for PEAK's PCAN-Basic API (Peak.Can.Basic), used where the real PCANBasic.cs and
// PCANBasic.dll are not available (any OS other than Windows). It is NOT PEAK's code: it is written
// from the calls in Communication/CanCom.cs and holds only the members CanCom uses.
// It plays both the PCAN-USB adapter and the pack's CAN node (node ID 1): SDO upload and download
// requests sent to 0x601 are answered on 0x581 from an object dictionary held in memory
// (index/subindex -> value). Tests set up the adapters and the node through the static members in
// the region "Steuerung des Stand-ins" at the end of the class.
using System;
using System.Collections.Generic;
using System.Text;

namespace Peak.Can.Basic
{
    [Flags]
    public enum TPCANStatus : uint
    {
        PCAN_ERROR_OK = 0x00000,
        PCAN_ERROR_QRCVEMPTY = 0x00020,   // Empfangswarteschlange leer
        PCAN_ERROR_ILLHW = 0x01400,       // Kanal nicht vorhanden
        PCAN_ERROR_INITIALIZE = 0x40000,  // Kanal nicht (oder schon) initialisiert
    }

    public enum TPCANBaudrate : ushort
    {
        PCAN_BAUD_250K = 0x011C,
    }

    public enum TPCANParameter : byte
    {
        PCAN_CHANNEL_VERSION = 0x06,
        PCAN_CHANNEL_CONDITION = 0x0D,
    }

    [Flags]
    public enum TPCANMessageType : byte
    {
        PCAN_MESSAGE_STANDARD = 0x00,
        PCAN_MESSAGE_RTR = 0x01,
        PCAN_MESSAGE_EXTENDED = 0x02,
        PCAN_MESSAGE_FD = 0x04,
        PCAN_MESSAGE_BRS = 0x08,
        PCAN_MESSAGE_ESI = 0x10,
        PCAN_MESSAGE_ERRFRAME = 0x40,
        PCAN_MESSAGE_STATUS = 0x80,
    }

    public struct TPCANMsg
    {
        public uint ID;
        public TPCANMessageType MSGTYPE;
        public byte LEN;
        public byte[] DATA;
    }

    public struct TPCANTimestamp
    {
        public uint millis;
    }

    public static class PCANBasic
    {
        public const ushort PCAN_USBBUS1 = 0x51;
        public const ushort PCAN_USBBUS2 = 0x52;
        public const ushort PCAN_USBBUS3 = 0x53;
        public const ushort PCAN_USBBUS4 = 0x54;
        public const ushort PCAN_USBBUS5 = 0x55;
        public const ushort PCAN_USBBUS6 = 0x56;
        public const ushort PCAN_USBBUS7 = 0x57;
        public const ushort PCAN_USBBUS8 = 0x58;

        public const int PCAN_CHANNEL_UNAVAILABLE = 0;
        public const int PCAN_CHANNEL_AVAILABLE = 1;
        public const int PCAN_CHANNEL_OCCUPIED = 2;

        private const uint RequestId = 0x601;   // SDO Client -> Knoten 1
        private const uint AnswerId = 0x581;    // SDO Knoten 1 -> Client

        private class Channel
        {
            public string Version;
            public bool Initialized;
            public readonly Queue<TPCANMsg> Received = new Queue<TPCANMsg>();
        }

        private static readonly object sync = new object();
        private static readonly Dictionary<ushort, Channel> channels = new Dictionary<ushort, Channel>();
        private static readonly Dictionary<(int, int), uint> objects = new Dictionary<(int, int), uint>();
        private static readonly Dictionary<(int, int), int> unanswered = new Dictionary<(int, int), int>();
        private static readonly DateTime started = DateTime.UtcNow;

        public static TPCANStatus Initialize(ushort channel, TPCANBaudrate btr0btr1)
        {
            lock (sync)
            {
                if (!channels.TryGetValue(channel, out Channel c)) return TPCANStatus.PCAN_ERROR_ILLHW;
                if (c.Initialized) return TPCANStatus.PCAN_ERROR_INITIALIZE;
                c.Initialized = true;
                c.Received.Clear();
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus Uninitialize(ushort channel)
        {
            lock (sync)
            {
                if (!channels.TryGetValue(channel, out Channel c) || !c.Initialized) return TPCANStatus.PCAN_ERROR_INITIALIZE;
                c.Initialized = false;
                c.Received.Clear();
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus GetStatus(ushort channel)
        {
            lock (sync)
            {
                if (!channels.TryGetValue(channel, out Channel c)) return TPCANStatus.PCAN_ERROR_ILLHW;
                return c.Initialized ? TPCANStatus.PCAN_ERROR_OK : TPCANStatus.PCAN_ERROR_INITIALIZE;
            }
        }

        public static TPCANStatus GetValue(ushort channel, TPCANParameter parameter, out uint buffer, uint bufferLength)
        {
            buffer = 0;
            if (parameter != TPCANParameter.PCAN_CHANNEL_CONDITION) return TPCANStatus.PCAN_ERROR_ILLHW;
            lock (sync)
            {
                if (!channels.TryGetValue(channel, out Channel c)) buffer = PCAN_CHANNEL_UNAVAILABLE;
                else buffer = c.Initialized ? (uint)PCAN_CHANNEL_OCCUPIED : PCAN_CHANNEL_AVAILABLE;
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus GetValue(ushort channel, TPCANParameter parameter, StringBuilder buffer, uint bufferLength)
        {
            lock (sync)
            {
                if (parameter != TPCANParameter.PCAN_CHANNEL_VERSION || !channels.TryGetValue(channel, out Channel c))
                    return TPCANStatus.PCAN_ERROR_ILLHW;
                buffer.Clear();
                buffer.Append(c.Version.Length < bufferLength ? c.Version : c.Version.Substring(0, (int)bufferLength - 1));
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        /// <summary>
        /// Sends a frame. A frame to 0x601 is an SDO request to the node, whose answer lands in the
        /// receive queue of this channel.
        /// </summary>
        public static TPCANStatus Write(ushort channel, ref TPCANMsg msg)
        {
            lock (sync)
            {
                if (!channels.TryGetValue(channel, out Channel c)) return TPCANStatus.PCAN_ERROR_ILLHW;
                if (!c.Initialized) return TPCANStatus.PCAN_ERROR_INITIALIZE;
                if (msg.ID == RequestId && (msg.MSGTYPE & TPCANMessageType.PCAN_MESSAGE_EXTENDED) == 0 && msg.LEN == 8)
                {
                    byte[] answer = AnswerSdo(msg.DATA);
                    if (answer != null) c.Received.Enqueue(Frame(AnswerId, answer));
                }
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus Read(ushort channel, out TPCANMsg msg, out TPCANTimestamp timestamp)
        {
            timestamp = new TPCANTimestamp { millis = (uint)(DateTime.UtcNow - started).TotalMilliseconds };
            lock (sync)
            {
                msg = new TPCANMsg { DATA = new byte[8] };
                if (!channels.TryGetValue(channel, out Channel c)) return TPCANStatus.PCAN_ERROR_ILLHW;
                if (!c.Initialized) return TPCANStatus.PCAN_ERROR_INITIALIZE;
                if (c.Received.Count == 0) return TPCANStatus.PCAN_ERROR_QRCVEMPTY;
                msg = c.Received.Dequeue();
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus GetErrorText(TPCANStatus error, ushort language, StringBuilder buffer)
        {
            buffer.Clear();
            switch (error)
            {
                case TPCANStatus.PCAN_ERROR_OK: buffer.Append("No error"); break;
                case TPCANStatus.PCAN_ERROR_QRCVEMPTY: buffer.Append("The receive queue is empty"); break;
                case TPCANStatus.PCAN_ERROR_ILLHW: buffer.Append("The channel is not present"); break;
                case TPCANStatus.PCAN_ERROR_INITIALIZE: buffer.Append("The channel is not initialized or already in use"); break;
                default: return TPCANStatus.PCAN_ERROR_ILLHW;
            }
            return TPCANStatus.PCAN_ERROR_OK;
        }

        // SDO-Server des Knotens: expedited Upload (0x40) und Download (0x2F/0x2B/0x27/0x23).
        private static byte[] AnswerSdo(byte[] request)
        {
            int index = request[1] | (request[2] << 8);
            int subIndex = request[3];
            var key = (index, subIndex);
            byte[] answer = { 0, request[1], request[2], request[3], 0, 0, 0, 0 };

            if (request[0] == 0x40)
            {
                if (unanswered.TryGetValue(key, out int left) && left > 0)
                {
                    unanswered[key] = left - 1;
                    return null;
                }
                if (!objects.TryGetValue(key, out uint value)) return Abort(answer, 0x06020000); // Objekt existiert nicht
                answer[0] = 0x43; // 4 Datenbytes, little-endian
                answer[4] = (byte)value;
                answer[5] = (byte)(value >> 8);
                answer[6] = (byte)(value >> 16);
                answer[7] = (byte)(value >> 24);
                return answer;
            }
            if ((request[0] & 0xE3) == 0x23)
            {
                if (!objects.ContainsKey(key)) return Abort(answer, 0x06020000);
                int size = 4 - ((request[0] >> 2) & 0x03);
                uint value = 0;
                for (int i = 0; i < size; i++) value |= (uint)request[4 + i] << (8 * i);
                objects[key] = value;
                answer[0] = 0x60;
                return answer;
            }
            return Abort(answer, 0x05040001); // Befehl unbekannt
        }

        private static byte[] Abort(byte[] answer, uint abortCode)
        {
            answer[0] = 0x80;
            answer[4] = (byte)abortCode;
            answer[5] = (byte)(abortCode >> 8);
            answer[6] = (byte)(abortCode >> 16);
            answer[7] = (byte)(abortCode >> 24);
            return answer;
        }

        private static TPCANMsg Frame(uint id, byte[] data)
        {
            var d = new byte[8];
            Array.Copy(data, d, Math.Min(8, data.Length));
            return new TPCANMsg { ID = id, MSGTYPE = TPCANMessageType.PCAN_MESSAGE_STANDARD, LEN = (byte)Math.Min(8, data.Length), DATA = d };
        }

        #region Steuerung des Stand-ins (Adapter und Knoten)

        /// <summary>Removes every adapter, every object of the node and every queued frame.</summary>
        public static void Reset()
        {
            lock (sync)
            {
                channels.Clear();
                objects.Clear();
                unanswered.Clear();
            }
        }

        /// <summary>Plugs an adapter in on this channel; versionText is what PCAN_CHANNEL_VERSION gives.</summary>
        public static void PlugAdapter(ushort channel, string versionText)
        {
            lock (sync) channels[channel] = new Channel { Version = versionText };
        }

        /// <summary>Sets an object of the node's dictionary (created if missing).</summary>
        public static void SetObject(int index, int subIndex, uint value)
        {
            lock (sync) objects[(index, subIndex)] = value;
        }

        public static bool TryGetObject(int index, int subIndex, out uint value)
        {
            lock (sync) return objects.TryGetValue((index, subIndex), out value);
        }

        /// <summary>The node leaves the next <paramref name="count"/> upload requests for this object unanswered.</summary>
        public static void LeaveUnanswered(int index, int subIndex, int count)
        {
            lock (sync) unanswered[(index, subIndex)] = count;
        }

        /// <summary>The node sends a frame of its own (a PDO such as 181h, 381h, 481h) to every initialized channel.</summary>
        public static void SendFromNode(uint id, params byte[] data)
        {
            lock (sync)
                foreach (Channel c in channels.Values)
                    if (c.Initialized) c.Received.Enqueue(Frame(id, data));
        }

        #endregion
    }
}
