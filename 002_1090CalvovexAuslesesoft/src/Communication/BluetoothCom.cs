/*
 * Reads and writes a battery pack over a Bluetooth serial link: it pairs nearby devices whose name
 * contains a fixed substring, maps them to COM ports and exchanges checksummed request and reply
 * frames. SendCommand empties the shared receivedBytes buffer and writes a frame;
 * DataReceivedHandler fills the buffer from the port's event thread and drops frames headed 0x40;
 * WaitForResponse polls until a whole reply leads the buffer. Read* methods then check status byte
 * [1] (0x60 ACK, 0x80 to 0x85 NACK) and decode data bytes that Get* wrappers retry, scale and
 * parse. Requests must not overlap, since each clears and consumes that one buffer.
 */
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using System.Data;
using System.IO.Ports;
using System.Management;
using System.Text;
using System.Windows;

namespace _1090_Calvovex_Auslesesoft.Communication
{
    public partial class BluetoothCom
    {
        /// <summary>
        /// Shared by device discovery in GetAvaliableBluetoothDevices and the paired-device listing
        /// in RemoveAllPairedDevices; it is created once with the object and reused for every
        /// search.
        /// </summary>
        private BluetoothClient client = new BluetoothClient();
        /// <summary>
        /// Bytes read from the serial port and not yet consumed. DataReceivedHandler appends on the
        /// port's event thread while the request methods read and remove on the caller's thread, so
        /// every access locks on this list itself. SendCommand empties it before each request so
        /// that only the new reply gets parsed.
        /// </summary>
        private List<byte> receivedBytes = new List<byte>();
        /// <summary>
        /// Power-of-ten exponent for current and capacity readings; it stays 1 until
        /// InitializeScales reads the specification word and sets 0, 1 or 2. Example: raw 1500 with
        /// exponent 1 gives 1500 × 10 / 1000 = 15.000.
        /// </summary>
        private int _ipScale = 1;
        /// <summary>
        /// Set to 0 or 1 by InitializeScales from the VScale field of the specification word.
        /// </summary>
        private int _vScale = 1;
        /// <summary>
        /// Complete frames that start with 0x40, copied here by DataReceivedHandler just before
        /// they are dropped from receivedBytes; it has its own lock.
        /// </summary>
        private List<byte[]> debugMessages = new List<byte[]>();
        /// <summary>
        /// Null until Connect creates it and again after Disconnect; SendCommand, CheckConnection
        /// and DataReceivedHandler test it before use.
        /// </summary>
        private SerialPort _serialPort;
        /// <summary>
        /// True only while GetCellVoltages runs; ReadWord then decodes every reply big-endian,
        /// whatever its command byte.
        /// </summary>
        private bool readingCells = false;

        /// <summary>
        /// False until InitializeScales succeeds; while it stays false, each current, voltage or
        /// capacity getter calls InitializeScales again.
        /// </summary>
        private bool isIpScaleReaded = false;

        /// <summary>
        /// Raised by CheckConnection on the caller's thread whenever the port is closed or the
        /// manufacturer check fails.
        /// </summary>
        public event Action ConnectionLost;

