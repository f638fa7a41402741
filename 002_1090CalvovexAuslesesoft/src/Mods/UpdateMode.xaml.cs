/*
 * A user control that runs a fixed Bluetooth sequence on a pack: check the link, read the BMS
 * serial number, write and read back the pack serial number, put both into a one-row table, then
 * switch Bluetooth off and disconnect. The Start button launches InitializeWorkflow, which runs
 * each step on a worker thread and writes a timestamped line per step to the debug text box. The
 * steps share state through fields: CollectBMSSN and WriteAndCollectSN store the serial numbers
 * that GetBluetoothData reads, and connected gates SetBTOff.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using _1090_Calvovex_Auslesesoft.Communication;

namespace _1090_Calvovex_Auslesesoft.Mods
{
    /// <summary>
    /// Interaction logic for UpdateMode.xaml
    /// </summary>
    public partial class UpdateMode : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set only by the BluetoothCom constructor. With the parameterless one it stays null, and
        /// the run stops at the connection check.
        /// </summary>
        private BluetoothCom btCom;

        private bool isDebugging = false;
        private bool connected = false;
        /// <summary>
        /// Passed as the password byte to WritePackSN and SetBT_OFF.
        /// </summary>
        private byte passwordBMS;
        private byte passwordPack2;

        private string serialNumberBMS;
        private string serialNumberPack;

        /// <summary>
        /// The two serial bytes, 0 and 1, that the Start run passes to WriteAndCollectSN.
        /// </summary>
        private byte firstSNByte = 0;
        private byte secondSNByte = 1;

        public UpdateMode()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used by MainWindow with the connected Bluetooth link.
        /// </summary>
        public UpdateMode(BluetoothCom btCom) : this()
        {
            this.btCom = btCom;
        }

        /// <summary>
        /// InitializeWorkflow reports its own errors in the text box, so the handler adds no
        /// handling.
        /// </summary>
        private void StartDebugButton_Click(object sender, RoutedEventArgs e)
        {
            InitializeWorkflow();
        }

        private void StopDebugButton_Click(object sender, RoutedEventArgs e)
        {
              
        }

        /// <summary>
        /// Start is disabled for the whole run and re-enabled in finally, even after an error.
        /// The steps run off the UI thread in this order; the run stops at the first step that fails.
        /// </summary>
        private async Task InitializeWorkflow()
        {
            StartDebugButton.IsEnabled = false;
            try
            {
                // A null btCom short-circuits to false without touching the link.
                connected = btCom != null && await Task.Run(() => btCom.CheckConnection());
                AppendDebugMessage(connected ? "Verbindung hergestellt." : "Keine Verbindung zum Pack.");
                if (!connected) return;
                bool ok = await Task.Run(() => CollectBMSSN());
                AppendDebugMessage(ok ? $"BMS SN ausgelesen: {serialNumberBMS}" : "BMS SN nicht ausgelesen.");
                if (!ok) return;
                ok = await Task.Run(() => WriteAndCollectSN(firstSNByte, secondSNByte));
                AppendDebugMessage(ok ? $"SN übermittelt, Pack SN gelesen: {serialNumberPack}" : "SN nicht übermittelt.");
                if (!ok) return;
                DataTable data = await Task.Run(() => GetBluetoothData());
                // GetBluetoothData always builds one row, so Rows[0] exists whenever data is not
                // null. A serial that was never set leaves its cell DBNull, which prints as empty
                // text.
                AppendDebugMessage(data != null ? $"Daten: BMS SN {data.Rows[0]["BMSSerialNumber"]}, Pack SN {data.Rows[0]["PackSerialNumber"]}" : "Daten nicht erstellt.");
                // Runs even when data is null, and this last step also disconnects.
                ok = await Task.Run(() => SetBTOff());
                AppendDebugMessage(ok ? "Bluetooth ausgeschaltet!" : "Bluetooth nicht ausgeschaltet.");
            }
            catch (Exception ex)
            {
                // An exception from any step lands here as a single message line.
                AppendDebugMessage($"Fehler: {ex.Message}");
            }
            finally
            {
                StartDebugButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Waits 2 seconds before reading. It returns false on a failed read (null or the "Error: ..."
        /// text of GetBMSSerialNumber) or any exception, and never throws.
        /// </summary>
        public bool CollectBMSSN()
        {
            try
            {
                // The two-second pause runs on the worker thread, so the UI stays responsive.
                Thread.Sleep(2000);
                serialNumberBMS = btCom.GetBMSSerialNumber();
                Dispatcher.InvokeAsync(() =>
                {

                });
                // A reply starting with "Error" counts as a failure, just like null.
                if (serialNumberBMS != null && !serialNumberBMS.StartsWith("Error"))
                {
                    Dispatcher.InvokeAsync(() =>
                    {

                    });
                    return true;
                }
                else
                {
                    Dispatcher.InvokeAsync(() =>
                    {

                    });
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Leaves the link open, so SetBTOff can run next.
        /// </summary>
        public bool WriteAndCollectSN(byte firstSNByte, byte secondSNByte)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                });
                // The pack serial is read back only after a successful write. After a failed
                // write, serialNumberPack keeps its earlier value.
                if (btCom.WritePackSN(passwordBMS, firstSNByte, secondSNByte))
                {
                    serialNumberPack = btCom.GetSerialNumber();
                    return true;
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                    });
                    return false;
                }
            }
            catch (Exception ex)
            {
                Dispatcher.InvokeAsync(() =>
                {
                });
                return false;
            }

        }

        public bool SetBTOff()
        {
            try
            {
                // When not connected, false is returned without sending anything, but finally
                // still disconnects.
                if (connected)
                {
                    Thread.Sleep(2000);
                    Dispatcher.InvokeAsync(() =>
                    {
                    });
                    return btCom.SetBT_OFF(passwordBMS);
                }
                else
                {
                    Dispatcher.InvokeAsync(() =>
                    {
                    });
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
            finally
            {
                // Runs on every path, so connected is cleared and the link dropped even after an
                // exception.
                connected = false;
                btCom.Disconnect();
            }
        }

        public DataTable GetBluetoothData()
        {
            Dispatcher.InvokeAsync(() =>
            {
            });
            // One row is added first, so each loop below sets only that row and the table always
            // has one row to return.
            DataTable bluetoothData = new DataTable("BluetoothData");
            bluetoothData.Columns.Add("BMSSerialNumber", typeof(string));
            bluetoothData.Columns.Add("PackSerialNumber", typeof(string));
            bluetoothData.Rows.Add(bluetoothData.NewRow());

            try
            {
                // A null or empty serial number leaves its cell DBNull.
                if (!string.IsNullOrEmpty(serialNumberBMS))
                    foreach (DataRow row in bluetoothData.Rows)
                    {
                        row["BMSSerialNumber"] = serialNumberBMS;
                    }
                if (!string.IsNullOrEmpty(serialNumberPack))
                    foreach (DataRow row in bluetoothData.Rows)
                    {
                        row["PackSerialNumber"] = serialNumberPack;
                    }
                Dispatcher.InvokeAsync(() =>
                {
                });
                return bluetoothData;
            }
            catch (Exception ex)
            {
                Dispatcher.InvokeAsync(() =>
                {
                });
                Console.WriteLine("Fehler beim Erstellen der Bluetooth-Daten: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Dispatcher.Invoke moves the append onto the UI thread, so worker steps can call this.
        /// The caller blocks until the line is appended.
        /// </summary>
        private void AppendDebugMessage(string message)
        {
            Dispatcher.Invoke(() =>
            {
                DebugOutputTextBox.AppendText($"{DateTime.Now}: {message}{Environment.NewLine}");
                DebugOutputTextBox.ScrollToEnd();
            });
        }
    }
}
