// The serial fixture (Omni_Class_OIP_Comm). A socat pseudo-terminal pair stands in for the COM
// port and the fixture: the library opens one end by its path, the test answers as the fixture on
// the other. The protocol, from OIP_Comm's code: the station sends its command bytes (action and
// case, or one byte), the fixture answers with text lines ending in LF (a CR is dropped); a write
// needs no answer. Off Windows the library's SerialPort is the stand-in in stubs/SerialPort (Mono's
// own never raises DataReceived and cannot open a pseudo-terminal on this kernel).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    public sealed class OIPCommTests : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        private readonly Process socat;
        private readonly string port;
        private readonly string fixturePath;
        private readonly FileStream fixture;
        private readonly FileStream keepOpen;

        public OIPCommTests()
        {
            string stem = Path.Combine(Path.GetTempPath(), "oip-" + TestSettings.UniqueNumber());
            port = stem + "-port";
            fixturePath = stem + "-fixture";
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + port + " pty,raw,echo=0,link=" + fixturePath) { UseShellExecute = false });
            Stopwatch watch = Stopwatch.StartNew();
            while (!(File.Exists(port) && File.Exists(fixturePath)) && watch.Elapsed < Timeout)
            {
                Thread.Sleep(20);
            }
            fixture = new FileStream(fixturePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            // Held open so that socat keeps the pair while the library opens and closes its end.
            keepOpen = new FileStream(port, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        }

        public void Dispose()
        {
            keepOpen.Dispose();
            fixture.Dispose();
            if (!socat.HasExited)
            {
                socat.Kill();
                socat.WaitForExit();
            }
            socat.Dispose();
            File.Delete(port);
            File.Delete(fixturePath);
        }

        /// <summary>The fixture: waits for the given number of command bytes, then answers.</summary>
        private Task<byte[]> Fixture(int CommandLength, string Answer = null)
        {
            return Task.Run(() =>
            {
                byte[] command = new byte[CommandLength];
                for (int got = 0; got < CommandLength;)
                {
                    got += fixture.Read(command, got, CommandLength - got);
                }
                if (Answer != null)
                {
                    byte[] bytes = Encoding.ASCII.GetBytes(Answer);
                    fixture.Write(bytes, 0, bytes.Length);
                    fixture.Flush();
                }
                return command;
            });
        }

        private static T Within<T>(Task<T> task)
        {
            Assert.True(task.Wait(Timeout), "no answer in time");
            return task.Result;
        }

        [Fact]
        public void ReadComm_SendsTheCommand_ReturnsTheFixturesLines()
        {
            Omni_Class_OIP_Comm comm = new Omni_Class_OIP_Comm();

            Task<byte[]> command = Fixture(2, "OK\r\nU=8.10\r\n");
            List<string> lines = Within(Task.Run(() => comm.ReadComm(0x01, 0x02, port)));
            Assert.Equal(new byte[] { 0x01, 0x02 }, Within(command));
            Assert.Equal(new[] { "OK", "U=8.10" }, lines);

            // One command byte; text after the last LF is no line. Each call returns the lines of its own answer.
            command = Fixture(1, "READY\r\npart");
            List<string> next = Within(Task.Run(() => comm.ReadComm_1Parameter(0x05, port)));
            Assert.Equal(new byte[] { 0x05 }, Within(command));
            Assert.Equal(new[] { "READY" }, next);
            Assert.Equal(new[] { "OK", "U=8.10" }, lines);
        }

        [Fact]
        public void NoAnswer_TheReadsEndAfterThePortsReadTimeout()
        {
            Omni_Class_OIP_Comm comm = new Omni_Class_OIP_Comm();

            Task<byte[]> command = Fixture(2);
            Task<List<string>> read = Task.Run(() => comm.ReadComm(0x01, 0x02, port));
            Assert.Equal(new byte[] { 0x01, 0x02 }, Within(command));
            Assert.IsType<TimeoutException>(Assert.Throws<AggregateException>(() => read.Wait(Timeout)).InnerException);

            command = Fixture(1);
            Assert.Empty(Within(Task.Run(() => comm.ReadComm_1Parameter(0x05, port))));
            Assert.Equal(new byte[] { 0x05 }, Within(command));
        }

        [Fact]
        public void WriteComm_SendsTheBytesWithoutWaiting()
        {
            Omni_Class_OIP_Comm comm = new Omni_Class_OIP_Comm();

            Task<byte[]> received = Fixture(3);
            comm.WriteComm(new byte[] { 0x10, 0x20, 0x30 }, port);
            Assert.Equal(new byte[] { 0x10, 0x20, 0x30 }, Within(received));

            received = Fixture(1);
            comm.WriteComm_1Parameter(0x7F, port);
            Assert.Equal(new byte[] { 0x7F }, Within(received));
        }

        [Fact]
        public void MissingPort_OneByteCallsReturnQuietly_TwoByteReadThrows()
        {
            Omni_Class_OIP_Comm comm = new Omni_Class_OIP_Comm();
            string missing = port + "-missing";

            Assert.Empty(Within(Task.Run(() => comm.ReadComm_1Parameter(0x05, missing))));
            comm.WriteComm_1Parameter(0x7F, missing);
            Assert.Throws<IOException>(() => comm.ReadComm(0x01, 0x02, missing));
        }
    }
}
