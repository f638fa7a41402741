// Stand-in for System.IO.Ports.SerialPort, compiled into BrineTro where $(OS) is not Windows_NT (see
// README, "Stand-ins (stubs/)"); on Windows the framework's own class is used. Mono's SerialPort
// cannot serve Omni_Class_OIP_Comm here: it never raises DataReceived, and Mono 6.8 cannot open a
// pseudo-terminal on Linux 5.13 and later (setting DTR answers ENOTTY). This one opens the port name
// as a terminal device (e.g. one end of a socat pty pair, already raw), writes to it, and raises
// DataReceived from a reader thread when bytes arrive. Baud rate, framing, handshake, DTR/RTS,
// buffer sizes and timeouts are kept but not applied (set a real device up with stty). Internal:
// inside BrineTro it takes the place of the framework's type, and it is seen nowhere else.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.IO.Ports
{
    internal delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    internal class SerialDataReceivedEventArgs : EventArgs
    {
        public SerialDataReceivedEventArgs(SerialData eventType)
        {
            EventType = eventType;
        }

        public SerialData EventType { get; }
    }

    internal class SerialPort
    {
        [StructLayout(LayoutKind.Sequential)]
        struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        const int O_RDWR = 2, O_NOCTTY = 0x100;
        const short POLLIN = 1;

        [DllImport("libc", SetLastError = true)]
        static extern int open(string path, int flags);

        [DllImport("libc", SetLastError = true)]
        static extern IntPtr read(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc")]
        static extern int close(int fd);

        [DllImport("libc")]
        static extern int poll([In, Out] PollFd[] fds, UIntPtr nfds, int timeout);

        readonly object pri_obj_Lock = new object();
        readonly Queue<byte> pri_queue_Received = new Queue<byte>();
        int pri_int_fd = -1;
        volatile bool pri_bool_Open;
        Thread pri_thread_Reader;

        public string PortName { get; set; } = "COM1";
        public int BaudRate { get; set; } = 9600;
        public Parity Parity { get; set; } = Parity.None;
        public int DataBits { get; set; } = 8;
        public StopBits StopBits { get; set; } = StopBits.One;
        public Handshake Handshake { get; set; } = Handshake.None;
        public bool DtrEnable { get; set; }
        public bool RtsEnable { get; set; }
        public int ReadBufferSize { get; set; } = 4096;
        public int WriteBufferSize { get; set; } = 2048;
        public int ReadTimeout { get; set; } = -1;
        public int WriteTimeout { get; set; } = -1;

        public bool IsOpen => pri_bool_Open;

        public event SerialDataReceivedEventHandler DataReceived;

        public void Open()
        {
            if (pri_bool_Open)
            {
                throw new InvalidOperationException("The port is already open.");
            }
            int fd = open(PortName, O_RDWR | O_NOCTTY);
            if (fd < 0)
            {
                throw new IOException("The port " + PortName + " cannot be opened: " + new Win32Exception(Marshal.GetLastWin32Error()).Message);
            }
            pri_int_fd = fd;
            pri_bool_Open = true;
            pri_thread_Reader = new Thread(Receive) { IsBackground = true, Name = "SerialPort " + PortName };
            pri_thread_Reader.Start();
        }

        /// <summary>
        /// Ends the reader, which closes the device. Called from a DataReceived handler, the device is
        /// closed as soon as the handler returns.
        /// </summary>
        public void Close()
        {
            pri_bool_Open = false;
            if (pri_thread_Reader != null && pri_thread_Reader != Thread.CurrentThread)
            {
                pri_thread_Reader.Join();
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (!pri_bool_Open)
            {
                throw new InvalidOperationException("The port is closed.");
            }
            byte[] bytes = new byte[count];
            Array.Copy(buffer, offset, bytes, 0, count);
            for (int written = 0; written < count;)
            {
                long n = (long)write(pri_int_fd, bytes, (IntPtr)(count - written));
                if (n < 0)
                {
                    throw new IOException("Writing to " + PortName + " failed: " + new Win32Exception(Marshal.GetLastWin32Error()).Message);
                }
                written += (int)n;
                Array.Copy(bytes, (int)n, bytes, 0, count - written);
            }
        }

        /// <summary>Bytes received and not read yet, including those still waiting in the device.</summary>
        public int BytesToRead
        {
            get
            {
                lock (pri_obj_Lock)
                {
                    Fetch();
                    return pri_queue_Received.Count;
                }
            }
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (pri_obj_Lock)
            {
                Fetch();
                int n = Math.Min(count, pri_queue_Received.Count);
                for (int i = 0; i < n; i++)
                {
                    buffer[offset + i] = pri_queue_Received.Dequeue();
                }
                return n;
            }
        }

        // Moves what the device holds into the queue; true when something came. The caller holds the lock.
        bool Fetch()
        {
            bool received = false;
            byte[] chunk = new byte[4096];
            PollFd[] fds = { new PollFd { fd = pri_int_fd, events = POLLIN } };
            while (pri_bool_Open && poll(fds, (UIntPtr)1, 0) > 0 && (fds[0].revents & POLLIN) != 0)
            {
                long n = (long)read(pri_int_fd, chunk, (IntPtr)chunk.Length);
                if (n <= 0)
                {
                    break;
                }
                for (int i = 0; i < n; i++)
                {
                    pri_queue_Received.Enqueue(chunk[i]);
                }
                received = true;
            }
            return received;
        }

        // Waits for bytes while the port is open and raises DataReceived for each arrival; closes the
        // device at the end.
        void Receive()
        {
            PollFd[] fds = { new PollFd { fd = pri_int_fd, events = POLLIN } };
            while (pri_bool_Open)
            {
                if (poll(fds, (UIntPtr)1, 20) <= 0)
                {
                    continue;
                }
                bool received;
                lock (pri_obj_Lock)
                {
                    received = Fetch();
                }
                if (received)
                {
                    DataReceived?.Invoke(this, new SerialDataReceivedEventArgs(SerialData.Chars));
                }
                else
                {
                    // The other end is gone (hang-up): wait for it without spinning.
                    Thread.Sleep(20);
                }
            }
            close(pri_int_fd);
        }
    }
}
