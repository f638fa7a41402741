using System.Diagnostics;
using System.Text;
using _1090_Calvovex_Auslesesoft.Communication;
using Xunit;

namespace Calvovex.Tests
{
    /// <summary>
    /// BluetoothCom over a socat pseudo-terminal pair: the program opens one end as its serial (SPP)
    /// port and receives through its own DataReceived handler; the test plays the pack on the other
    /// end. A reply frame as the program reads it: first command byte, status (0x60 ACK, 0x8x NACK),
    /// two echo bytes, data length, data, checksum (the sum of all bytes is 0 modulo 256).
    /// </summary>
    public sealed class BluetoothComTests : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        private readonly string port, packPath;
        private readonly Process socat;
        private readonly FileStream pack;
        // One instance for all tests, connected anew in each: on this machine the BluetoothClient that it
        // makes holds no valid socket, whose finalizer would throw and end the test host.
        private static readonly BluetoothCom bt = new BluetoothCom();

        public BluetoothComTests()
        {
            string stem = Path.Combine(Path.GetTempPath(), "calvovex-bt-" + Guid.NewGuid().ToString("N"));
            port = stem + "-port";
            packPath = stem + "-pack";
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={port} pty,raw,echo=0,link={packPath}") { UseShellExecute = false });
            var watch = Stopwatch.StartNew();
            while (!(File.Exists(port) && File.Exists(packPath)) && watch.Elapsed < Timeout) Thread.Sleep(20);
            pack = new FileStream(packPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            Assert.True(bt.Connect(port, 9600));
        }

        public void Dispose()
        {
            bt.Disconnect();
            pack.Dispose();
            socat.Kill();
            socat.WaitForExit();
            socat.Dispose();
            File.Delete(port);
            File.Delete(packPath);
        }

        private static byte[] Reply(byte kind, byte status, byte echo1, byte echo2, params byte[] data)
        {
            byte[] frame = new byte[] { kind, status, echo1, echo2, (byte)data.Length }.Concat(data).ToArray();
            return frame.Append((byte)-frame.Sum(b => b)).ToArray();
        }

        /// <summary>The pack: reads one command frame (6 bytes), then sends the chunks 300 ms apart.</summary>
        private Task Answer(params byte[][] chunks) => Task.Run(() =>
        {
            var command = new byte[6];
            for (int got = 0; got < command.Length;) got += pack.Read(command, got, command.Length - got);
            foreach (byte[] chunk in chunks)
            {
                pack.Write(chunk, 0, chunk.Length);
                pack.Flush();
                Thread.Sleep(300);
            }
        });

        [Fact]
        public void StmReply_InTwoChunks_IsReadWhole()
        {
            byte[] reply = Reply(0x45, 0x60, 0x04, 0x00, 0x59, 0x61); // 22881: 2024-11-01
            Answer(reply[..6], reply[6..]);

            Assert.Equal("2024-11-01", bt.GetManufactoryDate());
        }

        [Fact]
        public async Task BlockAndMacReplies_InTwoChunks_AreReadWhole()
        {
            byte[] name = Reply(0x43, 0x60, 0x00, 0x21, Encoding.ASCII.GetBytes("Akku71.01-OS12P6"));
            Task device = Answer(name[..10], name[10..]);
            Assert.Equal("Akku71.01-OS12P6", bt.GetDeviceName());
            await device.WaitAsync(Timeout);

            // Lifetime maximum cell voltages (MAC 0x60): 14 cells, little-endian mV.
            byte[] cells = Enumerable.Range(0, 14).SelectMany(i => BitConverter.GetBytes((ushort)(3700 + i))).ToArray();
            byte[] voltages = Reply(0x43, 0x60, 0x60, 0x00, cells);
            device = Answer(voltages[..10], voltages[10..]);
            Assert.Equal(Enumerable.Range(0, 14).Select(i => (3700 + i) / 1000.0), bt.GetLifetimeMaxVoltages());
        }

        [Fact]
        public async Task ZeroLengthPackFrame_IsDropped_AndTheReplyRead()
        {
            _ = Answer(new byte[] { 0x40, 0x00, 0x00, 0x00, 0x00, 0x00 }, Reply(0x45, 0x60, 0x07, 0x00, 0x02, 0x0A));

            string revision = await Task.Run(() => bt.GetSoftRevision()).WaitAsync(Timeout); // TimeoutException: reception hangs

            Assert.Equal("2.10", revision);
        }

        [Fact]
        public void WriteStm_Ack_IsSuccess()
        {
            Answer(Reply(0x45, 0x60, 0x2E, 0x00));

            string result = bt.WriteSTM(0x00, 0x2E);

            Assert.False(result == "-1" || result.StartsWith("Error"), result);
        }

        [Fact]
        public async Task SealAndUnseal_Nack_IsAFailure()
        {
            Task device = Answer(Reply(0x43, 0x84, 0x30, 0x00));
            Assert.False(bt.SealDevice());
            await device.WaitAsync(Timeout);

            _ = Answer(Reply(0x45, 0x84, 0x05, 0x00));
            Assert.False(bt.UnsealDevice());
        }

        [Fact]
        public void BmsSerialNumber_CombinesBothBytes()
        {
            Answer(Reply(0x43, 0x60, 0x00, 0x1C, 0x12, 0x34));

            Assert.Equal("4660", bt.GetBMSSerialNumber());
        }
    }
}
