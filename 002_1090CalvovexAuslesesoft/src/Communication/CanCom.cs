/*
 * Reads a battery pack over a PEAK CAN adapter with CANopen SDO requests on ID 0x601 and answers
 * on 0x581. InitializeConnection stores the channel handle that every later request uses, so it
 * must succeed first. CAN_Read sends one request under a lock and polls the receive queue. While
 * polling, it also decodes PDO frames 0x181, 0x381 and 0x481 into private fields that plain
 * getters such as GetVoltage only return. Other getters retry CAN_Read while it gives -1. Error
 * memory and counters have their own polling loops, which MergeErrorData joins. CAN_Read failures
 * and a bad HandshakeCan status raise ConnectionLost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Peak.Can.Basic;
using _1090_Calvovex_Auslesesoft.Models;
using System.Data;

namespace _1090_Calvovex_Auslesesoft.Communication
{
    /// <summary>
    /// Wraps one PCAN channel. The handle stored by InitializeConnection is used by every read and
    /// write, and the fields below are snapshots that change only while CAN_Read is draining the
    /// receive queue.
    /// </summary>
    public class CanCom
    {

        /// <summary>
        /// Pack voltage in volts from bytes 0-3 of PDO 0x181, stored as the raw thousandths divided
        /// by 1000. It keeps its last value, and is 0 before any such frame has passed through
        /// CAN_Read.
        /// </summary>
        private double voltageInVolts;
        /// <summary>
        /// Pack current in amps from bytes 4-7 of PDO 0x181, read as a signed 32-bit value in
        /// thousandths, so its sign is kept.
        /// </summary>
        private double currentInAmps;
        /// <summary>
        /// The three capacities come from PDO 0x381 in Ah (raw thousandths divided by 1000.0). They
        /// stay 0 until the first such frame is seen inside a CAN_Read call.
        /// </summary>
        private double designCapacity;
        private double fullChargeCapacity;
        private double remainingCapacity;
        /// <summary>
        /// The four flags come from PDO 0x481: bits 0x4, 0x8 and 0x40 of the status word and bit
        /// 0x4000 of the error number. Each stays false until the first frame.
        /// </summary>
        private bool isCharging;
        private bool isDischarging;
        private bool isFull;
        private bool isModuleFault;

        // Handle und Bitrate
        private ushort PcanHandle;
        private const bool IsFD = false; // CAN-FD deaktiviert
        private const string BitrateFD = "f_clock_mhz=20, nom_brp=5, nom_tseg1=2, nom_tseg2=1, nom_sjw=1, data_brp=2, data_tseg1=3, data_tseg2=1, data_sjw=1";
        /// <summary>
        /// Nominal bit rate passed to PCANBasic.Initialize. Every node on the bus has to run at the
        /// same rate, or no frames are exchanged.
        /// </summary>
        private const TPCANBaudrate Bitrate = TPCANBaudrate.PCAN_BAUD_250K;


        // Ereignis für Verbindungsabbruch
        public event System.Action? ConnectionLost;

        // Methode für Verbindungseinrichtung
        public bool InitializeConnection(ushort handle)
        {
            // The handle is stored before Initialize is called, so it is kept even when Initialize
            // fails. HandshakeCan and every read and write then target this channel.
            PcanHandle = handle;
            TPCANStatus result = PCANBasic.Initialize(handle, Bitrate);
            // Only PCAN_ERROR_OK counts as success. Any other status gives false, and the stored
            // handle should then not be used for reads.
            return result == TPCANStatus.PCAN_ERROR_OK;
        }

        // Methode zum Trennen der Verbindung
        public void Disconnect(ushort handle)
        {
            // Releases the handle passed in, which need not be the stored PcanHandle. The stored
            // handle is not reset, so later calls still target it.
            PCANBasic.Uninitialize(handle);
        }

        // Methode, die den Verbindungsabbruch meldet
        private void OnConnectionLost()
        {
            // Does nothing when there are no subscribers. Handlers run on the calling thread; when
            // called from CAN_Read, that thread still holds canReadLock.
            ConnectionLost?.Invoke();
        }

        // CAN-Geräte erkennen
        public Dictionary<string, ushort> GetAvailableCanDevices()
        {
            // Maps a display text to its channel handle, so a list can show the text and pass the
            // handle on to InitializeConnection.
            var devices = new Dictionary<string, ushort>();
            // Gives each of the eight USB channel handles its constant name, which is used as the
            // suffix of the display text.
            var deviceNames = new Dictionary<ushort, string>
    {
        { PCANBasic.PCAN_USBBUS1, "PCAN_USBBUS1" },
        { PCANBasic.PCAN_USBBUS2, "PCAN_USBBUS2" },
        { PCANBasic.PCAN_USBBUS3, "PCAN_USBBUS3" },
        { PCANBasic.PCAN_USBBUS4, "PCAN_USBBUS4" },
        { PCANBasic.PCAN_USBBUS5, "PCAN_USBBUS5" },
        { PCANBasic.PCAN_USBBUS6, "PCAN_USBBUS6" },
        { PCANBasic.PCAN_USBBUS7, "PCAN_USBBUS7" },
        { PCANBasic.PCAN_USBBUS8, "PCAN_USBBUS8" }
    };

            // Makes sure the same display text is not added twice, since Dictionary.Add throws on
            // a duplicate key.
            var seenEntries = new HashSet<string>();
            // One 256-character buffer is reused for the version text of every channel that is
            // probed.
            var buffer = new System.Text.StringBuilder(256);

            // Probes every handle value from USBBUS1 up to USBBUS8, counting one at a time.
            for (ushort ch = PCANBasic.PCAN_USBBUS1; ch <= PCANBasic.PCAN_USBBUS8; ch++)
            {
                uint conditionValue;
                // The condition is fetched as a 4-byte value. A channel is listed only when the
                // query succeeds and the value equals PCAN_CHANNEL_AVAILABLE; a failed query skips
                // the channel.
                if (PCANBasic.GetValue(ch, TPCANParameter.PCAN_CHANNEL_CONDITION, out conditionValue, 4) == TPCANStatus.PCAN_ERROR_OK &&
                    conditionValue == PCANBasic.PCAN_CHANNEL_AVAILABLE)
                {
                    // The status of the version query is not checked, and whatever text the buffer
                    // holds is used.
                    PCANBasic.GetValue(ch, TPCANParameter.PCAN_CHANNEL_VERSION, buffer, 256);
                    // Keeps only the first line of the version text. Example: "A\nB" gives "A",
                    // and an empty text gives an empty identifier.
                    string deviceIdentifier = buffer.ToString().Split('\n')[0];
                    // Falls back to the handle number as text for a handle that is missing from
                    // the name table.
                    string shortName = deviceNames.ContainsKey(ch) ? deviceNames[ch] : ch.ToString();
                    // Example: identifier "X" on USBBUS2 gives "X (PCAN_USBBUS2)". Because the
                    // channel name is appended, two adapters that report the same version text
                    // still get different entries.
                    string uniqueEntry = deviceIdentifier + " (" + shortName + ")";

                    if (!seenEntries.Contains(uniqueEntry))
                    {
                        devices.Add(uniqueEntry, ch);
                        seenEntries.Add(uniqueEntry);
                    }
                }
            }

            // With no available channel the dictionary is empty, not null.
            return devices;
        }

        /// <summary>
        /// Checks only the status of the stored handle and sends no frame, so it tests the adapter
        /// and bus state, not whether the device answers. Any status other than OK raises
        /// ConnectionLost and gives false.
        /// </summary>
        public bool HandshakeCan()
        {
            var status_canBus = PCANBasic.GetStatus(PcanHandle);
            if (status_canBus != TPCANStatus.PCAN_ERROR_OK)
            {
                OnConnectionLost();
                return false;
            }
            else
            {
                return true;
            }
        }

        // Methode zum Auslesen von Werten ueber das can bus system
        public double CAN_Read(int Object_Adress_1, int Object_Adress_2, int SubIndex)
        {
            // Serializes whole request/answer exchanges, since two callers polling the same queue
            // would take each other's replies. When nothing arrives, the lock is held through 300
            // empty polls of at least 30 ms each, which is at least 9 s, and other CAN_Read
            // callers wait that long.
            lock (canReadLock)
            {
                // Stays 0 unless a matching answer is decoded. The -1 failure value is set through
                // returnValue instead.
                double canReadValue = 0;
                int timeoutTest;
                TPCANStatus Status;
                TPCANMsg Message;
                double returnValue;
                // Set only by a matching 0x581 answer that is not an abort. After the loop it
                // chooses between the decoded value and -1.
                bool answered = false;

                // Write Request and Receive Answer
                Message = new TPCANMsg
                {
                    DATA = new byte[8],
                    ID = 0x601,
                    LEN = 8,
                    MSGTYPE = TPCANMessageType.PCAN_MESSAGE_STANDARD
                };
                // SDO upload (read) request. Byte 0 is 0x40, bytes 1-2 are the object index
                // little-endian (low byte Object_Adress_2, high byte Object_Adress_1), byte 3 is
                // the subindex and the rest is zero. Example: CAN_Read(0x21, 0x00, 3) sends 40 00
                // 21 03 00 00 00 00.
                Message.DATA[0] = 0x40;
                // Convert.ToByte throws OverflowException outside 0..255, so both address parts
                // and the subindex must fit in a byte.
                Message.DATA[1] = Convert.ToByte(Object_Adress_2);
                Message.DATA[2] = Convert.ToByte(Object_Adress_1);
                Message.DATA[3] = Convert.ToByte(SubIndex);
                Message.DATA[4] = 0;
                Message.DATA[5] = 0;
                Message.DATA[6] = 0;
                Message.DATA[7] = 0;
                // Counts read attempts of every kind, empty polls and received frames alike, up to
                // 300.
                timeoutTest = 0;
                TPCANMsg Message_result;
                TPCANTimestamp Ts_result;

                // A failed write returns -1 at once and raises ConnectionLost, without any
                // polling.
                Status = PCANBasic.Write(PcanHandle, ref Message);
                if (Status != TPCANStatus.PCAN_ERROR_OK)
                {
                    OnConnectionLost();
                    return -1;
                }

                // Each pass takes one frame from the queue. Frames of any ID count against the 300
                // attempts, so heavy PDO traffic uses them up faster. Only empty polls sleep.
                do
                {
                    timeoutTest++;
                    // Read does not block. QRCVEMPTY means no frame is waiting, and that case is
                    // handled by the sleep in the else branch.
                    Status = PCANBasic.Read(PcanHandle, out Message_result, out Ts_result);
                    if (Status != TPCANStatus.PCAN_ERROR_QRCVEMPTY)
                    {
                        // IDs are compared as text. A standard 0x581 formats as "581h", while an
                        // extended frame with the same number formats with eight digits and never
                        // matches.
                        string idString = GetIdString(Message_result.ID, Message_result.MSGTYPE);
                        int Object_Check_1 = Message_result.DATA[2];
                        int Object_Check_2 = Message_result.DATA[1];
                        int Object_Check_3 = Message_result.DATA[3];

                        // 0x581 is the SDO answer channel. An answer is accepted only when index
                        // and subindex echo the request, so a late reply to an earlier request is
                        // skipped and polling goes on.
                        if (idString == "581h")
                        {
                            Console.WriteLine("CAN-Nachricht 581h empfangen");
                            Object_Check_1 = Message_result.DATA[2];
                            Object_Check_2 = Message_result.DATA[1];
                            Object_Check_3 = Message_result.DATA[3];

                            if (Object_Check_1 == Object_Adress_1 && Object_Check_2 == Object_Adress_2 && Object_Check_3 == SubIndex)
                            {
                                // Command byte 0x80 is an SDO abort: bytes 4..7 hold the abort code,
                                // not a value, so the read fails.
                                if (Message_result.DATA[0] == 0x80)
                                {
                                    return -1;
                                }
                                string HexValueMsg;

                                // Objects with index high byte 0x10 take the value from byte 6
                                // alone. Example: DATA[6]=0x2A gives "2A", which is 42, a value in
                                // 0..255.
                                if (Object_Check_1 == 0x10)
                                {
                                    HexValueMsg = string.Format("{0:X2}", Message_result.DATA[6]); //BYTE - read only
                                }
                                else
                                {
                                    // Example: DATA[4]=0x34 and DATA[5]=0x12 give "1234", which is
                                    // 4660. Only 16 bits are taken, so the result is 0..65535 and
                                    // can never be -1 by itself. That is why -1 can serve as the
                                    // failure value. The signed values below are the exception: one
                                    // that reads -1 is retried by the getters and comes back as -1.
                                    HexValueMsg = string.Format("{0:X2}{1:X2}", Message_result.DATA[5], Message_result.DATA[4]); //ANALOG_S32 - read only
                                }

                                // The text is always two or four hex digits built from bytes, so
                                // the parse gives an unsigned 8-bit or 16-bit number.
                                canReadValue = int.Parse(HexValueMsg, System.Globalization.NumberStyles.HexNumber);

                                // Currents (0x23), FET and cell temperatures (0x24, 0x25) and the
                                // lifetime temperatures (0x3403, 0x3404) are signed 16-bit. Example:
                                // FFCE is -50, or -5.0 °C.
                                if (Object_Adress_1 == 0x23 || Object_Adress_1 == 0x24 || Object_Adress_1 == 0x25 ||
                                    (Object_Adress_1 == 0x34 && (Object_Adress_2 == 0x03 || Object_Adress_2 == 0x04)))
                                {
                                    // Casting through short reads the low 16 bits as two's
                                    // complement. The 8-bit path never gets here, because its
                                    // index high byte is 0x10.
                                    canReadValue = (short)(int)canReadValue;
                                }


                                // Scaling comes after the sign step. Example: 0x0E74 = 3700 for
                                // object 0x21 gives 3.7 V, and 0x00FA = 250 for 0x25 gives 25.0
                                // °C. Objects with high byte 0x34 are returned unscaled, and their
                                // getters divide.
                                if (Object_Adress_1 == 0x21)
                                {
                                    canReadValue = canReadValue / 1000; //Convert to Volts
                                }
                                else if (Object_Adress_1 == 0x25 || Object_Adress_1 == 0x24)
                                {
                                    canReadValue = canReadValue / 10; //Convert to °C
                                }
                                answered = true;
                                // Leaves the loop at once, before the timeout test. Any frames
                                // still queued stay there for the next reader.
                                break;
                            }
                            else
                            {
                                // A 0x581 reply for another object is logged and ignored, and
                                // polling continues.
                                Console.WriteLine("Objektadressen stimmen nicht überein: Erhalten: {0:X2} {1:X2}, Erwartet: {2:X2} {3:X2}",
                                                  Object_Check_1, Object_Check_2, Object_Adress_1, Object_Adress_2);
                            }
                        }
                        // This PDO is decoded whenever it passes through this loop, whatever
                        // object was requested. GetDataString writes three characters per byte, so
                        // byte n starts at position 3n. The frame must carry at least six bytes
                        // for these positions to exist.
                        if (idString == "381h")
                        {
                            Console.WriteLine("Battery capacity data received");
                            string data = GetDataString(Message_result.DATA, Message_result.MSGTYPE, Message_result.LEN);

                            // Parse Design Capacity (Bytes 0-1)
                            int designCapacityValue = int.Parse(data.Substring(3, 2) + data.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                            // Example: bytes 0-1 = 10 27 are read as "27"+"10" = 0x2710 = 10000,
                            // which gives 10.0 Ah.
                            designCapacity = Convert.ToDouble(designCapacityValue) / 1000.0;

                            // Parse Full Charge Capacity (Bytes 2-3)
                            int fullChargeCapacityValue = int.Parse(data.Substring(9, 2) + data.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                            fullChargeCapacity = Convert.ToDouble(fullChargeCapacityValue) / 1000.0;

                            // Parse Remaining Capacity (Bytes 4-5)
                            int remainingCapacityValue = int.Parse(data.Substring(15, 2) + data.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                            remainingCapacity = Convert.ToDouble(remainingCapacityValue) / 1000.0;

                            Console.WriteLine($"Design Capacity: {designCapacity} Ah");
                            Console.WriteLine($"Full Charge Capacity: {fullChargeCapacity} Ah");
                            Console.WriteLine($"Remaining Capacity: {remainingCapacity} Ah");
                        }
                        // Unlike 0x381 and 0x481, the spaces are removed first here, so byte n
                        // starts at position 2n. Bytes 0-3 hold the voltage and bytes 4-7 the
                        // current, each little-endian, reassembled by reversing the byte order in
                        // the text.
                        if (idString == "181h")
                        {
                            string data = GetDataString(Message_result.DATA, Message_result.MSGTYPE, Message_result.LEN);
                            // Bytes erlangen

                            data = data.Replace(" ", "");
                            // Example: bytes 10 68 00 00 give "00006810" = 26640, which is 26.64
                            // V. uint keeps the full unsigned range.
                            uint voltage = uint.Parse(data.Substring(6, 2) + data.Substring(4, 2) + data.Substring(2, 2) + data.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                            voltageInVolts = voltage / (double)1000;

                            // Zeige den Wert von voltageInVolts in der Konsole an
                            Console.WriteLine($"Spannung: {voltageInVolts} V");

                            // int.Parse with HexNumber reads eight digits as two's complement.
                            // Example: FFFFFC18 is -1000, which gives -1.0 A.
                            int current = int.Parse(data.Substring(14, 2) + data.Substring(12, 2) + data.Substring(10, 2) + data.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                            currentInAmps = current / (double)1000;

                            // Zeige den Wert von current in der Konsole an
                            Console.WriteLine($"Strom: {currentInAmps} A");
                        }

                        // Uses the spaced positions (3n): the status word comes from bytes 0-1 and
                        // the error number from bytes 4-5, both 16-bit little-endian.
                        if (idString == "481h")
                        {
                            string data = GetDataString(Message_result.DATA, Message_result.MSGTYPE, Message_result.LEN);
                            // Bytes erlangen
                            int error_number = int.Parse(data.Substring(15, 2) + data.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                            int status_word = int.Parse(data.Substring(3, 2) + data.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);

                            // Each flag is a single-bit test. Example: status word 0x0044 sets
                            // isCharging and isFull and clears isDischarging.
                            isCharging = (status_word & 0x4) > 0;
                            Console.WriteLine($"Akkus wird geladen: {isCharging}");

                            isDischarging = (status_word & 0x8) > 0;
                            Console.WriteLine($"Akkus wird entladen: {isDischarging}");

                            isFull = (status_word & 0x40) > 0;
                            Console.WriteLine($"Akkus ist voll: {isFull}");

                            // Only bit 0x4000 of the error number is kept in a field.
                            isModuleFault = (error_number & 0x4000) > 0;
                            Console.WriteLine($"Fehler - Modul defekt: {isModuleFault}");

                        }
                    }
                    else
                    {
                        // Sleeps only when the queue is empty, so received frames are handled back
                        // to back and only empty polls add delay.
                        Thread.Sleep(30);
                    }
                } while (timeoutTest < 300);
                // Reached when all 300 tries were used without a matching answer (a match on the
                // 300th try still counts).
                if (!answered)
                {
                    // A timeout also counts as a lost connection, so subscribers are told even
                    // when only the device stayed silent.
                    OnConnectionLost();
                    Console.WriteLine("Fehler: Nachricht mit CAN-ID 0x581 nicht rechtzeitig empfangen."); //ERROR: CAN-Id 0x581 message not found in the correct time
                    returnValue = -1;
                }
                else
                    returnValue = canReadValue;
                // On success this is the scaled value. The failure value -1 is what the getters
                // test for with exact equality.
                return returnValue; //return value
            }
        }

        /// <summary>
        /// Reads the error memory at index 0x2018, subindices 1..16 (the slots that ClearErrorMemory
        /// clears; subindex 0 holds the number of entries), one table row per subindex. A
        /// row with Errorcode "0" means that slot is empty or gave no answer in time. If a write
        /// fails, that subindex gets no row, so the table can hold fewer than 16 rows.
        /// </summary>
        public DataTable CAN_error_memory()
        {
            // Rows are filled by column name, so this column order affects only display.
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("Beschreibung", typeof(string)));
            dt.Columns.Add(new DataColumn("Errorcode", typeof(string)));
            int Subindex;
            int errorCode;
            for (Subindex = 1; Subindex <= 16; Subindex++)
            {
                // Reset for each subindex, so a slot that times out shows 0 and not the previous
                // slot's code.
                errorCode = 0;
                // -1 never equals a subindex in 1..16, so the slot waits until a real answer
                // arrives.
                int receivedSubindex = -1;
                // Request-Nachricht erstellen
                TPCANMsg Message = new TPCANMsg
                {
                    DATA = new byte[8],
                    ID = 0x601,
                    LEN = 8,
                    MSGTYPE = TPCANMessageType.PCAN_MESSAGE_STANDARD
                };
                // Same SDO upload request layout as in CAN_Read, for object 0x2018 with the loop's
                // subindex.
                Message.DATA[0] = 0x40;
                Message.DATA[1] = 0x18; // (18h) Index Low
                Message.DATA[2] = 0x20; // (20h) Index High
                Message.DATA[3] = (byte)Subindex;
                Message.DATA[4] = 0;
                Message.DATA[5] = 0;
                Message.DATA[6] = 0;
                Message.DATA[7] = 0;
                TPCANStatus Status = PCANBasic.Write(PcanHandle, ref Message);
                if (Status != TPCANStatus.PCAN_ERROR_OK)
                {
                    // A failed write is only logged. No row is added for that subindex, and
                    // ConnectionLost is not raised.
                    Console.WriteLine("Fehler beim Senden der CAN-Nachricht: " + GetFormattedError(Status));
                }
                else
                {
                    TPCANMsg Message_result;
                    TPCANTimestamp Ts_result;
                    // Up to 300 passes, each draining the queue and then sleeping 5 ms. A silent
                    // slot costs about 1.5 s, and all 16 silent slots cost about 24 s.
                    int maxRetries = 300;
                    int retries = 0;

                    do
                    {
                        retries++;

                        // Drains every queued frame before sleeping. Frames other than the
                        // matching 0x581 answer are thrown away here, and PDO values are not
                        // stored. An error status (e.g. the adapter is gone) also ends the drain.
                        do
                        {
                            Status = PCANBasic.Read(PcanHandle, out Message_result, out Ts_result);
                            if (Status != TPCANStatus.PCAN_ERROR_QRCVEMPTY)
                            {
                                // Nachricht empfangen, prüfen ob es le Antwort ist (ID 0x581)
                                string idString = GetIdString(Message_result.ID, Message_result.MSGTYPE);
                                // Only the subindex is compared, not the index bytes, so any 0x581
                                // answer carrying this subindex is taken.
                                if (idString == "581h")
                                {
                                    receivedSubindex = Message_result.DATA[3]; // Subindex aus Antwortnachricht abrufen
                                    if (receivedSubindex == Subindex)
                                    {
                                        // Nachricht korrekt empfangen
                                        string data = GetDataString(Message_result.DATA, Message_result.MSGTYPE, Message_result.LEN);
                                        // The error code is bytes 4 and 5, little-endian, taken
                                        // from the spaced data text at positions 12 and 15. An SDO
                                        // abort (0x80) carries an abort code there: the slot reads 0.
                                        errorCode = Message_result.DATA[0] == 0x80 ? 0 : int.Parse(data.Substring(15, 2) + data.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                                        // This leaves only the inner drain loop. The subindex
                                        // check below then ends the outer loop too.
                                        break;
                                    }
                                }
                            }
                        } while (Status == TPCANStatus.PCAN_ERROR_OK);

                        // Auswerten: Solange man nachfragt, ausgeben
                        if (receivedSubindex == Subindex)
                        {
                            // A match leaves the retry loop without the 5 ms sleep.
                            break;
                        }

                        // Reached after the queue is empty, or after an error status ended the
                        // drain.
                        Thread.Sleep(5);

                    } while (retries < maxRetries);

                    // A row is added after the wait, whether an answer came or not. Beschreibung
                    // stays DBNull for code 0.
                    DataRow row = dt.Rows.Add();
                    row["Errorcode"] = errorCode.ToString();
                    // Codes 1..65 get their text. Any other positive code reads "Unknown error".
                    if (errorCode > 0)
                    {
                        row["Beschreibung"] = GetErrorDescription(errorCode);
                    }

                }
            }
            return dt;
        }

        /// <summary>
        /// Maps error numbers 1..65 to English text. The same numbers are the subindices read by
        /// CAN_error_counter, which lets MergeErrorData describe rows that come only from counters.
        /// </summary>
        private string GetErrorDescription(int errorCode)
        {
            switch (errorCode)
            {
                case 1:
                    return "Cell over temperature during charging (above 45°C)"; // Zelle ueber hohe Temperatur (ueber 45°C)
                case 2:
                    return "Cell under temperature during charging (below 0°C)"; // Zelle ueber niedrig Temperatur (unter 0°C)
                case 3:
                    return "Charge FET over temperature limit during charging (above 100°C)"; // FET fuer Ladung ueber hohe Temperatur (ueber 100°C)
                case 4:
                    return "Cell over temperature during discharging (above 65°C)"; // Zelle ueber hohe Temperatur beim Entladen (ueber 65°C)
                case 5:
                    return "Cell under temperature during discharging (below -20°C)"; // Zelle ueber niedrig Temperatur beim Entladen (unter -20°C)
                case 6:
                    return "Discharge FET over temperature limit during discharging (above 100°C)"; // FET fuer Entladung ueber hohe Temperatur (ueber 100°C)
                case 7:
                    return "Over temperature clamp not in use"; // Ueberhitzungsschutz wird nicht verwendet
                case 8:
                    return "Cell over voltage during charging"; // Zelle ueber hohe Spannung beim Laden
                case 9:
                    return "Cell under voltage during discharging (below 2.5V)"; // Zelle ueber niedrig Spannung beim Entladen (unter 2.5V)
                case 10:
                    return "Cell deep under voltage (extreme low, below 2V)"; // Zelle extrem niedrig unter Spannung (unter 2V)
                case 11:
                    return "Severe cell imbalance within a module (difference exceeds 200mV)"; // Stark unterschiedliche Zellenvoltspannung innerhalb eines Moduls (Differenz ueber 200mV)
                case 12:
                    return "Pack SPN minimum error (not used)"; // Minimaler SPN-Fehler des Packs (nicht verwendet)
                case 13:
                    return "Overvoltage in pack detected (4.5V x cell count)"; // Ueberverspannung im Pack erkannt (4.5V x Anzahl der Zellen)
                case 14:
                    return "High voltage difference between PACK+ and PACK+_FUSED (>14V)"; // Hohe Spannungsdifferenz zwischen PACK+ und PACK+_FUSED (>14V)
                case 15:
                    return "Voltage difference between sum of cell voltages and module voltage is too high"; // Spannungsdifferenz zwischen Summe der Zellenspannungen und der Modulspannung zu hoch
                case 16:
                    return "Measured module voltage too low"; // Gemessene Modulspannung zu niedrig
                case 17:
                    return "Pack SPN maximum error (not used)"; // Maximaler SPN-Fehler des Packs (nicht verwendet)
                case 18:
                    return "Net SPN minimum error (not used)"; // Minimaler SPN-Fehler des Netzes (nicht verwendet)
                case 19:
                    return "Net SPN maximum alarm (not used)"; // Maximaler SPN-Alarm des Netzes (nicht verwendet)
                case 20:
                    return "Rekuperation SPN max alarm (not used)"; // Maximaler Rekuperation-SPN-Alarm (nicht verwendet)
                case 21:
                    return "Charge short-circuit current error (not used)"; // Kurzschlussstrom beim Laden (nicht verwendet)
                case 22:
                    return "Over current during charging (>65A for more than 3s)"; // Ueberstrom beim Laden (>65A für mehr als 3s)
                case 23:
                    return "Charge OCC level 2 (not used)"; // OCC-Level 2 beim Laden (nicht verwendet)
                case 24:
                    return "Charge OCC level 3 (not used)"; // OCC-Level 3 beim Laden (nicht verwendet)
                case 25:
                    return "Short-circuit current during discharging (>680A for more than 1ms)"; // Kurzschlussstrom beim Entladen (>680A für mehr als 1ms)
                case 26:
                    return "Over current during discharging (>160A for more than 30s)"; // Ueberstrom beim Entladen (>160A für mehr als 30s)
                case 27:
                    return "Discharge OCC level 2 (not used)"; // OCC-Level 2 beim Entladen (nicht verwendet)
                case 28:
                    return "Discharge OCC level 3 (not defined)"; // OCC-Level 3 beim Entladen (nicht definiert)
                case 29:
                    return "Difference in current measurement exceeds 10%"; // Unterschied in der Strommessung überschreitet 10%
                case 30:
                    return "Secondary SPN minimum error (not used)"; // Minimaler SPN-Fehler (sekundär, nicht verwendet)
                case 31:
                    return "Secondary SPN maximum error (not used)"; // Maximaler SPN-Fehler (sekundär, nicht verwendet)
                case 32:
                    return "SCP triggered by µC (control circuit protection)"; // SCP wurde durch den Mikrocontroller ausgelöst
                case 33:
                    return "Secondary current sense enabled (not used)"; // Sekundaere Strommessung aktiviert (nicht verwendet)
                case 34:
                    return "Independent hardware detected extreme cell over voltage (>4.35V for min 3s)"; // Unabhängige Hardware erkennt extreme Zellvoltspannung (>4.35V für min 3s)
                case 35:
                    return "Secondary temperature cell sense enabled (not used)"; // Sekundärer Temperatursensor für Zelle aktiviert (nicht verwendet)
                case 36:
                    return "Secondary temperature FET sense enabled (not used)"; // Sekundärer Temperatursensor für FET aktiviert (nicht verwendet)
                case 37:
                    return "Pyro fuse ejection sense enabled (not used)"; // Pyro-Sicherungsausstoßsensor aktiviert (nicht verwendet)
                case 38:
                    return "Unexpected discharging current; Discharge FET likely defective"; // Unerwarteter Entladestrom; FET für Entladung wahrscheinlich defekt
                case 39:
                    return "Unexpected charging current; Charge FET likely defective"; // Unerwarteter Ladestrom; FET für Ladung wahrscheinlich defekt
                case 40:
                    return "Voltage error detected (not used)"; // Spannungfehler erkannt (nicht verwendet)
                case 41:
                    return "Measured voltage close to ADC limit (below 1V)"; // Gemessene Spannung nahe der Grenze des ADC (unter 1V)
                case 42:
                    return "Measured voltage close to ADC limit (above 4.9V)"; // Gemessene Spannung nahe der Grenze des ADC (über 4.9V)
                case 43:
                    return "Cell temperature sensor reports high temperature (>125°C); likely sensor short"; // Zelle-Temperatursensor meldet hohe Temperatur (>125°C); wahrscheinliche Sensorverkürzung
                case 44:
                    return "Cell temperature sensor reports low temperature (<-40°C); likely sensor disconnected"; // Zelle-Temperatursensor meldet niedrige Temperatur (<-40°C); wahrscheinliche Sensorunterbrechung
                case 45:
                    return "FET temperature sensor reports high temperature (>125°C); likely sensor short"; // FET-Temperatursensor meldet hohe Temperatur (>125°C); wahrscheinliche Sensorverkürzung
                case 46:
                    return "FET temperature sensor reports low temperature (<-40°C); likely sensor disconnected"; // FET-Temperatursensor meldet niedrige Temperatur (<-40°C); wahrscheinliche Sensorunterbrechung
                case 47:
                    return "Temperature clamp minimum scale (not used)"; // Mindestskala des Temperaturschutzes (nicht verwendet)
                case 48:
                    return "Temperature clamp maximum scale (not used)"; // Maximalskala des Temperaturschutzes (nicht verwendet)
                case 49:
                    return "Charge current minimum scale (not used)"; // Mindestskala des Ladestroms (nicht verwendet)
                case 50:
                    return "Charge current maximum scale (near ADC limit)"; // Höchstskala des Ladestroms (nahe der Grenze des ADC)
                case 51:
                    return "Discharge current minimum scale (not used)"; // Mindestskala des Entladestroms (nicht verwendet)
                case 52:
                    return "Discharge current maximum scale (near ADC limit)"; // Höchstskala des Entladestroms (nahe der Grenze des ADC)
                case 53:
                    return "Discharge FET shorted; discharge cannot be stopped, recharge not possible"; // FET für Entladung kurzgeschlossen; Entladung kann nicht gestoppt werden, Wiederladen nicht möglich
                case 54:
                    return "Charge FET shorted; charging and discharging not possible"; // FET für Ladung kurzgeschlossen; Laden und Entladen nicht möglich
                case 55:
                    return "Not used"; // wird nicht verwendet
                case 56:
                    return "Temperature error lock during discharge"; // Temperaturfehler beim Entladen
                case 57:
                    return "Temperature error lock during charge"; // Temperaturfehler beim Laden
                case 58:
                    return "High recuperation current during discharge (recuperation limit exceeded)"; // Hohe Entladestromrechnung (Recuperationsgrenze überschritten)
                case 59:
                    return "High cell voltage during discharge due to recuperation current"; // Hohe Zellvoltspannung während des Entladevorgangs aufgrund der Recuperationsstromrechnung
                case 60:
                    return "ERROR_NR_24V_SPN_MIN_ERROR"; // 24V SPN-Minimaler Fehler
                case 61:
                    return "ERROR_NR_24V_SPN_MAX_ERROR"; // 24V SPN-Maximaler Fehler
                case 62:
                    return "ERROR_NR_CAN_NETWORK_NOT_CONF_NODE_ID"; // CAN-Netzwerkknoten-Fehler - Netzwerknoten-ID nicht konfiguriert
                case 63:
                    return "ERROR_NR_CAN_NETWORK_DOUBLE_NODE_ID"; // CAN-Netzwerkknoten-Fehler - doppelte Netzwerknoten-ID
                case 64:
                    return "ERROR_NR_PARAMETER_CONFIGURATION_ERROR"; // Fehler bei der Parameterkonfiguration
                case 65:
                    return "ERROR_NR_DISCHARGE_I_BYPASS_ALARM"; // Alarm für Bypass-Strom beim Entladen          
                // Reached for 0, negative numbers and numbers above 65.
                default:
                    return "Unknown error"; // Unbekannter Fehler
            }
        }

        /// <summary>
        /// Reads one 16-bit counter per error number from object 0x201A, subindex 1..65. Only
        /// counters above 0 are returned, with Errorcode set to the subindex as text. Slots that
        /// fail to send, time out or answer with an abort are left out.
        /// </summary>
        public List<ErrorCounter> CAN_error_counter()
        {
            List<ErrorCounter> errorCounters = new List<ErrorCounter>();

            for (int subIndex = 1; subIndex <= 65; subIndex++)
            {
                // Stays 0 when no matching answer arrives, so such a slot adds no entry.
                int errorCounterValue = 0;
                int receivedSubindex = 0;

                // Each try reads one frame, and only empty polls sleep 15 ms. A silent slot costs
                // about 4.5 s, and 65 silent slots about 290 s.
                int maxRetries = 300;
                bool receivedCorrectMessage = false;

                TPCANMsg Message = new TPCANMsg
                {
                    DATA = new byte[8],
                    ID = 0x601,
                    LEN = 8,
                    MSGTYPE = TPCANMessageType.PCAN_MESSAGE_STANDARD
                };
                Message.DATA[0] = 0x40;
                Message.DATA[1] = 0x1A;
                Message.DATA[2] = 0x20;
                Message.DATA[3] = Convert.ToByte(subIndex);
                Message.DATA[4] = 0x00;
                Message.DATA[5] = 0x00;
                Message.DATA[6] = 0x00;
                Message.DATA[7] = 0x00;

                TPCANStatus Status = PCANBasic.Write(PcanHandle, ref Message);
                if (Status != TPCANStatus.PCAN_ERROR_OK)
                {
                    Console.WriteLine("Error sending CAN message: " + GetFormattedError(Status));
                }
                else
                {
                    // Stops at the first matching answer, or after 300 frames and empty polls
                    // combined.
                    for (int retries = 0; retries < maxRetries && !receivedCorrectMessage; retries++)
                    {
                        TPCANMsg Message_result;
                        TPCANTimestamp Ts_result;

                        Status = PCANBasic.Read(PcanHandle, out Message_result, out Ts_result);
                        if (Status != TPCANStatus.PCAN_ERROR_QRCVEMPTY)
                        {
                            string idString = GetIdString(Message_result.ID, Message_result.MSGTYPE);
                            receivedSubindex = Message_result.DATA[3];

                            // Unlike CAN_error_memory, this also checks the echoed index bytes. A
                            // late error-memory reply with the same subindex is therefore not
                            // taken for a counter.
                            if (idString == "581h" && receivedSubindex == subIndex && Message_result.DATA[1] == 0x1A && Message_result.DATA[2] == 0x20)
                            {
                                // 16-bit little-endian counter from bytes 4 and 5. Example: 05 01
                                // gives 0x0105, which is 261. An SDO abort (0x80) counts as 0.
                                errorCounterValue = Message_result.DATA[0] == 0x80 ? 0 : (Message_result.DATA[5] << 8) | Message_result.DATA[4];
                                receivedCorrectMessage = true;
                                if (errorCounterValue > 0)
                                {
                                    Console.WriteLine($"errorCode = {subIndex}, value =  {errorCounterValue}, receivedSUB = {receivedSubindex}");
                                }
                            }
                            else if (idString == "581h" && receivedSubindex != subIndex)
                            {
                                // Mismatching 0x581 replies are logged and skipped. Frames with
                                // other IDs are dropped without a message, so the PDO fields are
                                // not updated here.
                                Console.WriteLine($"Mismatch: expected {subIndex}, received {receivedSubindex}. Retrying...");
                            }
                        }
                        else
                        {
                            Thread.Sleep(15);
                        }
                    }

                    // A zero counter and a missing answer look the same to the caller, since
                    // neither adds an entry.
                    if (receivedCorrectMessage && errorCounterValue > 0)
                    {
                        errorCounters.Add(new ErrorCounter
                        {
                            Errorcode = subIndex.ToString(),
                            CounterValue = errorCounterValue
                        });
                    }
                }
            }

            return errorCounters;
        }

        /// <summary>
        /// Writes 0 to each of the 16 slots of object 0x2018 with one-byte SDO downloads. It only
        /// sends: the confirmations or abort replies are not read and stay in the receive queue
        /// until a later read drains them.
        /// </summary>
        public void ClearErrorMemory()
        {
            for (int subIndex = 1; subIndex <= 16; subIndex++)
            {
                TPCANMsg Message = new TPCANMsg
                {
                    DATA = new byte[8],
                    ID = 0x601,
                    LEN = 8,
                    MSGTYPE = TPCANMessageType.PCAN_MESSAGE_STANDARD
                };
                Message.DATA[0] = 0x2F; // SDO download (1 byte)
                Message.DATA[1] = 0x18; // Index Low (18h)
                Message.DATA[2] = 0x20; // Index High (20h)
                Message.DATA[3] = (byte)subIndex; // SubIndex
                Message.DATA[4] = 0x00; // Data: 0
                Message.DATA[5] = 0x00;
                Message.DATA[6] = 0x00;
                Message.DATA[7] = 0x00;

                TPCANStatus Status = PCANBasic.Write(PcanHandle, ref Message);
                if (Status != TPCANStatus.PCAN_ERROR_OK)
                {
                    // A failure is logged, and the loop goes on with the next subindex.
                    Console.WriteLine("Error clearing error memory at subIndex: " + subIndex);
                }
            }
        }

        /// <summary>
        /// Builds one table from the error memory and the error counters. Memory rows get their
        /// counter and IsActive true when a counter exists. Counters without a memory row are
        /// appended with IsActive false. Up to 16 memory requests run first, then 65 counter
        /// requests, so the time of both reads adds up.
        /// </summary>
        public DataTable MergeErrorData()
        {
            DataTable allErrorsTable = CAN_error_memory();


            // CopyToDataTable throws on an empty sequence, which is why the empty case builds a
            // fresh table. The grouping keeps the first row per code. All empty or timed-out slots
            // read "0" and collapse into one row; example: codes 0, 9, 0, 9 give rows 0 and 9.
            if (allErrorsTable.Rows.Count > 0)
            {
                allErrorsTable = allErrorsTable.AsEnumerable()
                    .GroupBy(row => row["Errorcode"].ToString())
                    .Select(group => group.First())
                    .CopyToDataTable();
            }
            else
            {
                // Handle the scenario where the table has no rows
                allErrorsTable = new DataTable();
                // Same two columns as CAN_error_memory, so the code below can address them by
                // name.
                allErrorsTable.Columns.Add("Errorcode", typeof(string));
                allErrorsTable.Columns.Add("Beschreibung", typeof(string));
            }

            List<ErrorCounter> errorCounters = CAN_error_counter();

            // Added after the rows exist, so each row holds DBNull in these columns until the loop
            // below fills it.
            allErrorsTable.Columns.Add(new DataColumn("CounterValue", typeof(int)));
            allErrorsTable.Columns.Add(new DataColumn("IsActive", typeof(bool)));

            foreach (DataRow row in allErrorsTable.Rows)
            {
                string errorCode = row["Errorcode"]?.ToString();
                // Matching is by code text. Example: memory "9" matches counter Errorcode "9". Row
                // "0" never matches, because counters start at subindex 1.
                var matchingCounter = errorCounters.FirstOrDefault(counter => counter.Errorcode == errorCode);

                if (matchingCounter != null)
                {
                    row["CounterValue"] = matchingCounter.CounterValue;
                    row["IsActive"] = true;
                }
                else
                {
                    // A memory code with no counter above 0 gets 0 and is marked inactive.
                    row["CounterValue"] = 0;
                    row["IsActive"] = false;
                }
            }

            // Appends counters whose code has no memory row. The search also sees rows added in
            // this loop.
            foreach (var counter in errorCounters)
            {
                if (!allErrorsTable.AsEnumerable().Any(row => row["Errorcode"].ToString() == counter.Errorcode))
                {
                    DataRow newRow = allErrorsTable.NewRow();
                    newRow["Errorcode"] = counter.Errorcode;
                    newRow["CounterValue"] = counter.CounterValue;
                    newRow["IsActive"] = false;
                    // int.Parse cannot fail here, because each Errorcode came from
                    // subIndex.ToString().
                    newRow["Beschreibung"] = GetErrorDescription(int.Parse(counter.Errorcode));
                    allErrorsTable.Rows.Add(newRow);
                }
            }

            return allErrorsTable;
        }

        /// <summary>
        /// Asks the driver for the text of a status, passing 0x09 as the language argument. If that
        /// lookup fails, the status is returned in hex inside a fallback sentence.
        /// </summary>
        private string GetFormattedError(TPCANStatus error)
        {
            var strTemp = new System.Text.StringBuilder(256);
            if (PCANBasic.GetErrorText(error, 0x09, strTemp) != TPCANStatus.PCAN_ERROR_OK)
                return string.Format("An error occurred. Error-code's text ({0:X}) couldn't be retrieved", error);
            else
                return strTemp.ToString();
        }
        /// <summary>
        /// Turns type flags into a short label. Status and error frames come first; otherwise the
        /// label is STD or EXT plus /RTR, or a bracketed list of FD, BRS and ESI. Example:
        /// EXTENDED|FD|BRS gives "EXT [  FD BRS ]".
        /// </summary>
        private string GetMsgTypeString(TPCANMessageType msgType)
        {
            if ((msgType & TPCANMessageType.PCAN_MESSAGE_STATUS) == TPCANMessageType.PCAN_MESSAGE_STATUS)
                return "STATUS";

            if ((msgType & TPCANMessageType.PCAN_MESSAGE_ERRFRAME) == TPCANMessageType.PCAN_MESSAGE_ERRFRAME)
                return "ERROR";

            string strTemp;

            if ((msgType & TPCANMessageType.PCAN_MESSAGE_EXTENDED) == TPCANMessageType.PCAN_MESSAGE_EXTENDED)
                strTemp = "EXT";
            else
                strTemp = "STD";

            if ((msgType & TPCANMessageType.PCAN_MESSAGE_RTR) == TPCANMessageType.PCAN_MESSAGE_RTR)
                strTemp += "/RTR";
            else
                if ((byte)msgType > (byte)TPCANMessageType.PCAN_MESSAGE_EXTENDED)
            {
                strTemp += " [ ";
                if ((msgType & TPCANMessageType.PCAN_MESSAGE_FD) == TPCANMessageType.PCAN_MESSAGE_FD)
                    strTemp += " FD";
                if ((msgType & TPCANMessageType.PCAN_MESSAGE_BRS) == TPCANMessageType.PCAN_MESSAGE_BRS)
                    strTemp += " BRS";
                if ((msgType & TPCANMessageType.PCAN_MESSAGE_ESI) == TPCANMessageType.PCAN_MESSAGE_ESI)
                    strTemp += " ESI";
                strTemp += " ]";
            }

            return strTemp;
        }
        /// <summary>
        /// Produces the format the read loops compare against. Example: standard 0x581 gives
        /// "581h", and the same number as extended gives "00000581h".
        /// </summary>
        private string GetIdString(uint id, TPCANMessageType msgType)
        {
            if ((msgType & TPCANMessageType.PCAN_MESSAGE_EXTENDED) == TPCANMessageType.PCAN_MESSAGE_EXTENDED)
                return string.Format("{0:X8}h", id);
            else
                return string.Format("{0:X3}h", id);
        }
        /// <summary>
        /// Writes each of the first dataLength bytes as two hex digits plus a space, so byte n
        /// starts at 3n and the text ends in a space. Example: bytes 01 AB give "01 AB ". RTR
        /// frames give "Remote Request" instead.
        /// </summary>
        private string GetDataString(byte[] data, TPCANMessageType msgType, int dataLength)
        {
            if ((msgType & TPCANMessageType.PCAN_MESSAGE_RTR) == TPCANMessageType.PCAN_MESSAGE_RTR)
                return "Remote Request";
            else
            {
                string strTemp = "";
                for (int i = 0; i < dataLength; i++)
                    strTemp += string.Format("{0:X2} ", data[i]);

                return strTemp;
            }
        }

        //Sensoren
        public double GetLifetimeBatteryCurrent()
        {
            // Object 0x3400 subindex 0 comes back raw, because CAN_Read does not scale high byte
            // 0x34. The empty-bodied loop retries in its increment part while the value is -1, at
            // most 5 more times, so 6 requests at most.
            double current = CAN_Read(0x34, 0x00, 0);

            for (int counter = 0; (current == -1) && counter < 5; counter++, current = CAN_Read(0x34, 0x00, 0))
            {
            }

            return current;
        }

        /// <summary>
        /// Reads 14 values of object 0x3401, subindex 1..14, into slots 0..13. Each is retried up
        /// to 5 times on -1 and then divided by 1000. Example: 3650 gives 3.65, and a read that
        /// still failed ends as -0.001.
        /// </summary>
        public double[] GetLifetimeCompensatedCellVoltageMin()
        {
            double[] compensatedCellVoltageMin = new double[14];

            for (int i = 1; i < 15; i++)
            {
                double voltage = CAN_Read(0x34, 0x01, i);
                // Wieder wiederholen
                if (voltage == -1)
                {
                    for (int counter = 0; (voltage == -1) && counter < 5; counter++)
                    {
                        voltage = CAN_Read(0x34, 0x01, i);
                    }
                }
                compensatedCellVoltageMin[i - 1] = voltage / 1000;
            }

            return compensatedCellVoltageMin;
        }

        /// <summary>
        /// Same pattern as the minimum, for object 0x3402.
        /// </summary>
        public double[] GetLifetimeCompensatedCellVoltageMax()
        {
            double[] compensatedCellVoltageMax = new double[14];

            for (int i = 1; i < 15; i++)
            {
                double voltage = CAN_Read(0x34, 0x02, i);

                // Without braces, the if's body is the whole for statement below.
                if (voltage == -1)
                    for (int counter = 0; (voltage == -1) && counter < 5; counter++)
                    {
                        voltage = CAN_Read(0x34, 0x02, i);
                    }

                compensatedCellVoltageMax[i - 1] = voltage / 1000;

            }

            return compensatedCellVoltageMax;
        }

        /// <summary>
        /// Eight values of object 0x3403, subindex 1..8. CAN_Read sign-extends this object, so
        /// readings below zero stay negative through the division here.
        /// </summary>
        public double[] GetLifetimeBatteryTemperatureMin()
        {
            double[] batteryTemperatureMin = new double[8];

            for (int i = 1; i < 9; i++)
            {

                batteryTemperatureMin[i - 1] = CAN_Read(0x34, 0x03, i);
                if (batteryTemperatureMin[i - 1] == -1)
                {
                    for (int counter = 0; (batteryTemperatureMin[i - 1] == -1) && counter < 5; counter++)
                    {
                        batteryTemperatureMin[i - 1] = CAN_Read(0x34, 0x03, i);
                    }
                }
                // Tenths of a degree to °C, done here (after the retries, which test for -1)
                // because index high byte 0x34 is not scaled in CAN_Read. Example: 253 becomes 25.3.
                batteryTemperatureMin[i - 1] /= 10;

            }

            return batteryTemperatureMin;
        }

        /// <summary>
        /// Same as the minimum, for object 0x3404. A slot that still fails ends as -0.1.
        /// </summary>
        public double[] GetLifetimeBatteryTemperatureMax()
        {
            double[] batteryTemperatureMax = new double[8];

            for (int i = 1; i < 9; i++)
            {

                batteryTemperatureMax[i - 1] = CAN_Read(0x34, 0x04, i);
                if (batteryTemperatureMax[i - 1] == -1)
                {
                    for (int counter = 0; (batteryTemperatureMax[i - 1] == -1) && counter < 5; counter++)
                    {
                        batteryTemperatureMax[i - 1] = CAN_Read(0x34, 0x04, i);
                    }
                }
                batteryTemperatureMax[i - 1] /= 10;

            }

            return batteryTemperatureMax;
        }

        /// <summary>
        /// Fourteen values of object 0x3405, retried and divided by 1000 like the compensated
        /// readings.
        /// </summary>
        public double[] GetLifetimeCellVoltageMin()
        {
            double[] cellVoltageMin = new double[14];

            for (int i = 1; i < 15; i++)
            {
                double voltage = CAN_Read(0x34, 0x05, i);
                if (voltage == -1)
                {
                    for (int counter = 0; (voltage == -1) && counter < 5; counter++)
                    {
                        voltage = CAN_Read(0x34, 0x05, i);
                    }
                }

                cellVoltageMin[i - 1] = voltage / 1000;

            }

            return cellVoltageMin;
        }

        /// <summary>
        /// Same pattern for object 0x3406.
        /// </summary>
        public double[] GetLifetimeCellVoltageMax()
        {
            double[] cellVoltageMax = new double[14];

            for (int i = 1; i < 15; i++)
            {
                double voltage = CAN_Read(0x34, 0x06, i);
                if (voltage == -1)
                {
                    for (int counter = 0; (voltage == -1) && counter < 5; counter++)
                    {
                        voltage = CAN_Read(0x34, 0x06, i);
                    }
                }
                cellVoltageMax[i - 1] = voltage / 1000;

            }

            return cellVoltageMax;
        }

        public int GetFullyChargedCounter()
        {
            // Object 0x2900 subindex 0x0A, retried up to 5 times. The double is truncated to int,
            // so a failure returns -1.
            double counter = CAN_Read(0x29, 0x00, 0x0A);
            for (int i = 0; counter == -1 && i < 5; counter = CAN_Read(0x29, 0x00, 0x0A), i++)
            {

            }
            return (int)counter;
        }

        //ID
        public string GetSoftwareRevision()
        {
            // Index high byte 0x10 takes CAN_Read's one-byte path, so the text is a number 0..255,
            // or "-1" after all retries.
            double swRevision = CAN_Read(0x10, 0x18, 0x03);
            for (int counter = 0; swRevision == -1 && counter < 5; swRevision = CAN_Read(0x10, 0x18, 0x03), counter++)
            {
            }

            return swRevision.ToString();
        }
        public string GetSerialNumber()
        {
            // Two 16-bit reads of object 0x2004, subindex 1 and 2, each retried, joined as decimal
            // text without a separator. Example: 12 and 345 give "12345". A failed part adds "-1".
            double serialNumber1 = CAN_Read(0x20, 0x04, 0x01);
            for (int counter = 0; serialNumber1 == -1 && counter < 5; serialNumber1 = CAN_Read(0x20, 0x04, 0x01), counter++)
            {

            }

            double serialNumber2 = CAN_Read(0x20, 0x04, 0x02);
            for (int counter = 0; serialNumber2 == -1 && counter < 5; serialNumber2 = CAN_Read(0x20, 0x04, 0x02), counter++)
            {

            }
            return serialNumber1.ToString() + serialNumber2.ToString();
        }
        public string GetFSMSerialNumber()
        {
            // Subindex 3 of the same object, returned as decimal text.
            double FSMSerialNumber = CAN_Read(0x20, 0x04, 0x03);
            for (int counter = 0; FSMSerialNumber == -1 && counter < 5; FSMSerialNumber = CAN_Read(0x20, 0x04, 0x03), counter++)
            {

            }

            return FSMSerialNumber.ToString();
        }

        //Zustand
        public double[] GetCellVoltages(int cellCounter)
        {
            // The length comes from the caller. 0 gives an empty array and sends nothing, and a
            // negative count throws. Cell i+1 goes into slot i.
            double[] cellVoltages = new double[cellCounter];

            for (int i = 0; i < cellCounter; i++)
            {
                // Object 0x2100 is already in volts from CAN_Read, so no division is done here. A
                // value that still fails stays -1.
                double cellVoltage = CAN_Read(0x21, 0x00, i + 1);
                if (cellVoltage == -1)
                {
                    for (int counter = 0; (cellVoltage == -1) && counter < 5; counter++)
                    {
                        cellVoltage = CAN_Read(0x21, 0x00, i + 1);
                    }
                }
                cellVoltages[i] = cellVoltage;

            }

            return cellVoltages;
        }

        public double[] GetCellTemperatures()
        {
            // Six values of object 0x2500, already signed and in °C from CAN_Read. The retry
            // loop's own condition tests for -1, so no if is needed.
            double[] cellTemperatures = new double[6];

            for (int i = 0; i < 6; i++)
            {
                double temperature = CAN_Read(0x25, 0x00, i + 1);
                for (int counter = 0; (temperature == -1) && counter < 5; counter++)
                {
                    temperature = CAN_Read(0x25, 0x00, i + 1);
                }

                cellTemperatures[i] = temperature;

            }

            return cellTemperatures;
        }
        public double[] GetFetTemperatures()
        {
            // Two values of object 0x2400, handled like the cell temperatures.
            double[] fetTemperatures = new double[2];

            for (int i = 0; i < 2; i++)
            {
                double temperature = CAN_Read(0x24, 0x00, i + 1);
                for (int counter = 0; (temperature == -1) && counter < 5; counter++)
                {
                    temperature = CAN_Read(0x24, 0x00, i + 1);
                }

                fetTemperatures[i] = temperature;

            }

            return fetTemperatures;
        }
        public double GetFastCurrent()
        {
            // Object 0x2300 subindex 1 comes back signed but unscaled, so the raw signed number is
            // returned.
            double fastCurrent = CAN_Read(0x23, 0x00, 0x01);
            for (int counter = 0; fastCurrent == -1 && counter < 5; fastCurrent = CAN_Read(0x23, 0x00, 0x01), counter++) { }

            return fastCurrent;
        }
        public double GetIntegratedCurrent()
        {
            // Subindex 3 of the same object, signed and unscaled.
            double intCurrent = CAN_Read(0x23, 0x00, 0x03);
            for (int counter = 0; intCurrent == -1 && counter < 5; intCurrent = CAN_Read(0x23, 0x00, 0x03), counter++) { }

            return intCurrent;
        }

        public double GetIntegratedCurrentTest()
        {
            // Same object as GetIntegratedCurrent, but the loop allows only one retry, so 2
            // requests at most.
            double intCurrent = CAN_Read(0x23, 0x00, 0x03);
            for (int counter = 0; intCurrent == -1 && counter < 1; intCurrent = CAN_Read(0x23, 0x00, 0x03), counter++) { }

            return intCurrent;
        }
        /// <summary>
        /// Returns the flag from the last 0x481 frame seen inside CAN_Read. It is false before any
        /// frame, and changes only while some CAN_Read call is polling.
        /// </summary>
        public bool GetIsCharging()
        {
            return isCharging;
        }
        public bool GetIsModuleFault()
        {
            return isModuleFault;
        }

        public bool GetIsDischarging()
        {
            return isDischarging;
        }
        public bool GetIsFull()
        {
            return isFull;
        }
        /// <summary>
        /// Rounded to two decimals, for example 26.6437 gives 26.64. The value comes from the last
        /// 0x181 frame handled in CAN_Read, and is 0 before any.
        /// </summary>
        public double GetVoltage()
        {
            return Math.Round(voltageInVolts, 2);
        }
        public double GetCurrent()
        {
            return Math.Round(currentInAmps, 2);
        }
        /// <summary>
        /// The capacities come from the last 0x381 frame, in Ah and rounded to two decimals.
        /// </summary>
        public double GetDesignCapacity()
        {
            return Math.Round(designCapacity, 2);
        }
        public double GetFullChargeCapacity()
        {
            return Math.Round(fullChargeCapacity, 2);
        }
        public double GetRemainingCapacity()
        {
            return Math.Round(remainingCapacity, 2);
        }
        public double GetDischargeCycles()
        {
            // Counters of object 0x2900, subindex 1 to 9 across these getters (0x0A is in
            // GetFullyChargedCounter). Each is returned raw after up to 5 retries, and -1 means
            // all six requests failed.
            double dischargeCycles = CAN_Read(0x29, 0x00, 0x01);
            for (int counter = 0; dischargeCycles == -1 && counter < 5; dischargeCycles = CAN_Read(0x29, 0x00, 0x01), counter++) { }

            return dischargeCycles;
        }
        public double GetDischargeLearningCycles()
        {
            double dischargeCyclesLearning = CAN_Read(0x29, 0x00, 0x02);
            for (int counter = 0; dischargeCyclesLearning == -1 && counter < 5; dischargeCyclesLearning = CAN_Read(0x29, 0x00, 0x02), counter++) { }

            return dischargeCyclesLearning;
        }
        public double GetDischargeAfterLearning()
        {
            double dischargeCyclesAfterLearning = CAN_Read(0x29, 0x00, 0x03);
            for (int counter = 0; dischargeCyclesAfterLearning == -1 && counter < 5; dischargeCyclesAfterLearning = CAN_Read(0x29, 0x00, 0x03), counter++) { }

            return dischargeCyclesAfterLearning;
        }
        public double GetCompletedChargeCycles()
        {
            double completedChargeCycles = CAN_Read(0x29, 0x00, 0x04);
            for (int counter = 0; completedChargeCycles == -1 && counter < 5; completedChargeCycles = CAN_Read(0x29, 0x00, 0x04), counter++) { }

            return completedChargeCycles;
        }
        public double GetStartedChargeCycles()
        {
            double startedChargeCycles = CAN_Read(0x29, 0x00, 0x05);
            for (int counter = 0; startedChargeCycles == -1 && counter < 5; startedChargeCycles = CAN_Read(0x29, 0x00, 0x05), counter++) { }

            return startedChargeCycles;
        }
        public double GetUseDischarges()
        {
            double useDischarges = CAN_Read(0x29, 0x00, 0x06);
            for (int counter = 0; useDischarges == -1 && counter < 5; useDischarges = CAN_Read(0x29, 0x00, 0x06), counter++) { }

            return useDischarges;
        }
        public double GetChargeWithLowTemp()
        {
            double chargeWithLowTemp = CAN_Read(0x29, 0x00, 0x07);
            for (int counter = 0; chargeWithLowTemp == -1 && counter < 5; chargeWithLowTemp = CAN_Read(0x29, 0x00, 0x07), counter++) { }

            return chargeWithLowTemp;
        }
        public double GetChargeWithNormalTemp()
        {
            double chargeWithNormalTemp = CAN_Read(0x29, 0x00, 0x08);
            for (int counter = 0; chargeWithNormalTemp == -1 && counter < 5; chargeWithNormalTemp = CAN_Read(0x29, 0x00, 0x08), counter++) { }

            return chargeWithNormalTemp;
        }
        public double GetChargeWithHighTemp()
        {
            double chargeWithHighTemp = CAN_Read(0x29, 0x00, 0x09);
            for (int counter = 0; chargeWithHighTemp == -1 && counter < 5; chargeWithHighTemp = CAN_Read(0x29, 0x00, 0x09), counter++) { }

            return chargeWithHighTemp;
        }
        /// <summary>
        /// Shared by all CAN_Read calls on this instance. The error memory, counter and clear
        /// methods write and read the channel without taking it.
        /// </summary>
        private readonly object canReadLock = new object(); //Lock objekt
    }
}