        /// <summary>
        /// Uses the null-conditional call, so raising the event with no subscribers does nothing.
        /// </summary>
        private void OnConnectionLost()
        {
            ConnectionLost?.Invoke();
        }
        /// <summary>
        /// Returns a map from device name to COM port name for matching Bluetooth devices nearby.
        /// Matching devices that are already paired are unpaired first and then paired again during
        /// discovery, so each run starts from a fresh pairing. A device without a COM port gets its
        /// serial port service switched on and is queried once more. Exceptions inside the try
        /// block are logged and the mappings gathered up to that point are returned.
        /// </summary>
        public Dictionary<string, string> GetAvailableComPorts()
        {
            // Runs before the try block, so an exception thrown while unpairing reaches the caller
            // instead of being logged.
            RemoveAllPairedDevices();
            Dictionary<string, string> detectedPorts = new Dictionary<string, string>();

            try
            {
                Console.WriteLine("Start: Bluetooth-Geräte Suche");

                // Schritt 1: Finde alle gekoppelten Bluetooth-Geräte
                Dictionary<string, string> bluetoothDevices = GetAvaliableBluetoothDevices();

                // With no device that both matches and is paired, the empty dictionary comes back
                // and no COM port query runs.
                if (bluetoothDevices.Count == 0)
                {
                    Console.WriteLine("Keine relevanten Bluetooth-Geräte gefunden.");
                    return detectedPorts;
                }

                Console.WriteLine("Start: COM-Port Abfrage für gefundene Bluetooth-Geräte");

                // Schritt 2: Finde COM-Ports für erkannte Bluetooth-Geräte
                foreach (var device in bluetoothDevices)
                {
                    // Names are the keys here and in the discovery result, so two devices with the
                    // same name end up as one entry.
                    string deviceName = device.Key;
                    string deviceAddress = device.Value;

                    Console.WriteLine($"Suche COM-Ports für Gerät: {deviceName} (Adresse: {deviceAddress})");

                    // Versuche, die COM-Ports über Win32_PnPEntity zu finden
                    string[] comPorts = GetComPortsForDevice(deviceAddress);

                    // Falls keine COM-Ports gefunden wurden, aktiviere den SPP-Dienst
                    if (comPorts.Length == 0)
                    {
                        // After the serial port service is switched on the ports are queried one
                        // more time; if that still yields nothing, the device gets no entry in the
                        // result.
                        EnableSerialPortService(deviceAddress);
                        // Nach der Aktivierung erneut versuchen, COM-Ports zu finden
                        comPorts = GetComPortsForDevice(deviceAddress);
                    }

                    foreach (var comPort in comPorts)
                    {
                        // Only the first port found for a name is kept; further ports of the same
                        // device are skipped by this check.
                        if (!detectedPorts.ContainsKey(deviceName))
                        {
                            detectedPorts[deviceName] = comPort;
                            Console.WriteLine("Zuordnung gefunden: " + deviceName + " → " + comPort);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler beim Abrufen der COM-Ports: " + ex.Message);
            }

            // Also reached after the catch, so the caller gets whatever mappings were made before
            // an exception.
            return detectedPorts;
        }
        /// <summary>
        /// Switches on the serial port profile for the device at the given address through the
        /// Bluetooth library. A malformed address makes BluetoothAddress.Parse throw, and that,
        /// like any failure of SetServiceState, is only logged; the caller learns the outcome only
        /// by querying the COM ports again.
        /// </summary>
        public void EnableSerialPortService(string bluetoothAddress)
        {
            try
            {
                var device = new BluetoothDeviceInfo(BluetoothAddress.Parse(bluetoothAddress));

                Console.WriteLine($"🔄 Aktiviere Serial Port Profile (SPP) für {bluetoothAddress}...");

                // Aktiviert das Serial Port Profile (SPP)
                device.SetServiceState(BluetoothService.SerialPort, true);

                Console.WriteLine("✅ SPP-Dienst aktiviert. Windows sollte jetzt einen COM-Port zuweisen.");
            }
            catch (Exception ex)
            {
                Console.WriteLine("❌ Fehler beim Aktivieren von SPP: " + ex.Message);
            }
        }
        /// <summary>
        /// Runs a Bluetooth inquiry and returns name to address text for devices whose name
        /// contains a fixed substring and that are paired, pairing any unpaired match on the way. A
        /// device whose pairing request fails is left out. Because names are keys, a later device
        /// with the same name replaces an earlier one.
        /// </summary>
        private Dictionary<string, string> GetAvaliableBluetoothDevices()
        {
            // Sets the inquiry time to 2 seconds before DiscoverDevices runs, which bounds how
            // long the search phase lasts.
            client.InquiryLength = TimeSpan.FromSeconds(2);
            var devices = client.DiscoverDevices();
            Dictionary<string, string> deviceList = new Dictionary<string, string>();

            foreach (var device in devices)
            {
                if (device.DeviceName.Contains("71.01"))
                {
                    if (!device.Authenticated)
                    {
                        // Requests pairing with no PIN argument; only a successful request adds
                        // the device to the list.
                        bool paired = BluetoothSecurity.PairRequest(device.DeviceAddress, null);
                        if (paired)
                        {
                            deviceList[device.DeviceName] = device.DeviceAddress.ToString();
                        }
                    }
                    else
                    {
                        deviceList[device.DeviceName] = device.DeviceAddress.ToString();
                    }
                }
            }
            return deviceList;
        }

        /// <summary>
        /// Unpairs every paired device whose name contains the same fixed substring as the
        /// discovery filter and returns the names removed; a failed removal is logged and the
        /// device stays paired.
        /// </summary>
        private List<string> RemoveAllPairedDevices()
        {
            List<string> removedDevices = new List<string>();
            // ToList takes a snapshot of the paired devices before any of them is removed.
            var pairedDevices = client.PairedDevices.ToList();

            foreach (var device in pairedDevices)
            {
                if (device.DeviceName.Contains("71.01"))
                {
                    bool removed = BluetoothSecurity.RemoveDevice(device.DeviceAddress);
                    
                    if (removed)
                    {
                        removedDevices.Add(device.DeviceName);
                        Console.WriteLine($"Gerät entfernt: {device.DeviceName}, Adresse: {device.DeviceAddress}");
                    }
                    else
                    {
                        Console.WriteLine($"Gerät konnte nicht entfernt werden: {device.DeviceName}, Adresse: {device.DeviceAddress}");
                    }
                }
            }

            return removedDevices;
        }

        /// <summary>
        /// Opens the named port at the given baud rate with 8 data bits, no parity and one stop
        /// bit, and returns whether it is open. The receive handler is attached before Open, so
        /// data arriving right after opening already goes through DataReceivedHandler. Any
        /// exception is logged and turned into false.
        /// </summary>
        public bool Connect(string portName, int baudRate)
        {
            try
            {
                _serialPort = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
                _serialPort.DataReceived += DataReceivedHandler;
                _serialPort.Open();
                return _serialPort.IsOpen;
            }
            catch (UnauthorizedAccessException ex)
            {
                // SerialPort.Open throws this when the port cannot be accessed, for example when
                // another program already holds it.
                Console.WriteLine("Zugriff auf den Port verweigert: " + ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Connection failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Closes and disposes the port if it is open and then drops the reference, so a later
        /// Connect starts with a new SerialPort object. A port that exists but is already closed is
        /// only dereferenced, not disposed.
        /// </summary>
        public void Disconnect()
        {
            lock (this) // Thread-Sicherheit
            {
                if (_serialPort != null && _serialPort.IsOpen)
                {
                    _serialPort.Close();
                    _serialPort.Dispose();
                }
            }
            _serialPort = null;
        }

        /// <summary>
        /// Treats the link as alive only when the port is open and the manufacturer name read from
        /// the pack contains a fixed text; every other outcome raises ConnectionLost and returns
        /// false. GetManufacturerName makes up to 3 attempts with a 2-second wait each, so a silent
        /// pack can block this call for about 6 seconds.
        /// </summary>
        public bool CheckConnection()
        {
            if (_serialPort != null && _serialPort.IsOpen)
            {
                if (GetManufacturerName().Contains("Dorlefen")) return true;
                else OnConnectionLost();

                return false;
            }
            OnConnectionLost();
            return false;
        }

        /// <summary>
        /// Runs on the serial port's event thread for incoming characters; other event types such
        /// as end-of-file are ignored. It moves the available bytes into receivedBytes and then,
        /// while a 0x40 frame heads the buffer, copies it to debugMessages and removes it. A head
        /// byte other than 0x40 stops that loop and stays in place for WaitForResponse.
        /// </summary>
        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            if (_serialPort != null && _serialPort.IsOpen && e.EventType == SerialData.Chars)
            {
                try
                {
                    int bytesToRead = _serialPort.BytesToRead;
                    if (bytesToRead > 0)
                    {
                        byte[] data = new byte[bytesToRead];
                        _serialPort.Read(data, 0, bytesToRead);

                        // Frame length comes from byte [1] of a 0x40 frame. Example: 40 08
                        // followed by six more bytes is one 8-byte frame; with only 7 bytes
                        // buffered the loop stops and waits for the next event.
                        lock (receivedBytes)
                        {
                            // Hinzufügen empfangener Bytes am Ende der Liste
                            receivedBytes.AddRange(data);

                            // Nachrichten extrahieren, solange gültige Pakete vorhanden sind
                            while (receivedBytes.Count >= 6 && receivedBytes[0] == 0x40)
                            {
                                // A length byte of 0 counts as the 6 bytes waited for; else nothing
                                // would be removed and the loop would spin holding the lock.
                                int messageLength = receivedBytes[1] == 0 ? 6 : receivedBytes[1];

                                if (receivedBytes.Count >= messageLength) // Prüft, ob die gesamte Nachricht verfügbar ist
                                {
                                    // Nachricht extrahieren
                                    byte[] message = receivedBytes.Take(messageLength).ToArray();
                                    // debugMessages is locked only here, always inside the
                                    // receivedBytes lock, so the two locks are taken in one fixed
                                    // order.
                                    lock (debugMessages)
                                    {
                                        debugMessages.Add(message);
                                    }

                                    // Nachricht entfernen, nachdem sie verarbeitet wurde
                                    receivedBytes.RemoveRange(0, messageLength);
                                }
                                else
                                {
                                    // Unvollständige Nachricht, warten auf weitere Daten
                                    break;
                                }
                            }
                        }

                        // Debug-Ausgabe der Rohdaten
                        Console.WriteLine("Empfangene Daten (Hex): " + ByteArrayToHexString(data));
                    }
                }
                catch (Exception ex)
                {
                    // Read errors are logged and swallowed so the event thread keeps running; the
                    // bytes of that event are lost.
                    Console.WriteLine("Fehler beim Empfang der Daten: " + ex.Message);
                }
            }
        }


        /// <summary>
        /// Formats bytes as upper-case hex pairs separated by single spaces, e.g. 0x0A and 0x1F
        /// give "0A 1F"; an empty array gives an empty string. Several getters split this text on
        /// spaces and parse each pair back with base 16.
        /// </summary>
        private string ByteArrayToHexString(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", " ");
        }

        /// <summary>
        /// Two's-complement checksum: the result sums to zero with all bytes before it, modulo 256.
        /// Example: 43 41 00 09 02 add up to 143 (0x8F) and (byte)(-143) is 113 (0x71), with 143 +
        /// 113 = 256. The int sum of bytes only overflows beyond about 8 million bytes.
        /// </summary>
        private byte CalculateChecksum(byte[] data)
        {
            int sum = 0;
            foreach (var b in data)
            {
                sum += b;
            }
            return (byte)(-sum);
        }

        /// <summary>
        /// True when the recomputed checksum of data equals the given byte; data must not include
        /// the checksum itself.
        /// </summary>
        private bool ValidateChecksum(byte[] data, byte checksum)
        {
            return CalculateChecksum(data) == checksum;
        }

        /// <summary>
        /// This polls every 100 ms and discards complete 0x40 frames as they queue up. It returns
        /// true once the head of the buffer holds a whole reply that does not start with 0x40: 5
        /// header bytes, as many data bytes as [4] gives, and the checksum.
        /// With the default 2000 ms it makes at most 20 checks.
        /// </summary>
        private bool WaitForResponse(int timeout = 2000)
        {
            // Elapsed time is counted only in the 100 ms sleep steps; time spent in the lock or
            // the checks is not added, so the real wait can run a little past timeout.
            int waitTime = 0;

            while (waitTime < timeout)
            {
                lock (receivedBytes)  // Sicherstellen, dass der Zugriff synchronisiert ist
                {
                    // Prüfen, ob genug Daten in der Liste sind, um den Header zu analysieren
                    if (receivedBytes.Count >= 6)
                    {
                        // Nachrichten mit dem Header 0x40 werden verworfen
                        if (receivedBytes[0] == 0x40)  // 0x40 ist der Header, der zu entfernen ist
                        {
                            // A length byte of 0 counts as 6 bytes, as in DataReceivedHandler.
                            int messageLength = receivedBytes[1] == 0 ? 6 : receivedBytes[1];

                            // Wenn die gesamte Nachricht empfangen wurde, entfernen wir sie
                            if (receivedBytes.Count >= messageLength)
                            {
                                receivedBytes.RemoveRange(0, messageLength); // Nachricht entfernen
                                // continue goes straight back to the loop test without sleeping,
                                // so several queued 0x40 frames are dropped in one pass without
                                // using up wait time.
                                continue;
                            }
                            // Unvollständige Nachricht, warten auf weitere Daten
                        }
                        else if (receivedBytes.Count >= 6 + receivedBytes[4])
                        {
                            // True once the whole reply is buffered; a reply that arrives in
                            // several chunks is waited for. The caller must still check the
                            // status byte and the checksum itself.
                            return true; // Gültige Antwort erhalten
                        }
                    }
                }

                // The sleep is outside the lock, so DataReceivedHandler can append new bytes in
                // the meantime.
                Thread.Sleep(100);
                waitTime += 100;
            }

            // A timeout leaves receivedBytes as it is; the next SendCommand clears it.
            Console.WriteLine("Timeout: Keine gültige Antwort empfangen.");
            return false;
        }


        /// <summary>
        /// Clears the reply buffer, then writes data followed by the checksum byte as one frame.
        /// Clearing first removes bytes left from an earlier exchange before the new reply can
        /// arrive. With the port closed nothing is sent, and the caller's WaitForResponse runs into
        /// its timeout.
        /// </summary>
        private void SendCommand(byte[] data, byte checksum)
        {
            if (_serialPort != null && _serialPort.IsOpen)
            {
                lock (receivedBytes)
                {
                    receivedBytes.Clear();
                }
                // Example: a 5-byte header becomes a 6-byte frame with the checksum in its last
                // slot.
                byte[] command = new byte[data.Length + 1];
                Array.Copy(data, command, data.Length);
                command[command.Length - 1] = checksum;

                try
                {
                    _serialPort.Write(command, 0, command.Length);
                    Console.WriteLine("Gesendeter Befehl (Hex): " + ByteArrayToHexString(command));
                    Console.WriteLine("");
                }
                catch (Exception ex)
                {
                    // Write errors are only logged; the caller then waits for a reply and times
                    // out.
                    Console.WriteLine("Fehler beim Senden des Befehls: " + ex.Message);
                }
            }
            else
            {
                Console.WriteLine("Der serielle Port ist nicht geöffnet.");
            }
        }

        /// <summary>
        /// Sends a 'C' 'A' word request for one command byte and decodes the two data bytes of the
        /// reply into a decimal string. The reply is read as 5 header bytes, data at offsets 5 and
        /// 6, and the checksum at offset 7. NACK codes come back as text starting with "Error", a
        /// timeout or checksum mismatch as "-1". Byte order and signedness depend on the command
        /// and on readingCells.
        /// </summary>
        public string ReadWord(byte command)
        {
            // The last header byte is 0x02, the same number of data bytes that the decoding below
            // reads.
            byte[] data = new byte[]
    {
        0x43, // 'C'
        0x41,  // 'A'
        0x00,

        command, // Command-Byte
        0x02
    };
            byte checksum = CalculateChecksum(data);
            SendCommand(data, checksum);

            // Warte auf die gültige Antwort
            if (WaitForResponse(2000))
            {
                // With fewer than 8 bytes buffered, such as a 6-byte NACK reply, the method ends
                // with "-1" and the status byte is not examined.
                lock (receivedBytes)
                {
                    // Verarbeite die empfangenen Bytes und filtere ungültige Daten
                    if (receivedBytes.Count >= 8)
                    {
                        // Bytes 0 to 6 form the checked part; after RemoveRange the checksum that
                        // was at offset 7 sits at index 0, which is why 8 bytes are required above
                        // and why the check reads receivedBytes[0].
                        byte[] response = receivedBytes.Take(7).ToArray(); // Nachricht extrahieren
                        receivedBytes.RemoveRange(0, 7);

                        // Prüfe den Statusbyte
                        switch (response[1])
                        {
                            case 0x60: // ACK
                                // Only ACK replies have their checksum verified; NACK replies are
                                // reported by status alone.
                                if (!ValidateChecksum(response, receivedBytes[0]))
                                {
                                    Console.WriteLine("Fehlerhafte Prüfsumme bei ReadWord!");
                                    return "-1";
                                }

                                double parsedValue;
                                // readingCells is tested before the special commands, so during
                                // GetCellVoltages every command byte goes through this branch.
                                if (command == 0x09 || readingCells == true || command == 0x18 || command == 0x0F || command == 0x10)
                                {
                                    var dataBytes = response.Skip(5).Take(2).ToArray();
                                    // Big-endian unsigned with [5] as the high byte: the swap
                                    // hands BitConverter the low byte first, which assumes a
                                    // little-endian host such as x86 Windows. Example: 0E 10 gives
                                    // 0x0E10 = 3600.
                                    parsedValue = BitConverter.ToUInt16(new[] { dataBytes[1], dataBytes[0] }, 0);
                                }

                                else if (command == 0x0A) // Spezialbehandlung für Befehl 10
                                {
                                    var dataBytes = response.Skip(5).Take(2).ToArray();
                                    parsedValue = BitConverter.ToUInt16(new[] { dataBytes[1], dataBytes[0] }, 0); // Parsen wie üblich
                                    // Two's-complement conversion of the big-endian value.
                                    // Example: FF 38 gives 65336, and 65336 − 65536 = −200.
                                    if (parsedValue > 32767) // Hier die Anpassung
                                    {
                                        parsedValue -= 65536; // Konvertiere in vorzeichenbehaftete 16-Bit-Ganzzahl
                                    }
                                }
                                else if (command == 0x1C) // BMS-Seriennummer
                                {
                                    var dataBytes = response.Skip(5).Take(2).ToArray();
                                    // The BMS serial number, big-endian like the branches above.
                                    // Example: 0x12 and 0x34 give 0x1234 = 4660.
                                    parsedValue = BitConverter.ToUInt16(new[] { dataBytes[1], dataBytes[0] }, 0);
                                }
                                else if (command == 0x1A) // specification info
                                {
                                    // Returns at once; the value is the same big-endian decoding
                                    // as the branches above.
                                    var dataBytes = response.Skip(5).Take(2).ToArray();
                                    parsedValue = BitConverter.ToUInt16(new[] { dataBytes[1], dataBytes[0] }, 0);
                                    return parsedValue.ToString();
                                }
                                else if (command == 0x4F || command == 0x0D || command == 0x17) // SoH, SoC oder Zyklenzahl
                                {
                                    // Only the second data byte is used, so values range from 0 to
                                    // 255 and byte [5] is ignored. Example: 00 55 gives 85.
                                    var dataBytes = response.Skip(5).Take(2).ToArray();
                                    parsedValue = dataBytes[1];
                                }
                                else
                                {
                                    // Restliche Befehle werden normal behandelt
                                    var dataBytes = response.Skip(5).Take(2).ToArray();
                                    // Without the swap, BitConverter on a little-endian host reads
                                    // [5] as the low byte. Example: 2A 0B gives 0x0B2A = 2858.
                                    // Command 0x08 from GetTemperature lands here.
                                    parsedValue = BitConverter.ToUInt16(dataBytes, 0);
                                }
                                // Whole numbers print without a decimal part, so callers can parse
                                // the text back as an integer or a double.
                                return parsedValue.ToString();
                            // The NACK texts all start with "Error", which is what the Get*
                            // wrappers test to reject them.
                            case 0x80:
                                Console.WriteLine("NACK: Fehler unbekannt");
                                return "Error: Unknown Error (0x80)";
                            case 0x81:
                                Console.WriteLine("NACK: Checksum falsch");
                                return "Error: Incorrect Checksum (0x81)";
                            case 0x82:
                                Console.WriteLine("NACK: Falscher Messagetype");
                                return "Error: Incorrect Message Type (0x82)";
                            case 0x83:
                                Console.WriteLine("NACK: Fehler bei der Ausführung");
                                return "Error: Execution Error (0x83)";
                            case 0x84:
                                Console.WriteLine("NACK: Befehl nicht erlaubt");
                                return "Error: Command Not Allowed (0x84)";
                            case 0x85:
                                Console.WriteLine("NACK: Falsche Anzahl an Daten");
                                return "Error: Incorrect Data Length (0x85)";
                            // This text starts with "Unexpected", so wrappers that return the
                            // reply unchanged pass it on, and those that parse it end in their
                            // parse-error branch.
                            default:
                                Console.WriteLine($"Unerwarteter Statuscode: 0x{response[1]:X2}");
                                return $"Unexpected Status: 0x{response[1]:X2}";
                        }
                    }
                }
            }

            return "-1";
        }

        /// <summary>
        /// Sends a 'C' 'B' block request and returns the payload: the reply bytes from offset 5 up
        /// to the last buffered byte, which is taken as the checksum. Depending on the command the
        /// payload becomes ASCII text, parsed cell voltages, parsed temperatures or hex. The last
        /// buffered byte is the reply's checksum only when the buffer held exactly one whole reply
        /// at the moment WaitForResponse returned.
        /// </summary>
        public string ReadBlock(byte command)
        {
            // Unlike ReadWord, the last header byte is the fixed value 0x21 for every block
            // command.
            byte[] data = new byte[]
    {
        0x43, // 'C'
        0x42,  // 'B'
        0x00,
        command, // Command-Byte
        0x21
    };
            byte checksum = CalculateChecksum(data);
            SendCommand(data, checksum);

            // Warte auf die gültige Antwort
            if (WaitForResponse(2000))
            {
                lock (receivedBytes)
                {
                    // Fewer than 20 buffered bytes ends in "-1" without examining the status,
                    // which includes every 6-byte NACK reply.
                    if (receivedBytes.Count >= 20)  // minimale Länge für einen gültigen Block
                    {
                        byte[] response = receivedBytes.Take(receivedBytes.Count - 1).ToArray(); // Entferne die Prüfsumme
                        byte checksumReceived = receivedBytes.Last();
                        // The whole buffer is cleared, so bytes that came in after the reply are
                        // discarded too.
                        receivedBytes.Clear();  // Bytes nach der Verarbeitung löschen

                        switch (response[1])
                        {
                            case 0x60: // ACK
                                if (!ValidateChecksum(response, checksumReceived))
                                {
                                    Console.WriteLine("Fehlerhafte Prüfsumme im Block!");
                                    return "-1";
                                }

                                // Block je nach Befehl verarbeiten
                                switch (command)
                                {
                                    // Commands 0x21 and 0x20 return the payload as ASCII, every
                                    // byte converted including any zero bytes; GetManufacturerName
                                    // uses 0x20 and GetDeviceName 0x21.
                                    case 0x21:
                                        return Encoding.ASCII.GetString(response.Skip(5).ToArray());

                                    case 0x20:
                                        return Encoding.ASCII.GetString(response.Skip(5).ToArray());

                                    // 0x60 and 0x61 share the voltage parser, as they do in
                                    // ReadMAC.
                                    case 0x60: // Custom Command VoltageCell Read
                                        return ParseVoltageData(response.Skip(5).ToArray());
                                    case 0x61: // Custom Command VoltageCell Read
                                        return ParseVoltageData(response.Skip(5).ToArray());
                                    case 0x72: // Custom Command Temperature Read
                                        return ParseTemperatureData(response.Skip(5).ToArray());


                                    default:
                                        // Standard-Parsing für andere Befehle
                                        return ByteArrayToHexString(response.Skip(5).ToArray());
                                }
                            case 0x80:
                                Console.WriteLine("NACK: Fehler unbekannt");
                                return "Error: Unknown Error (0x80)";
                            case 0x81:
                                Console.WriteLine("NACK: Checksum falsch");
                                return "Error: Incorrect Checksum (0x81)";
                            case 0x82:
                                Console.WriteLine("NACK: Falscher Messagetype");
                                return "Error: Incorrect Message Type (0x82)";
                            case 0x83:
                                Console.WriteLine("NACK: Fehler bei der Ausführung");
                                return "Error: Execution Error (0x83)";
                            case 0x84:
                                Console.WriteLine("NACK: Befehl nicht erlaubt");
                                return "Error: Command Not Allowed (0x84)";
                            case 0x85:
                                Console.WriteLine("NACK: Falsche Anzahl an Daten");
                                return "Error: Incorrect Data Length (0x85)";
                            default:
                                Console.WriteLine($"Unerwarteter Statuscode: 0x{response[1]:X2}");
                                return $"Unexpected Status: 0x{response[1]:X2}";
                        }
                    }
                }
            }

            return "-1";
        }

        /// <summary>
        /// Decodes five little-endian 16-bit values at payload offsets 4, 6, 8, 10 and 12 as tenths
        /// of a kelvin and converts them to °C; offsets 0 to 3 are not used. Example: B8 0B is
        /// 0x0BB8 = 3000, i.e. 300.0 K, which is 26.85 °C before one-decimal formatting. A payload
        /// shorter than 14 bytes throws inside the try and yields the error text.
        /// </summary>
        private string ParseTemperatureData(byte[] data)
        {
           
            // The result has the form "Key: value°C" joined by ", "; GetTemperatures splits it on
            // those separators, and both this formatting and the later parsing use the current
            // culture.
            try
            {
                // Temperaturen anhand des Typs aus den empfangenen Daten extrahieren
                var readings = new Dictionary<string, double>
        {
            { "TS1", (data[4] | (data[5] << 8)) / 10.0 - 273.15 },
            { "TS2", (data[6] | (data[7] << 8)) / 10.0 - 273.15 },
            { "TS3", (data[8] | (data[9] << 8)) / 10.0 - 273.15 },
            { "CellTemp", (data[10] | (data[11] << 8)) / 10.0 - 273.15 },
            { "FETTemp", (data[12] | (data[13] << 8)) / 10.0 - 273.15 }
        };

                // Daten als einen String zurückgeben oder einzeln verwenden
                return string.Join(", ", readings.Select(kvp => $"{kvp.Key}: {kvp.Value:F1}°C"));
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler beim Parsen der Temperaturdaten: {ex.Message}");
                return "Error parsing temperature data";
            }
        }

        /// <summary>
        /// Reads the payload as consecutive little-endian 16-bit millivolt values, one per cell,
        /// and lists them as "CellN: x.xxx V". Raw values 32767 and 0 are skipped but still use up
        /// a cell number, so numbering follows the position in the payload. Example: B8 0E is
        /// 0x0EB8 = 3768, giving "Cell1: 3.768 V". A trailing odd byte is ignored.
        /// </summary>
        private string ParseVoltageData(byte[] data)
        {
            try
            {
                // Je 2 Bytes Spannung pro Zelle, sequentiell
                var voltageResults = new StringBuilder();

                for (int i = 0; i < data.Length / 2; i++)
                {
                    int index = i * 2;
                    // Always true for i below data.Length / 2, because the loop bound already
                    // ensures a full pair.
                    if (index + 1 < data.Length)
                    {
                        // BitConverter reads in host byte order, little-endian on x86 Windows, so
                        // the first byte of each pair is the low byte.
                        double cellVoltage = BitConverter.ToUInt16(data, index) / 1000.0; // umrechnen in Volt
                        if (cellVoltage != 32.767 && cellVoltage != 0)
                        {
                            voltageResults.Append($"Cell{i + 1}: {cellVoltage:F3} V");
                            // The separator depends only on the position, so when the last cells
                            // are skipped the text can end with ", "; callers split with
                            // RemoveEmptyEntries, which drops the empty piece.
                            if (i < data.Length / 2 - 1)
                            {
                                voltageResults.Append(", ");
                            }
                        }
                    }
                }

                return voltageResults.ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler beim Parsen der Spannungsdaten: " + ex.Message);
                return "Error parsing voltage data";
            }
        }
        /// <summary>
        /// MAC read frame: 'C' 'C' cmd subcmd length. For cmd 0x60 and 0x61 it returns parsed cell
        /// voltages, for 0x62 hex text starting at offset 5, for 0x72 parsed temperatures. For any other cmd it
        /// returns the first `length` reply bytes as hex.
        /// </summary>
        public string ReadMAC(byte cmd, byte subcmd, byte length)
        {
            // Daten, die gesendet werden sollen
            byte[] data = new byte[]
            {
        0x43, // 'C'
        0x43, // 'C'
        cmd,  // Befehl
        subcmd, // Subcommand
        length // Länge für die Antwort
            };

            // Prüfsumme berechnen
            byte checksum = CalculateChecksum(data);

            // Sende den Befehl mit der Prüfsumme
            SendCommand(data, checksum);

            // Besides being sent in the request, length is used only locally: as the minimum
            // buffer size below and as the hex cut for commands that are not listed.
            if (WaitForResponse(2000))
            {
                lock (receivedBytes)
                {
                    // Genügend Bytes für die gesamte Antwort vorhanden?
                    if (receivedBytes.Count >= length)
                    {
                        // All buffered bytes but the last form the response and the last byte is
                        // its checksum, as in ReadBlock; the buffer is then emptied.
                        byte[] response = receivedBytes.Take(receivedBytes.Count - 1).ToArray();
                        byte checksumReceived = receivedBytes.Last();

                        receivedBytes.Clear();

                        switch (response[1])
                        {
                            case 0x60: // ACK
                                if (!ValidateChecksum(response, checksumReceived))
                                {
                                    Console.WriteLine("Fehlerhafte Prüfsumme bei ReadMAC!");
                                    return "-1";
                                }
                                if (cmd == 0x60 || cmd == 0x61) // Custom Command VoltageCell Read
                                {
                                    return ParseVoltageData(response.Skip(5).ToArray());
                                }
                                else if (cmd == 0x62) // Custom Command
                                {
                                    // Hex from payload offset 5 onward; GetMaxCellTemperature and
                                    // the related getters parse this text back into bytes and
                                    // index into it.
                                    return ByteArrayToHexString(response.Skip(5).ToArray());
                                }
                                else if (cmd == 0x72)
                                {
                                    return ParseTemperatureData(response.Skip(5).ToArray());
                                }
                                else
                                {
                                    // Here the hex includes the 5 header bytes, unlike the
                                    // branches above, and stops after length bytes or at the end
                                    // of the response.
                                    return ByteArrayToHexString(response.Take(length).ToArray());
                                }
                            case 0x80:
                                Console.WriteLine("NACK: Fehler unbekannt");
                                return "Error: Unknown Error (0x80)";
                            case 0x81:
                                Console.WriteLine("NACK: Checksum falsch");
                                return "Error: Incorrect Checksum (0x81)";
                            case 0x82:
                                Console.WriteLine("NACK: Falscher Messagetype");
                                return "Error: Incorrect Message Type (0x82)";
                            case 0x83:
                                Console.WriteLine("NACK: Fehler bei der Ausführung");
                                return "Error: Execution Error (0x83)";
                            case 0x84:
                                Console.WriteLine("NACK: Befehl nicht erlaubt");
                                return "Error: Command Not Allowed (0x84)";
                            case 0x85:
                                Console.WriteLine("NACK: Falsche Anzahl an Daten");
                                return "Error: Incorrect Data Length (0x85)";
                            default:
                                Console.WriteLine($"Unerwarteter Statuscode: 0x{response[1]:X2}");
                                return $"Unexpected Status: 0x{response[1]:X2}";
                        }
                    }
                }
            }

            return "-1";
        }

        /// <summary>
        /// Sends an 'E' '@' read request, with subcmd placed before cmd in the header, and decodes
        /// the two data bytes of the reply. A reply whose bytes [2] and [3] do not echo subcmd and
        /// cmd gives "-1", as does an ACK whose checksum at offset 7 does not match bytes 0 to 6.
        /// The text depends on subcmd: a big-endian number for most, two hex bytes for 0x30, and
        /// "a.b" for 0x06 and 0x07.
        /// </summary>
        public string ReadSTM(byte cmd, byte subcmd)
        {
            // Daten, die gesendet werden sollen
            byte[] data = new byte[]
            {
        0x45, // 'E'
        0x40, // '@'
        subcmd, // Subcommand
        cmd,  // Befehl
        0x00 // Länge
            };

            // Prüfsumme berechnen
            byte checksum = CalculateChecksum(data);

            // Sende den Befehl mit der Prüfsumme
            SendCommand(data, checksum);

            if (WaitForResponse(2000))
            {
                lock (receivedBytes)
                {
                    // Genügend Bytes für die gesamte Antwort vorhanden?
                    if (receivedBytes.Count >= 6)
                    {
                        // At least 8 bytes are needed for indices [5..7]: an ACK with its two
                        // data bytes, which WaitForResponse waits for in whole.
                        byte[] response = receivedBytes.Take(receivedBytes.Count).ToArray();

                        // The whole buffer is consumed, including any bytes beyond the 8-byte
                        // reply.
                        receivedBytes.RemoveRange(0, receivedBytes.Count);

                        // The echo test runs before the status switch, so a NACK whose echo bytes
                        // do not match is also reported as "-1".
                        if (!(response[2] == subcmd && response[3] == cmd))
                        {
                            return "-1";
                        }

                        switch (response[1])
                        {
                            case 0x60: // ACK
                                if (CalculateChecksum(response.Take(7).ToArray()) != response[7])
                                {
                                    Console.WriteLine("Fehlerhafte Prüfsumme bei ReadSTM!");
                                    return "-1";
                                }
                                if (subcmd == 0x04)
                                {
                                    // Big-endian: 58 21 gives 0x5821 = 22561. GetManufactoryDate
                                    // decodes this number.
                                    return ((response[5] << 8) | response[6]).ToString();
                                } else if (subcmd == 0x30)
                                {
                                    // Two upper-case hex bytes separated by a space, e.g. "00 14";
                                    // GetBatteryChargeStatus and GetBatteryErrors split and parse
                                    // them back.
                                    return $"{response[5]:X2} {response[6]:X2}";
                                } else if (subcmd == 0x06 || subcmd == 0x07)
                                {
                                    // Each byte printed in decimal: 01 0A gives "1.10".
                                    return $"{response[5]}.{response[6]}";
                                }
                                else
                                {
                                    // Same big-endian value as for subcmd 0x04, built as high ×
                                    // 256 + low; 00 07 gives 7.
                                    uint highByte = response[5];
                                    int lowByte = response[6];
                                    return ((highByte * 256) + lowByte).ToString();
                                }

                            case 0x80:
                                Console.WriteLine("NACK: Fehler unbekannt");
                                return "Error: Unknown Error (0x80)";
                            case 0x81:
                                Console.WriteLine("NACK: Checksum falsch");
                                return "Error: Incorrect Checksum (0x81)";
                            case 0x82:
                                Console.WriteLine("NACK: Falscher Messagetype");
                                return "Error: Incorrect Message Type (0x82)";
                            case 0x83:
                                Console.WriteLine("NACK: Fehler bei der Ausführung");
                                return "Error: Execution Error (0x83)";
                            case 0x84:
                                Console.WriteLine("NACK: Befehl nicht erlaubt");
                                return "Error: Command Not Allowed (0x84)";
                            case 0x85:
                                Console.WriteLine("NACK: Falsche Anzahl an Daten");
                                return "Error: Incorrect Data Length (0x85)";
                            default:
                                Console.WriteLine($"Unerwarteter Statuscode: 0x{response[1]:X2}");
                                return $"Unexpected Status: 0x{response[1]:X2}";
                        }
                    }
                }
            }

            return "-1";
        }

        /// <summary>
        /// Sends a 'C' 'D' request and counts the reply from offset 0, so header bytes belong to
        /// the result. It consumes length + 2 bytes, checks the last of them against the checksum
        /// of the other length + 1, and returns only the first length bytes as hex. A checksum
        /// mismatch, a timeout or a short buffer gives null rather than "-1".
        /// </summary>
        public string ReadDF(byte command, byte subCommand, byte length)
        {
            byte[] data = new byte[]
    {
        0x43, // 'C'
        0x44, // 'D'
        command,
        subCommand,
        length
    };

            byte checksum = CalculateChecksum(data);
            SendCommand(data, checksum);

            if (WaitForResponse(2000))
            {
                lock (receivedBytes)
                {
                    // Example: length 4 needs 6 bytes; bytes 0 to 4 are summed, byte 5 is the
                    // checksum and bytes 0 to 3 are returned.
                    if (receivedBytes.Count >= length + 2) // Payload + Checksum
                    {
                        byte[] response = receivedBytes.Take(length + 2).ToArray();
                        // Bytes after the first length + 2 stay in the buffer until the next
                        // SendCommand clears it.
                        receivedBytes.RemoveRange(0, length + 2);

                        // Validate checksum for the payload
                        if (CalculateChecksum(response.Take(response.Length - 1).ToArray()) != response[response.Length - 1])
                        {
                            Console.WriteLine("Fehlerhafte Prüfsumme bei ReadDF!");
                            return null; // Return null for invalid checksum
                        }

                        // Return the payload (exclude checksum)
                        return ByteArrayToHexString(response.Take(length).ToArray());
                    }
                }
            }

            return null; // Return null for invalid or incomplete response
        }

        /// <summary>
        /// Reads the specification word and stores the current and capacity exponent and the
        /// voltage scale flag. IPScale field 0 gives exponent 0, 1 gives 1, 2 or 3 give 2, anything
        /// else 0. On failure the flag stays false and both fields keep their earlier values,
        /// initially 1, so the next getter call tries again.
        /// </summary>
        private void InitializeScales()
        {
            var specificationInfo = GetSpecificationInfo();

            if (specificationInfo != null)
            {
                int ipScaleBits = specificationInfo.ContainsKey("IPScale") ? specificationInfo["IPScale"] : 0;

                // Umwandlung der IPScale-Bits in einen numerischen Wert
                _ipScale = ipScaleBits switch
                {
                    0 => 0,
                    1 => 1,
                    2 or 3 => 2,
                    _ => 0
                };

                // Any non-zero VScale field becomes 1.
                _vScale = (specificationInfo.ContainsKey("VScale") ? specificationInfo["VScale"] : 0) == 0 ? 0 : 1;
                // From here on the getters no longer call InitializeScales for the life of the
                // object.
                isIpScaleReaded = true;

                Console.WriteLine($"IPScale: {_ipScale}, VScale: {_vScale}");
            }
            else
            {
                isIpScaleReaded = false;
                Console.WriteLine("SpecificationInfo konnte nicht abgerufen werden. Standardwerte werden verwendet.");
            }
        }


        /// <summary>
        /// Reads word 0x1A through ReadWord, which gives it big-endian as a decimal string, and
        /// splits it into four 4-bit fields. Example: raw 0x2100 (8448) gives VScale 1, IPScale 2,
        /// Version 0 and Revision 0. A failed read returns null.
        /// </summary>
        public Dictionary<string, int> GetSpecificationInfo()
        {
            string response = ReadWord(0x1A); // Befehl für Specification Info
            if (string.IsNullOrEmpty(response) || response == "-1" || response.StartsWith("Error"))
            {
                Console.WriteLine("Fehler beim Abrufen der SpecificationInfo.");
                return null;
            }

            // Reply text that is not a number, such as an unexpected-status text, fails in
            // ushort.Parse and also ends in null.
            try
            {
                // Extrahiere relevante Bits
                ushort rawValue = ushort.Parse(response);
                int vscale = (rawValue >> 8) & 0x0F;  // Bits 8–11
                int ipscale = (rawValue >> 12) & 0x0F; // Bits 12–15
                int version = (rawValue >> 4) & 0x0F;  // Bits 4–7
                int revision = rawValue & 0x0F;        // Bits 0–3

                return new Dictionary<string, int>
        {
            { "VScale", vscale },
            { "IPScale", ipscale },
            { "Version", version },
            { "Revision", revision }
        };
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler beim Verarbeiten der SpecificationInfo: " + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns the pack voltage in volts with three decimals from the big-endian millivolt word
        /// 0x09; 3600 gives "3.600", formatted in the current culture. Up to two reads are made; a
        /// reply that passes the checks but cannot be parsed ends the method at once with an error
        /// text instead of a retry.
        /// </summary>
        public string GetVoltage()
        {
            // The voltage itself is not scaled by the exponent; this call only makes sure the
            // scales have been read.
            if (isIpScaleReaded == false) InitializeScales();
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadWord(0x09);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        double voltage = double.Parse(response) / 1000.0; // Assume millivolts
                        return voltage.ToString("F3");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error parsing voltage: " + ex.Message);
                        return "Error: Invalid voltage format.";
                    }
                }
            }
            return "Error: Unable to retrieve voltage.";
        }

        /// <summary>
        /// Reads the signed word 0x0A, multiplies it by 10 to the power of _ipScale and divides by
        /// 1000. Example: raw −200 with exponent 1 gives −200 × 10 / 1000 = −2.000. The sign comes
        /// from the two's-complement decoding in ReadWord.
        /// </summary>
        public string GetCurrent()
        {
            if (isIpScaleReaded == false) InitializeScales();
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadWord(0x0A);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        double current = double.Parse(response) * Math.Pow(10, _ipScale) / 1000.0; // Assume milliamperes
                        return current.ToString("F3");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error parsing current: " + ex.Message);
                        return "Error: Invalid current format.";
                    }
                }
            }
            return "Error: Unable to retrieve current.";
        }

        /// <summary>
        /// Returns the decimal text of the low data byte of word 0x0D unchanged, so the range is 0
        /// to 255; two reads at most.
        /// </summary>
        public string GetStateOfCharge()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadWord(0x0D);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    return response;
                }
            }
            return "Error: Unable to retrieve state of charge.";
        }

        /// <summary>
        /// Same scaling as GetCurrent, applied to the unsigned big-endian word 0x0F. Example: raw
        /// 2500 with exponent 1 gives 25.000. After two failed reads it returns "0", not an error
        /// text.
        /// </summary>
        public string GetRemainCapacity()
        {
            if (isIpScaleReaded == false) InitializeScales();
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadWord(0x0F);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        double capacity = double.Parse(response) * Math.Pow(10, _ipScale) / 1000.0; // Assume mAh
                        return capacity.ToString("F3");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error parsing remaining capacity: " + ex.Message);
                        return "Error: Invalid capacity format.";
                    }
                }
            }
            return "0";
        }

        /// <summary>
        /// Unsigned big-endian word 0x10 with the same scaling and the same "0" after two failed
        /// reads as GetRemainCapacity.
        /// </summary>
        public string GetFullChargeCapacity()
        {
            if (isIpScaleReaded == false) InitializeScales();
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadWord(0x10);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        double fullCapacity = double.Parse(response) * Math.Pow(10, _ipScale) / 1000.0; // Assume mAh
                        return fullCapacity.ToString("F3");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error parsing full charge capacity: " + ex.Message);
                        return "Error: Invalid format.";
                    }
                }
            }
            return "0";
        }

        /// <summary>
        /// Low data byte of word 0x17 as decimal text; "-1" after two failed reads.
        /// </summary>
        public string GetDischargeCycleCount()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadWord(0x17);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    return response;
                }
            }
            return "-1";
        }

        /// <summary>
        /// Unsigned big-endian word 0x18 with the same scaling and "0" fallback as the other
        /// capacity getters.
        /// </summary>
        public string GetDesignCapacity()
        {
            if (isIpScaleReaded == false) InitializeScales();
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadWord(0x18);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        double capacity = double.Parse(response) * Math.Pow(10, _ipScale) / 1000.0; // Assume mAh
                        return capacity.ToString("F3");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error parsing design capacity: " + ex.Message);
                        return "Error: Invalid format.";
                    }
                }
            }
            return "0";
        }

        /// <summary>
        /// Reads one word per cell, counting the command byte down from 0x3F: cell 1 uses 0x3F,
        /// cell 2 0x3E, so four cells use 0x3F to 0x3C. Each millivolt value is stored in volts. A
        /// cell whose two reads both fail keeps the array default 0.0; a cell whose reply cannot be
        /// parsed gets −1 and is tried once more.
        /// </summary>
        public double[] GetCellVoltages(int cellCount)
        {
            // Forces big-endian decoding in ReadWord for every cell command until it is reset
            // below.
            readingCells = true;
            double[] cellVoltages = new double[cellCount];

            for (int cell = 0; cell < cellCount; cell++)
            {
                // The cast wraps past zero: a cell index of 64 would give command 0xFF.
                byte command = (byte)(0x3F - cell); // Befehlsbyte für die jeweilige Zelle
                for (int attempt = 0; attempt < 2; attempt++) // Zwei Versuche pro Zelle
                {
                    var response = ReadWord(command);
                    if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                    {
                        try
                        {
                            double cellVoltage = double.Parse(response);
                            cellVoltages[cell] = cellVoltage / 1000.0; // Umwandlung von mV in V
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine($"Error processing cell voltage for cell {cell + 1}: {ex.Message}");
                            cellVoltages[cell] = -1;
                            continue;
                        }
                        // Ends the attempts for this cell after a successful parse.
                        break;
                    }
                }
            }
            readingCells = false;
            return cellVoltages;
        }
        /// <summary>
        /// Low data byte of word 0x4F as decimal text, decoded like the state of charge.
        /// </summary>
        public string GetSoH()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadWord(0x4f); // Auf 0x4f geändert, aufgrund von FuelGauge TI SOH Command
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    return response;
                }
            }
            return "Error: Unable to retrieve state of health.";
        }

        /// <summary>
        /// STM subcommand 0x07 returned as "a.b" from the two data bytes; WriteFWRevision writes
        /// the same subcommand.
        /// </summary>
        public string GetSoftRevision()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadSTM(0x00, 0x07);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    return response;
                }
            }
            return "Error: Unable to retrieve software revision.";
        }

        /// <summary>
        /// Subcommand 0x06 in the same "a.b" form; WriteHWRevision writes it.
        /// </summary>
        public string GetHardwRevision()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadSTM(0x00, 0x06);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    return response;
                }
            }
            return "Error: Unable to retrieve hardware revision.";
        }

        /// <summary>
        /// Subcommand 0x03 read as a big-endian 16-bit number; WritePackSN writes its two bytes.
        /// </summary>
        public string GetSerialNumber()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadSTM(0x00, 0x03);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    return response;
                }
            }
            return "Error: Unable to retrieve serial number.";
        }

        /// <summary>
        /// Decodes subcommand 0x04 as a packed date: bits 9 to 15 hold years since 1980, bits 5 to
        /// 8 the month and bits 0 to 4 the day, the layout ConvertDateToHex builds for
        /// WriteManufactoryDate. Example: 545 = 1 × 512 + 1 × 32 + 1 gives year offset 1, month 1,
        /// day 1.
        /// </summary>
        public string GetManufactoryDate()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadSTM(0x00, 0x04);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        // ReadSTM liefert den kombinierten 16-Bit-Wert als Dezimalzahl
                        if (!int.TryParse(response, out int manufacturingValue))
                            return "Error: Invalid or insufficient response data.";

                        // Berechne Jahr, Monat, Tag
                        int year = 1980 + (manufacturingValue / 512);
                        // The 4-bit month field holds 0 to 15 and the 5-bit day field 0 to 31, so
                        // the check below rejects month 0, months 13 to 15 and day 0; such replies
                        // return an error text at once without a second read.
                        int month = ((manufacturingValue % 512) / 32);
                        int day = (manufacturingValue % 32);

                        // Validierung
                        if (month < 1 || month > 12 || day < 1 || day > 31)
                            return "Error: Invalid date values in response.";

                        // Rückgabe im Datumsformat YYYY-MM-DD
                        return $"{year:D4}-{month:D2}-{day:D2}";
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error parsing manufacturing date: " + ex.Message);
                        return "Error: Exception occurred while parsing manufacturing date.";
                    }
                }
            }
            return "Error: Unable to retrieve manufacturing date.";
        }

        /// <summary>
        /// Word 0x1C decoded big-endian and returned as decimal text.
        /// </summary>
        public string GetBMSSerialNumber()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadWord(0x1C);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    return response;
                }
            }
            return "Error: Unable to retrieve BMS serial number.";
        }

        /// <summary>
        /// Word 0x08 falls into ReadWord's default branch, so the text is the little-endian raw
        /// value with no unit conversion here.
        /// </summary>
        public string GetTemperature()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadWord(0x08);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    return response;
                }
            }
            return "Error: Unable to retrieve temperature.";
        }

        /// <summary>
        /// Block 0x20 as ASCII with up to three attempts, one more than the other getters;
        /// CheckConnection matches its result against a fixed text.
        /// </summary>
        public string GetManufacturerName()
        {
            for (int attempt = 0; attempt < 3; attempt++)
            {
                var response = ReadBlock(0x20);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    return response;
                }
            }
            return "Error: Unable to retrieve manufacturer name.";
        }

        /// <summary>
        /// Block 0x21 as ASCII with two attempts.
        /// </summary>
        public string GetDeviceName()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadBlock(0x21);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {

                    return response;
                }
            }
            return "Error: Unable to retrieve device name.";
        }

        /// <summary>
        /// Reads MAC command 0x72 and turns the text from ParseTemperatureData back into a map from
        /// TS1, TS2, TS3, CellTemp and FETTemp to °C. A parse failure inside ParseTemperatureData
        /// yields text starting with "Error", which leads to the second attempt. Parts that do not
        /// split into name and number are skipped; null means both reads failed or the split threw.
        /// </summary>
        public Dictionary<string, double> GetTemperatures()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadMAC(0x72, 0x00, 0x10);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        // Beispiel-Response: "TS1: 24.1°C, TS2: 25.3°C, TS3: 23.9°C"
                        string[] parts = response.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                        var temperatures = new Dictionary<string, double>();

                        foreach (var part in parts)
                        {
                            var keyValue = part.Split(new[] { ": " }, StringSplitOptions.RemoveEmptyEntries);
                            // Removing "°C" leaves the number in the current culture's format, the
                            // same culture that produced it.
                            if (keyValue.Length == 2 && double.TryParse(keyValue[1].Replace("°C", ""), out double temp))
                            {
                                temperatures[keyValue[0]] = temp; // Speichere den Temperaturwert mit dem Schlüssel
                            }
                        }

                        return temperatures;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error parsing temperatures: " + ex.Message);
                        return null; // Gib null zurück, wenn ein Fehler auftritt
                    }
                }
            }
            return null; // Gib null zurück, wenn kein Ergebnis nach mehreren Versuchen vorliegt
        }

        /// <summary>
        /// Reads MAC command 0x60 and returns the listed cell voltages in volts, in payload order.
        /// Skipped cells (raw 0 or 32767) do not appear, so an array index is not always the cell
        /// number minus one. A parse exception is logged and leads to the second attempt; null
        /// follows two failures.
        /// </summary>
        public double[] GetLifetimeMaxVoltages()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadMAC(0x60, 0x00, 0x1E);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        // Beispiel-Response: "Cell1: 3.768 V, Cell2: 3.657 V, ..."
                        string[] parts = response.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                        var voltages = new List<double>();

                        foreach (var part in parts)
                        {
                            var keyValue = part.Split(new[] { ": " }, StringSplitOptions.RemoveEmptyEntries);
                            // Only parts ending in " V" count, so any other text in the reply is
                            // dropped.
                            if (keyValue.Length == 2 && keyValue[1].EndsWith(" V") &&
                                double.TryParse(keyValue[1].Replace(" V", ""), out double voltage))
                            {
                                voltages.Add(voltage); // Speichere den Spannungswert direkt in der Liste
                            }
                        }

                        // Gebe die Liste der Spannungswerte als Array zurück
                        return voltages.ToArray();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Fehler beim Verarbeiten der Spannungsdaten: " + ex.Message);
                    }
                }
            }
            return null; // Gib null zurück, wenn kein Ergebnis nach mehreren Versuchen vorliegt
        }

        /// <summary>
        /// Same as GetLifetimeMaxVoltages, with MAC command 0x61.
        /// </summary>
        public double[] GetLifetimeMinVoltages()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadMAC(0x61, 0x00, 0x1E);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        // Beispiel-Response: "Cell1: 3.768 V, Cell2: 3.657 V, ..."
                        string[] parts = response.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                        var voltages = new List<double>();

                        foreach (var part in parts)
                        {
                            var keyValue = part.Split(new[] { ": " }, StringSplitOptions.RemoveEmptyEntries);
                            if (keyValue.Length == 2 && keyValue[1].EndsWith(" V") &&
                                double.TryParse(keyValue[1].Replace(" V", ""), out double voltage))
                            {
                                voltages.Add(voltage); // Speichere den Spannungswert direkt in der Liste
                            }
                        }

                        // Gebe die Liste der Spannungswerte als Array zurück
                        return voltages.ToArray();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Fehler beim Verarbeiten der Spannungsdaten: " + ex.Message);
                    }
                }
            }
            return null; // Gib null zurück, wenn kein Ergebnis nach mehreren Versuchen vorliegt
        }

        /// <summary>
        /// Reads MAC command 0x62 as hex from payload offset 5 and takes payload byte 11 as a
        /// signed value, returned as a one-element array; E2 gives −30. A payload shorter than 12
        /// bytes, a hex parse error or two failed reads give an empty array.
        /// </summary>
        public double[] GetMaxCellTemperature()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadMAC(0x62, 0x00, 0x0E);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        // Umwandeln der Antwort von Hex-Werten in Bytes
                        byte[] responseArray = response.Split(' ')
                            .Select(hexValue => Convert.ToByte(hexValue, 16))
                            .ToArray();

                        // Sicherstellen, dass die Antwort die erwartete Länge hat
                        if (responseArray.Length >= 12)
                        {
                            // Extrahiere das Temperatur-Byte an Index 11 und konvertiere es in Dezimalgrad
                            sbyte tempMaxTemp = (sbyte)responseArray[11];

                            return new[] {(double)tempMaxTemp};
                        }
                        else
                        {
                            Console.WriteLine("Antwort zu kurz. Erwartet mindestens 12 Bytes.");
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Fehler beim Verarbeiten der Temperaturdaten: " + ex.Message);
                    }
                }
            }
            return Array.Empty<double>(); // Gib ein leeres Array zurück, wenn das Parsing oder die Werte fehlerhaft sind
        }

        /// <summary>
        /// Same read as GetMaxCellTemperature, taking payload byte 10 instead of 11.
        /// </summary>
        public double[] GetMinCellTemperature()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadMAC(0x62, 0x00, 0x0E);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        // Umwandeln der Antwort von Hex-Werten in Bytes
                        byte[] responseArray = response.Split(' ')
                            .Select(hexValue => Convert.ToByte(hexValue, 16))
                            .ToArray();

                        // Sicherstellen, dass die Antwort die erwartete Länge hat
                        if (responseArray.Length >= 12)
                        {
                            // Extrahiere das Temperatur-Byte an Index 10 und konvertiere es in Dezimalgrad
                            sbyte tempMinTemp = (sbyte)responseArray[10];


                            return new[] { (double)tempMinTemp };
                        }
                        else
                        {
                            Console.WriteLine("Antwort zu kurz. Erwartet mindestens 12 Bytes.");
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Fehler beim Verarbeiten der Temperaturdaten: " + ex.Message);
                    }
                }
            }
            return Array.Empty<double>(); // Gib ein leeres Array zurück, wenn das Parsing oder die Werte fehlerhaft sind
        }


        /// <summary>
        /// MAC command 0x62 with length byte 0x10 instead of 0x0E, which raises ReadMAC's minimum
        /// buffer size to 16; the value is signed payload byte 13 and needs at least 14 payload
        /// bytes.
        /// </summary>
        public double[] GetMaxFetTemperature()
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                var response = ReadMAC(0x62, 0x00, 0x10);
                if (!string.IsNullOrEmpty(response) && !response.StartsWith("Error") && response != "-1")
                {
                    try
                    {
                        // Umwandeln der Antwort von Hex-Werten in Bytes
                        byte[] responseArray = response.Split(' ')
                            .Select(hexValue => Convert.ToByte(hexValue, 16))
                            .ToArray();

                        // Sicherstellen, dass die Antwort die erwartete Länge hat
                        if (responseArray.Length >= 14)
                        {
                            // Extrahiere das Temperatur-Byte an Index 13 und konvertiere es in Dezimalgrad
                            sbyte tempMaxFetTemp = (sbyte)responseArray[13];

                            return new[] { (double)tempMaxFetTemp };
                        }
                        else
                        {
                            Console.WriteLine("Antwort zu kurz. Erwartet mindestens 14 Bytes.");
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Fehler beim Verarbeiten der Temperaturdaten: " + ex.Message);
                    }
                }
            }
            return Array.Empty<double>(); // Gib ein leeres Array zurück, wenn das Parsing oder die Werte fehlerhaft sind
        }


        /// <summary>
        /// Both ReadSTM calls use cmd 0x00. A failure of either read returns −1; otherwise the
        /// total is the sum, e.g. 3 and 4 give 7.
        /// </summary>
        private int GetOvercurrentCount()
        {
            var response = ReadSTM(0x00, 0x0A);
            var response2 = ReadSTM(0x00, 0x0B);
            // The two subcommands are added together into a single overcurrent total.
            if (string.IsNullOrEmpty(response) || response.Contains("-1") || response.Contains("Error") ||
                string.IsNullOrEmpty(response2) || response2.Contains("-1") || response2.Contains("Error"))
            {
                return -1;
            }
            return (int.Parse(response) + int.Parse(response2));
        }

        /// <summary>
        /// Subcommand 0x0C as an integer, −1 on a failed read.
        /// </summary>
        private int GetShorcurcuitCount()
        {
            var response = ReadSTM(0x00, 0x0C);
            if (string.IsNullOrEmpty(response) || response.Contains("-1") || response.Contains("Error"))
            {
                return -1;
            }
            return int.Parse(response);
        }

        /// <summary>
        /// Subcommand 0x0F. Only empty and "-1" are tested here, so an "Error: ..." reply reaches
        /// int.Parse and throws; GetErrorCounter catches that and records −1.
        /// </summary>
        private int GetBatOvertempCount()
        {
            var response = ReadSTM(0x00, 0x0F);
            if (string.IsNullOrEmpty(response) || response == "-1")
            {
                return -1;
            }
            return int.Parse(response);
        }

        /// <summary>
        /// Subcommand 0x0E with the same checks as GetBatOvertempCount.
        /// </summary>
        private int GetOTFCount()
        {
            var response = ReadSTM(0x00, 0x0E);
            if (string.IsNullOrEmpty(response) || response == "-1")
            {
                return -1;
            }
            return int.Parse(response);
        }
        
        /// <summary>
        /// Builds a three-column table with one row per protection counter: the localized
        /// description from the application resources, the count, and whether GetBatteryErrors
        /// lists that description. Each counter read has its own try, so one failure only affects
        /// its row. The 10 counter reads plus one status read can each wait 2 s, so a silent pack
        /// blocks this call for about 22 s.
        /// </summary>
        public DataTable GetErrorCounter()
        {
            DataTable errorTable = new DataTable();

            // Spalten hinzufügen
            errorTable.Columns.Add(new DataColumn("Beschreibung", typeof(string)));
            errorTable.Columns.Add(new DataColumn("CounterValue", typeof(string)));
            errorTable.Columns.Add(new DataColumn("Status", typeof(string)));

            // Counter-Werte abrufen
            var errorCounters = new Dictionary<string, int>();

            try
            {
                // The resource text is the dictionary key, so two resources with the same text
                // collapse into one row.
                errorCounters[Application.Current.Resources["BatteryOvertemperature"]?.ToString()] = GetBatOvertempCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler bei Battery Overtemperature: {ex.Message}");
                errorCounters[Application.Current.Resources["BatteryOvertemperature"]?.ToString()] = -1;
            }

            try
            {
                errorCounters[Application.Current.Resources["BatteryUndertemperature"]?.ToString()] = GetBatUndertempCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler bei Battery Undertemperature: {ex.Message}");
                errorCounters[Application.Current.Resources["BatteryUndertemperature"]?.ToString()] = -1;
            }

            try
            {
                errorCounters[Application.Current.Resources["OvertemperatureFET"]?.ToString()] = GetOTFCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler bei Overtemperature FET: {ex.Message}");
                errorCounters[Application.Current.Resources["OvertemperatureFET"]?.ToString()] = -1;
            }

            try
            {
                errorCounters[Application.Current.Resources["ChargeOvervoltage"]?.ToString()] = GetOvervoltageCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler bei Charge Overvoltage: {ex.Message}");
                errorCounters[Application.Current.Resources["ChargeOvervoltage"]?.ToString()] = -1;
            }

            try
            {
                errorCounters[Application.Current.Resources["Undervoltage"]?.ToString()] = GetUndervoltageCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler bei Undervoltage: {ex.Message}");
                errorCounters[Application.Current.Resources["Undervoltage"]?.ToString()] = -1;
            }

            try
            {
                errorCounters[Application.Current.Resources["Overcurrent"]?.ToString()] = GetOvercurrentCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler bei Overcurrent: {ex.Message}");
                errorCounters[Application.Current.Resources["Overcurrent"]?.ToString()] = -1;
            }

            try
            {
                errorCounters[Application.Current.Resources["ShortCircuit"]?.ToString()] = GetShorcurcuitCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler bei Short-circuit: {ex.Message}");
                errorCounters[Application.Current.Resources["ShortCircuit"]?.ToString()] = -1;
            }

            try
            {
                errorCounters[Application.Current.Resources["ErrorUnknown"]?.ToString()] = GetUnknownErrorCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler bei Error Unknown Counter: {ex.Message}");
                errorCounters[Application.Current.Resources["ErrorUnknown"]?.ToString()] = -1;
            }

            try
            {
                errorCounters[Application.Current.Resources["PermanentFail"]?.ToString()] = GetPermamentFailCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler bei Permanent Fail: {ex.Message}");
                errorCounters[Application.Current.Resources["PermanentFail"]?.ToString()] = -1;
            }

            // Aktuelle Fehler abrufen
            var currentErrors = GetBatteryErrors();

            // Jede Fehler-Zeile erstellen
            foreach (var error in errorCounters)
            {
                DataRow row = errorTable.NewRow();
                row["Beschreibung"] = error.Key;
                // Negative values, including −1 from failed reads, show as N/A.
                row["CounterValue"] = error.Value >= 0 ? error.Value.ToString() : "N/A";
                // Matching is by exact text, so when GetBatteryErrors returns one of its own error
                // texts, such as "Error: No valid response", every row shows Inactive.
                row["Status"] = currentErrors.Contains(error.Key) ? "Active" : "Inactive";
                errorTable.Rows.Add(row);
            }

            return errorTable;
        }

        /// <summary>
        /// Reads status subcommand 0x30 as two hex bytes, joins them into a big-endian word and
        /// reports bit 0 as Charging and bit 1 as Discharging, with Charging taking precedence.
        /// Example: "00 03" gives Charging, "00 02" Discharging, "00 00" Idle.
        /// </summary>
        public string GetBatteryChargeStatus()
        {
            // Befehl senden, um den Batteriestatus abzufragen
            var response = ReadSTM(0x00, 0x30); // Statusbefehl für Batterie

            // Logs the raw failure text and returns a fixed error text.
            if (string.IsNullOrEmpty(response) || response == "-1" || response.StartsWith("Error"))
            {
                Console.WriteLine(response);
                return "Error: No valid response";
            }

            try
            {
                // Konvertiere die Antwort in ein Byte-Array
                byte[] responseArray = response.Split(' ')
                                               .Select(hex => Convert.ToByte(hex, 16))
                                               .ToArray();

                if (responseArray.Length < 2)
                {
                    Console.WriteLine("Antwort enthält nicht genügend Bytes.");
                    return "Error: Insufficient data";
                }

                // Interpretiere die Antwort anhand der Dokumentation
                ushort batteryStatus = (ushort)((responseArray[0] << 8) | responseArray[1]); // 2 Bytes extrahieren

                bool chargingActive = (batteryStatus & 0x0001) != 0; // Charging channel
                bool dischargingActive = (batteryStatus & 0x0002) != 0; // Discharging channels

                if (chargingActive)
                {
                    return "Charging";
                }
                if (dischargingActive)
                {
                    return "Discharging";
                }

                return "Idle";
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler bei der Verarbeitung des BatteryStatus: " + ex.Message);
                return "Error: Invalid response format";
            }
        }

        /// <summary>
        /// Reads the same status word and maps fault bits to localized resource texts: low byte
        /// 0x04 or 0x08 overcurrent, 0x10 short circuit, 0x20 charge overvoltage, 0x40 FET
        /// overtemperature, 0x80 battery overtemperature; high byte 0x01 undertemperature, 0x04
        /// permanent fail. Example: low byte 0x14 gives overcurrent and short circuit. A failed
        /// read or parse yields a one-item list holding an error text.
        /// </summary>
        public List<string> GetBatteryErrors()
        {
            var response = ReadSTM(0x00, 0x30); // Statusbefehl für Batterie

            if (string.IsNullOrEmpty(response) || response == "-1" || response.StartsWith("Error"))
            {
                Console.WriteLine(response);
                return new List<string> { "Error: No valid response" };
            }

            try
            {
                byte[] responseArray = response.Split(' ')
                                               .Select(b => Convert.ToByte(b, 16))
                                               .ToArray();

                if (responseArray.Length < 2)
                {
                    Console.WriteLine("Antwort enthält nicht genügend Bytes.");
                    return new List<string> { "Error: Insufficient data" };
                }

                // Interpretiere die Antwort anhand der Dokumentation
                if (responseArray[0] == 0x00 && responseArray[1] == 0x00)
                {
                    // Only an all-zero word yields this text; a word with only the charge or
                    // discharge bits set, such as 00 01, yields an empty list.
                    return new List<string> { "No errors detected" };
                }

                byte highByte = responseArray[0];
                byte lowByte = responseArray[1];

                // Liste für die Fehler
                var errors = new List<string>();

                // Fehler basierend auf dem Low-Byte
                if ((lowByte & 0x04) != 0 || (lowByte & 0x08) != 0)
                {
                    // Bits 0x04 and 0x08 map to the same overcurrent entry, which is added once.
                    errors.Add($"{Application.Current.Resources["Overcurrent"]}");
                }
                if ((lowByte & 0x10) != 0)
                {
                    errors.Add($"{Application.Current.Resources["ShortCircuit"]}");
                }
                if ((lowByte & 0x20) !=0) 
                {
                    errors.Add($"{Application.Current.Resources["ChargeOvervoltage"]}");
                }
                if ((lowByte & 0x40) != 0)
                {
                    errors.Add($"{Application.Current.Resources["OvertemperatureFET"]}");
                }
                if ((lowByte & 0x80) != 0)
                {
                    errors.Add($"{Application.Current.Resources["BatteryOvertemperature"]}");
                }
                if ((highByte & 0x01) != 0)
                {
                    errors.Add($"{Application.Current.Resources["BatteryUndertemperature"]}");
                }
                if ((highByte & 0x04) != 0)
                {
                    errors.Add($"{Application.Current.Resources["PermanentFail"]}");
                }

                return errors;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler bei der Verarbeitung des BatteryStatus: " + ex.Message);
                return new List<string> { "Error: Invalid response format" };
            }
        }

        /// <summary>
        /// Subcommand 0x0D; empty, "-1" and "Error" texts give −1, while other non-numeric text
        /// throws in int.Parse.
        /// </summary>
        private int GetOvervoltageCount()
        {
            var response = ReadSTM(0x00, 0x0D);
            if (string.IsNullOrEmpty(response) || response == "-1" || response.StartsWith("Error"))
            {
                return -1;
            }
            return int.Parse(response);
        }
        /// <summary>
        /// Subcommand 0x10 with the same checks.
        /// </summary>
        private int GetBatUndertempCount()
        {
            var response = ReadSTM(0x00, 0x10);
            if (string.IsNullOrEmpty(response) || response == "-1" || response.StartsWith("Error"))
            {
                return -1;
            }
            return int.Parse(response);
        }
        /// <summary>
        /// Subcommand 0x11 with the same checks.
        /// </summary>
        private int GetUnknownErrorCount()
        {
            var response = ReadSTM(0x00, 0x11);
            if (string.IsNullOrEmpty(response) || response == "-1" || response.StartsWith("Error"))
            {
                return -1;
            }
            return int.Parse(response);
        }
        /// <summary>
        /// Subcommand 0x12 with the same checks.
        /// </summary>
        private int GetPermamentFailCount()
        {
            var response = ReadSTM(0x00, 0x12);
            if (string.IsNullOrEmpty(response) || response == "-1" || response.StartsWith("Error"))
            {
                return -1;
            }
            return int.Parse(response);
        }
        /// <summary>
        /// Subcommand 0x13 with the same checks.
        /// </summary>
        private int GetUndervoltageCount()
        {
            var response = ReadSTM(0x00, 0x13);
            if (string.IsNullOrEmpty(response) || response == "-1" || response.StartsWith("Error"))
            {
                return -1;
            }
            return int.Parse(response);
        }

        // Write Commands

        public string WriteSTM(byte cmd, byte subcmd)
        {
            // Sends an 'E' 0x20 request without data bytes, subcmd before cmd, and returns "ACK"
            // when the reply status is 0x60 and its checksum matches. Unlike ReadSTM, no echo
            // bytes are compared, and the whole buffer, however long, is checked as one reply.
            // NACK codes give the usual error texts and a timeout gives "-1".
            byte[] data = new byte[]
            {
        0x45, // 'E'
        0x20, // ' '
        subcmd, // Subcommand
        cmd,  // Befehl
        0x00 // Länge
            };

            // Prüfsumme berechnen
            byte checksum = CalculateChecksum(data);

            // Sende den Befehl mit der Prüfsumme
            SendCommand(data, checksum);

            if (WaitForResponse(2000))
            {
                lock (receivedBytes)
                {
                    // Genügend Bytes für die gesamte Antwort vorhanden?
                    if (receivedBytes.Count >= 6)
                    {
                        byte[] response = receivedBytes.Take(receivedBytes.Count).ToArray();

                        receivedBytes.RemoveRange(0, receivedBytes.Count);

                        switch (response[1])
                        {
                            case 0x60: // ACK
                                // The last byte is the checksum of all bytes before it.
                                if (CalculateChecksum(response.Take(response.Length - 1).ToArray()) != response[response.Length - 1])
                                {
                                    Console.WriteLine("Fehlerhafte Prüfsumme bei ReadSTM!");
                                    return "-1";
                                }
                                return "ACK";

                            case 0x80:
                                Console.WriteLine("NACK: Fehler unbekannt");
                                return "Error: Unknown Error (0x80)";
                            case 0x81:
                                Console.WriteLine("NACK: Checksum falsch");
                                return "Error: Incorrect Checksum (0x81)";
                            case 0x82:
                                Console.WriteLine("NACK: Falscher Messagetype");
                                return "Error: Incorrect Message Type (0x82)";
                            case 0x83:
                                Console.WriteLine("NACK: Fehler bei der Ausführung");
                                return "Error: Execution Error (0x83)";
                            case 0x84:
                                Console.WriteLine("NACK: Befehl nicht erlaubt");
                                return "Error: Command Not Allowed (0x84)";
                            case 0x85:
                                Console.WriteLine("NACK: Falsche Anzahl an Daten");
                                return "Error: Incorrect Data Length (0x85)";
                            default:
                                Console.WriteLine($"Unerwarteter Statuscode: 0x{response[1]:X2}");
                                return $"Unexpected Status: 0x{response[1]:X2}";
                        }
                    }
                }
            }

            return "-1";
        }

        /// <summary>
        /// Opens access level 2 with the fixed SetLevel2Std frame, then writes the two hardware
        /// revision bytes with subcommand 0x06 and a length byte of 2; GetHardwRevision reads them
        /// back as "first.second". Success means a reply of at least 6 bytes with status 0x60; its
        /// checksum is not compared here and the reply stays buffered until the next SendCommand.
        /// </summary>
        public bool WriteHWRevision(byte firstHWNumber, byte secondHWNumber)
        {
            // When the level change is not acknowledged, nothing is written and the result is
            // false.
            if (SetLevel2Std())
            {
                // Erstelle das Byte-Array mit der Nachricht
                byte[] data = new byte[]
                {
                0x45, // 'E'
                0x20, // ' '
                0x06, // Subcommand
                0x00, // Reserved
                0x02, // Länge der Nachricht
                firstHWNumber, // Erstes HW-Revision-Byte
                secondHWNumber // Zweites HW-Revision-Byte
                };

                // Berechne die Prüfsumme
                byte checksum = CalculateChecksum(data);

                // Sende die Nachricht
                SendCommand(data, checksum);

                // Warte auf die Antwort
                if (WaitForResponse(2000))
                {
                    lock (receivedBytes)
                    {
                        if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                        {
                            return true; // Erfolgreiches Schreiben
                        }
                    }
                }
                return false; // Fehlerhafte Antwort
            }
            return false; // Schreiben fehlgeschlagen
        }

        /// <summary>
        /// Same write as the two-argument overload, but level 2 is opened with the caller's
        /// password byte through SetLevel2.
        /// </summary>
        public bool WriteHWRevision(byte firstHWNumber, byte secondHWNumber, byte password)
        {
            if (SetLevel2(password))
            {
                // Erstelle das Byte-Array mit der Nachricht
                byte[] data = new byte[]
                {
                0x45, // 'E'
                0x20, // ' '
                0x06, // Subcommand
                0x00, // Reserved
                0x02, // Länge der Nachricht
                firstHWNumber, // Erstes HW-Revision-Byte
                secondHWNumber // Zweites HW-Revision-Byte
                };

                // Berechne die Prüfsumme
                byte checksum = CalculateChecksum(data);

                // Sende die Nachricht
                SendCommand(data, checksum);

                // Warte auf die Antwort
                if (WaitForResponse(2000))
                {
                    lock (receivedBytes)
                    {
                        if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                        {
                            return true; // Erfolgreiches Schreiben
                        }
                    }
                }
                return false; // Fehlerhafte Antwort
            }
            return false; // Schreiben fehlgeschlagen
        }

        /// <summary>
        /// Same pattern as WriteHWRevision for the firmware revision, subcommand 0x07, which
        /// GetSoftRevision reads.
        /// </summary>
        public bool WriteFWRevision(byte firstFWNumber, byte secondFWNumber)
        {
            if (SetLevel2Std())
            {
                // Erstelle das Byte-Array mit der Nachricht
                byte[] data = new byte[]
                {
                0x45, // 'E'
                0x20, // ' '
                0x07, // Subcommand
                0x00, // Reserved
                0x02, // Länge der Nachricht
                firstFWNumber, // Erstes FW-Revision-Byte
                secondFWNumber // Zweites FW-Revision-Byte
                };

                // Berechne die Prüfsumme
                byte checksum = CalculateChecksum(data);

                // Sende die Nachricht
                SendCommand(data, checksum);

                // Warte auf die Antwort
                if (WaitForResponse(2000))
                {
                    lock (receivedBytes)
                    {
                        if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                        {
                            return true; // Erfolgreiches Schreiben
                        }
                    }
                }
                return false; // Fehlerhafte Antwort
            }
            return false; // Schreiben fehlgeschlagen
        }

        /// <summary>
        /// Firmware revision write after SetLevel2 with the caller's password byte.
        /// </summary>
        public bool WriteFWRevision(byte firstFWNumber, byte secondFWNumber, byte password)
        {
            if (SetLevel2(password))
            {
                // Erstelle das Byte-Array mit der Nachricht
                byte[] data = new byte[]
                {
                0x45, // 'E'
                0x20, // ' '
                0x07, // Subcommand
                0x00, // Reserved
                0x02, // Länge der Nachricht
                firstFWNumber, // Erstes FW-Revision-Byte
                secondFWNumber // Zweites FW-Revision-Byte
                };

                // Berechne die Prüfsumme
                byte checksum = CalculateChecksum(data);

                // Sende die Nachricht
                SendCommand(data, checksum);

                // Warte auf die Antwort
                if (WaitForResponse(2000))
                {
                    lock (receivedBytes)
                    {
                        if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                        {
                            return true; // Erfolgreiches Schreiben
                        }
                    }
                }
                return false; // Fehlerhafte Antwort
            }
            return false; // Schreiben fehlgeschlagen
        }

        /// <summary>
        /// Opens level 3 with the password, then writes the two pack serial number bytes with
        /// subcommand 0x03; GetSerialNumber reads them back big-endian, so firstSNByte is the high
        /// byte. Example: 0x01 and 0x2C read back as 300.
        /// </summary>
        public bool WritePackSN(byte password, byte firstSNByte, byte secondSNByte)
        {
            if (SetLevel3(password))
            {
                // Erstelle das Byte-Array mit der Nachricht
                byte[] data = new byte[]
                {
                0x45, // 'E'
                0x20, // ' '
                0x03, // Subcommand
                0x00, // Reserved
                0x02, // Länge der Nachricht
                firstSNByte, // Erstes SN-Byte
                secondSNByte // Zweites SN-Byte
                };

                // Berechne die Prüfsumme
                byte checksum = CalculateChecksum(data);

                // Sende die Nachricht
                SendCommand(data, checksum);

                // Warte auf die Antwort
                if (WaitForResponse(2000))
                {
                    lock (receivedBytes)
                    {
                        if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                        {
                            return true; // Erfolgreiches Schreiben
                        }
                    }
                }
            }
            return false; // Fehlerhafte Antwort
        }

        /// <summary>
        /// Packs the date with ConvertDateToHex before any I/O, so a year outside 1980 to 2107
        /// throws before the device is contacted. After SetLevel3 succeeds, the word is sent high
        /// byte first with subcommand 0x04, the layout GetManufactoryDate decodes.
        /// </summary>
        public bool WriteManufactoryDate(byte password, int day, int month, int year)
        {
            // Rufe die Hilfsfunktion zur Konvertierung auf
            ushort manufacturingDate = ConvertDateToHex(day, month, year);

            // Setze die Berechtigung auf Level 3
            if (SetLevel3(password))
            {
                // Erstelle das Byte-Array mit der Nachricht
                byte[] data = new byte[]
                {
                0x45, // 'E'
                0x20, // ' '
                0x04, // Subcommand
                0x00, // Reserved
                0x02, // Länge der Nachricht
                (byte)(manufacturingDate >> 8),  // Zeitstempel High-Byte
                (byte)(manufacturingDate & 0xFF) // Zeitstempel Low-Byte
                };

                // Berechne die Prüfsumme
                byte checksum = CalculateChecksum(data);

                // Sende die Nachricht
                SendCommand(data, checksum);

                // Warte auf die Antwort
                if (WaitForResponse(2000))
                {
                    lock (receivedBytes)
                    {
                        // Prüfen, ob eine gültige Antwort empfangen wurde
                        if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                        {
                            return true; // Erfolgreiches Schreiben
                        }
                    }
                }
            }
            return false; // Fehlerhafte Antwort
        }

        /// <summary>
        /// Requests access level 1 with subcommand 0x00; the two data bytes are the level number
        /// and a fixed second byte. True needs a reply of at least 6 bytes with status 0x60;
        /// anything else, a timeout included, gives false. The other SetLevel methods differ only
        /// in these two data bytes.
        /// </summary>
        public bool SetLevel1Std()
        {
            byte[] data = new byte[]
            {
        0x45, // 'E'
        0x20, // ' '
        0x00, // Subcommand
        0x00, // Reserved
        0x02, // Länge der Nachricht
        0x01,
        0x0F
            };
            // Berechne die Prüfsumme
            byte checksum = CalculateChecksum(data);

            // Sende die Nachricht
            SendCommand(data, checksum);

            // Warte auf die Antwort
            if (WaitForResponse(2000))
            {
                lock (receivedBytes)
                {
                    if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                    {
                        return true; // Erfolgreiches Schreiben
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Level 1 with the caller's password byte in place of the fixed one.
        /// </summary>
        public bool SetLevel1(byte password)
        {
            byte[] data = new byte[]
            {
        0x45, // 'E'
        0x20, // ' '
        0x00, // Subcommand
        0x00, // Reserved
        0x02, // Länge der Nachricht
        0x01,
        password
            };
            // Berechne die Prüfsumme
            byte checksum = CalculateChecksum(data);

            // Sende die Nachricht
            SendCommand(data, checksum);

            // Warte auf die Antwort
            if (WaitForResponse(2000))
            {
                lock (receivedBytes)
                {
                    if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                    {
                        return true; // Erfolgreiches Schreiben
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Level 2 with a fixed second byte; the WriteHWRevision and WriteFWRevision overloads
        /// without a password use it.
        /// </summary>
        public bool SetLevel2Std()
        {
            byte[] data = new byte[]
            {
        0x45, // 'E'
        0x20, // ' '
        0x00, // Subcommand
        0x00, // Reserved
        0x02, // Länge der Nachricht
        0x02,
        0xF1
            };
            // Berechne die Prüfsumme
            byte checksum = CalculateChecksum(data);

            // Sende die Nachricht
            SendCommand(data, checksum);

            // Warte auf die Antwort
            if (WaitForResponse(2000))
            {
                lock (receivedBytes)
                {
                    if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                    {
                        return true; // Erfolgreiches Schreiben
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Level 2 with the caller's password byte.
        /// </summary>
        public bool SetLevel2(byte password)
        {
            byte[] data = new byte[]
            {
        0x45, // 'E'
        0x20, // ' '
        0x00, // Subcommand
        0x00, // Reserved
        0x02, // Länge der Nachricht
        0x02,
        password
            };
            // Berechne die Prüfsumme
            byte checksum = CalculateChecksum(data);

            // Sende die Nachricht
            SendCommand(data, checksum);

            // Warte auf die Antwort
            if (WaitForResponse(2000))
            {
                lock (receivedBytes)
                {
                    if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                    {
                        return true; // Erfolgreiches Schreiben
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Level 3 with the caller's password byte; the serial number, date and Bluetooth writes
        /// call it first.
        /// </summary>
        public bool SetLevel3(byte password)
        {
            byte[] data = new byte[]
            {
        0x45, // 'E'
        0x20, // ' '
        0x00, // Subcommand
        0x00, // Reserved
        0x02, // Länge der Nachricht
        0x03,
        password
            };
            // Berechne die Prüfsumme
            byte checksum = CalculateChecksum(data);

            // Sende die Nachricht
            SendCommand(data, checksum);

            // Warte auf die Antwort
            if (WaitForResponse(2000))
            {
                lock (receivedBytes)
                {
                    if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                    {
                        return true; // Erfolgreiches Schreiben
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// After SetLevel3, sends subcommand 0x2E with two fixed data bytes; success is an
        /// acknowledged reply of at least 6 bytes.
        /// </summary>
        public bool SetBT_ON(byte password)
        {
            if (SetLevel3(password))
            {
                // Erstelle das Byte-Array mit der Nachricht
                byte[] data = new byte[]
                {
                0x45, // 'E'
                0x20, // ' '
                0x2E, // Subcommand
                0x00, // Reserved
                0x01, // Länge der Nachricht
                0x80, // Erstes Daten-Byte
                0xEC // Zweites Daten-Byte
                };

                // Berechne die Prüfsumme
                byte checksum = CalculateChecksum(data);

                // Sende die Nachricht
                SendCommand(data, checksum);

                // Warte auf die Antwort
                if (WaitForResponse(2000))
                {
                    lock (receivedBytes)
                    {
                        if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                        {
                            return true; // Erfolgreiches Schreiben
                        }
                    }
                }
                return false; // Fehlerhafte Antwort
            }
            return false; // Schreiben fehlgeschlagen
        }
        /// <summary>
        /// Counterpart of SetBT_ON with its own fixed data bytes, also behind SetLevel3.
        /// </summary>
        public bool SetBT_OFF(byte password)
        {
            if (SetLevel3(password))
            {
                // Erstelle das Byte-Array mit der Nachricht
                byte[] data = new byte[]
                {
                0x45, // 'E'
                0x20, // ' '
                0x2E, // Subcommand
                0x00, // Reserved
                0x01, // Länge der Nachricht
                0x00, // Erstes Daten-Byte
                0x6C // Zweites Daten-Byte
                };

                // Berechne die Prüfsumme
                byte checksum = CalculateChecksum(data);

                // Sende die Nachricht
                SendCommand(data, checksum);

                // Warte auf die Antwort
                if (WaitForResponse(2000))
                {
                    lock (receivedBytes)
                    {
                        if (receivedBytes.Count >= 6 && receivedBytes[1] == 0x60) // Status muss 0x60 sein
                        {
                            return true; // Erfolgreiches Schreiben
                        }
                    }
                }
                return false; // Fehlerhafte Antwort
            }
            return false; // Schreiben fehlgeschlagen
        }

        /// <summary>
        /// Sends a 'C' '#' frame with 0x30 and two zero bytes, with no level request first, and
        /// logs the outcome.
        /// </summary>
        public bool SealDevice()
        {
            byte[] data = new byte[]
            {
                0x43, // 'C'
                0x23, // '#'
                0x30, // Subcommand
                0x00, // High-Byte
                0x00  // Low-Byte
            };

            byte checksum = CalculateChecksum(data);
            SendCommand(data, checksum);

            // Only an ACK (status 0x60) counts as success; a NACK is a failure.
            if (WaitForResponse(2000) && receivedBytes[1] == 0x60)
            {
                Console.WriteLine("SealDevice erfolgreich!");
                return true;
            }

            Console.WriteLine("SealDevice fehlgeschlagen!");
            return false;
        }


        /// <summary>
        /// Sends an 'E' 0x20 frame with subcommand 0x05 and two zero bytes; like SealDevice, true
        /// needs status 0x60 in the buffer when WaitForResponse returns.
        /// </summary>
        public bool UnsealDevice()
        {
            byte[] data = new byte[]
            {
        0x45, // 'E'
        0x20, // ' '
        0x05, // Subcommand
        0x00, // High-Byte
        0x00  // Low-Byte
            };

            byte checksum = CalculateChecksum(data);
            SendCommand(data, checksum);

            if (WaitForResponse(2000) && receivedBytes[1] == 0x60)
            {
                Console.WriteLine("UnsealDevice erfolgreich!");
                return true;
            }

            Console.WriteLine("UnsealDevice fehlgeschlagen!");
            return false;
        }

        // Debug method
        public void TestReadCommands()
        {
            // Prints six readings in a row; each getter makes up to two or three requests with a
            // 2-second wait, and GetVoltage may first read the specification word.
            Console.WriteLine("Voltage: " + GetVoltage());
            Console.WriteLine("Temperature: " + GetTemperature());
            Console.WriteLine("State of Charge: " + GetStateOfCharge());
            Console.WriteLine("Cycle Count: " + GetDischargeCycleCount());
            Console.WriteLine("Manufacturer Name: " + GetManufacturerName());
            Console.WriteLine("Device Name: " + GetDeviceName());
        }

        // HELPER FUNCTIONS
        public ushort ConvertDateToHex(int day, int month, int year)
        {
            // Packs day into bits 0 to 4, month into bits 5 to 8 and the year offset from 1980
            // into bits 9 to 15; 2107 is the last year whose offset, 127, fits in 7 bits. Day and
            // month are not range-checked, so values above 31 or 15 spill into the next field.
            // Example: day 1, month 1, year offset 1 gives 1 + 32 + 512 = 545.
            if (year < 1980 || year > 2107)
                throw new ArgumentOutOfRangeException(nameof(year), "Jahr muss zwischen 1980 und 2107 liegen.");

            // Kombiniere Tag, Monat und Jahr in ein 16-Bit-Wert
            return (ushort)(day + (month << 5) + ((year - 1980) << 9));
        }
        /// <summary>
        /// Converts pairs of hex digits to bytes, e.g. "0A1F" gives 0x0A and 0x1F. Null, empty or
        /// whitespace input throws ArgumentException; an odd length throws from Substring on the
        /// last single digit, and a non-hex pair throws from Convert.ToByte.
        /// </summary>
        private byte[] HexStringToByteArray(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex))
                throw new ArgumentException("Passwort darf nicht leer sein.");

            int byteLength = hex.Length;
            byte[] byteArray = new byte[byteLength / 2];
            for (int i = 0; i < byteLength; i += 2)
            {
                byteArray[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return byteArray;
        }
    }
}
