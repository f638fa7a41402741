/*
 * Exchanges short byte commands with a device on a serial port, opening a new SerialPort for every
 * call and closing it before or as the call ends. The read methods write one or two command bytes
 * and then spin on bool_Wait while pumping UI messages. Meanwhile the DataReceived handler, raised
 * on a thread of the serial port rather than the UI thread, splits the answer into lines in
 * pri_list_Result, closes the port and clears the flag. pri_list_Result and bool_Wait are shared
 * by all read calls on one instance, so one exchange has to finish before the next starts. The
 * write methods send bytes without waiting for or reading any answer.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using BrineTro.Public_Static_Classes;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_OIP_Comm
    {
        /// <summary>
        /// Reassigned by every method, so it always refers to the port opened by the latest call.
        /// </summary>
        SerialPort _serialPort;
        /// <summary>
        /// True while a read call waits for its answer; the handler sets it to false only after it
        /// has parsed the bytes and closed the port.
        /// </summary>
        bool bool_Wait;


        /// <summary>
        /// Sends the two bytes Action then Case and blocks, while pumping UI messages, until the
        /// fixture answers. Returns a new list with the lines of this answer only; without an
        /// answer within the port's read timeout the port is closed and a TimeoutException thrown.
        /// </summary>
        public List<string> ReadComm(byte Action, byte Case, string PortName = "COM4", int BaudRate = 9600, bool DtrRtsEnable = true)
        {
            
            _serialPort = new SerialPort();
            _serialPort.PortName = PortName;
            _serialPort.BaudRate = BaudRate;
            _serialPort.Parity = Parity.None;
            _serialPort.DataBits = 8;
            _serialPort.StopBits = StopBits.One;
            _serialPort.Handshake = Handshake.None;
            _serialPort.DtrEnable = DtrRtsEnable;
            _serialPort.RtsEnable = DtrRtsEnable;
            _serialPort.DataReceived += _serialPort_DataReceived;

            // Reads and writes time out after 500 ms, and the same ReadTimeout also bounds the
            // wait loop below.
            _serialPort.ReadBufferSize = 8192;
            _serialPort.WriteBufferSize = 128;
            _serialPort.ReadTimeout = 500;
            _serialPort.WriteTimeout = 500;
           
            // If Open throws, for example because the port does not exist or is in use, no byte is
            // sent and the exception reaches the caller.
            _serialPort.Open();

            // The flag and the list must be set before the write, so an answer arriving at once is
            // not lost to a later reset.
            pri_list_Result = new List<string>();
            bool_Wait = true;

            // The two bytes go out raw, Action first: Action 3 with Case 7 is sent as 0x03 0x07.
            _serialPort.Write(new byte[] { Action, Case }, 0, 2);

            // Only the DataReceived handler clears the flag; if the fixture does not answer within
            // the port's read timeout, the port is closed and the wait ends.
            DateTime dt_Timeout = DateTime.Now.AddMilliseconds(_serialPort.ReadTimeout);
            while (bool_Wait)
            {
                // Pumping messages keeps the UI responsive while the handler fills the list on its
                // own thread.
                Omni_Class_DoEvents.DoEvents();

                // The flag is checked again so that no exception is thrown when the answer arrived
                // during DoEvents; with ReadTimeout 500 the loop gives up about half a second
                // after the write.
                if (bool_Wait && DateTime.Now > dt_Timeout)
                {
                    _serialPort.Close();
                    throw new TimeoutException("Keine Antwort an " + PortName);
                }
            }
            
            // The handler has already closed the port by the time this line runs.
            return pri_list_Result;
        }
        /// <summary>
        /// Same exchange with a single command byte. Any exception, also no answer within the
        /// read timeout, closes the port and ends the call quietly with the list as it stands.
        /// </summary>
        public List<string> ReadComm_1Parameter(byte Case, string PortName = "COM4", int BaudRate = 9600, bool DtrRtsEnable = true)
        {
            
            try
            {
                // The list is reset before anything else, so a failure that happens early returns
                // an empty list rather than the previous answer.
                pri_list_Result = new List<string>();
                _serialPort = new SerialPort();
                _serialPort.PortName = PortName;
                _serialPort.BaudRate = BaudRate;
                _serialPort.Parity = Parity.None;
                _serialPort.DataBits = 8;
                _serialPort.StopBits = StopBits.One;
                _serialPort.Handshake = Handshake.None;
                _serialPort.DtrEnable = DtrRtsEnable;
                _serialPort.RtsEnable = DtrRtsEnable;
                _serialPort.DataReceived += _serialPort_DataReceived;
                // This variant waits up to 3000 ms, six times as long as ReadComm.
                _serialPort.ReadTimeout = 3000;
                _serialPort.WriteTimeout = 3000;

                if (_serialPort.IsOpen)
                    _serialPort.Close();

                _serialPort.Open();

                bool_Wait = true;

                _serialPort.Write(new byte[] { Case}, 0, 1);

                DateTime dt_Timeout = DateTime.Now.AddMilliseconds(_serialPort.ReadTimeout);
                while (bool_Wait)
                {
                    Omni_Class_DoEvents.DoEvents();

                    if (bool_Wait && DateTime.Now > dt_Timeout)
                    {
                        // The catch below handles this, so the caller sees only the list, which is
                        // empty when nothing arrived.
                        throw new TimeoutException("Keine Antwort an " + PortName);
                    }
                }

            }
            catch
            {
                // Reached on a timeout and on any other failure, including an Open that failed.
                _serialPort.Close();
            }
            return pri_list_Result;
        }
        public void WriteComm(byte[] WriteBytes, string PortName = "COM4", int BaudRate = 9600, bool DtrRtsEnable = true)
        {

            _serialPort = new SerialPort();
            _serialPort.PortName = PortName;
            _serialPort.BaudRate = BaudRate;
            _serialPort.Parity = Parity.None;
            _serialPort.DataBits = 8;
            _serialPort.StopBits = StopBits.One;
            _serialPort.Handshake = Handshake.None;
            _serialPort.DtrEnable = DtrRtsEnable;
            _serialPort.RtsEnable = DtrRtsEnable;

            // No DataReceived handler is attached here, so any reply from the device is not read.
            _serialPort.ReadBufferSize = 8192;
            _serialPort.WriteBufferSize = 128;
            _serialPort.ReadTimeout = 500;
            _serialPort.WriteTimeout = 500;

            _serialPort.Open();

            

            // There is a 5 ms pause on each side of the write, and the port is closed right after;
            // the caller gets neither an answer nor a confirmation.
            System.Threading.Thread.Sleep(5);

            _serialPort.Write(WriteBytes, 0, WriteBytes.Length);
            
            System.Threading.Thread.Sleep(5);

            _serialPort.Close();
        }
        /// <summary>
        /// Unlike the other three methods, this one defaults to COM3. Every exception is swallowed,
        /// so the caller cannot tell whether the byte went out.
        /// </summary>
        public void WriteComm_1Parameter(byte WriteByte, string PortName = "COM3", int BaudRate = 9600, bool DtrRtsEnable = true)
        {
            
            try
            {

                _serialPort = new SerialPort();
                _serialPort.PortName = PortName;
                _serialPort.BaudRate = BaudRate;
                _serialPort.Parity = Parity.None;
                _serialPort.DataBits = 8;
                _serialPort.StopBits = StopBits.One;
                _serialPort.Handshake = Handshake.None;
                _serialPort.DtrEnable = DtrRtsEnable;
                _serialPort.RtsEnable = DtrRtsEnable;

                _serialPort.ReadTimeout = 500;
                _serialPort.WriteTimeout = 500;

                if (_serialPort.IsOpen)
                _serialPort.Close();

                _serialPort.Open();

                // If the port did not open, "Fehler" is printed to the console and nothing is
                // sent.
                if (_serialPort.IsOpen)
                {
                    _serialPort.Write(new byte[] { WriteByte }, 0, 1);
                }
                else
                    Console.WriteLine("Fehler");

            }
            catch
            {

            }
            // Runs both after success and after a swallowed failure.
            _serialPort.Close();
        }

        private void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // The 50 ms wait lets the rest of a short answer arrive before BytesToRead is taken.
            // Bytes that come later are not read, because the port is closed below.
            System.Threading.Thread.Sleep(50);
            SerialPort sp = (SerialPort)sender;
            // Only what is buffered at this moment is read, which can be zero bytes; in that case
            // no line is added.
            byte[] ReceivedData = new byte[sp.BytesToRead];
            sp.Read(ReceivedData, 0, ReceivedData.Length);

            string line = "";

            // CR (13) is dropped and LF (10) ends a line. For example, the bytes 'O','K',13,10,'A'
            // add "OK" to the list, and the trailing "A" is discarded because no LF follows it.
            foreach(byte bytData in ReceivedData)
            {
                if(bytData != 13 & bytData != 10)
                    line = line + ((char)bytData).ToString();

                if(bytData == 10)
                {
                    pri_list_Result.Add(line);
                    line = "";
                }
            }


            // The port is closed before the flag is cleared, so when the read method resumes the
            // exchange is over and only this one batch of bytes counts.
            sp.Close();
            bool_Wait = false;

            

        }

        /// <summary>
        /// Shared between the read methods and the handler. Each read call assigns a new list
        /// before sending, so lines are never appended to the result of an earlier call.
        /// </summary>
        List<string> pri_list_Result = new List<string>();
    }
}
