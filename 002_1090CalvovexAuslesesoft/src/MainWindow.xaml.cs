/*
 * Holds at most one live pack connection, in canCom or btCom, and every view is built over
 * whichever of the two is set; UpdateButtons derives the enabled buttons and visible tabs from
 * those fields and from easyMode. The search fills two dictionaries keyed by the names shown in
 * the combo boxes, and the connect handlers look the selected name up in them. Both connect paths
 * end in ShowLiveViews. DisconnectButton_Click is the one teardown path: the button, a lost
 * connection, a view that fails while being built, and an import all go through it. Export reads
 * the current values back out of the views and writes them as semicolon CSV rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using CsvHelper;
using CsvHelper.Configuration;
using Microsoft.Win32;
using _1032_LabTestCaps.CSV;
using _1090_Calvovex_Auslesesoft.Communication;
using _1090_Calvovex_Auslesesoft.CSV;
using _1090_Calvovex_Auslesesoft.Models;
using _1090_Calvovex_Auslesesoft.Mods;

namespace _1090_Calvovex_Auslesesoft
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml: sucht und verbindet ein Pack über CAN (PCAN) oder
    /// Bluetooth, zeigt die Modi, importiert und exportiert CSV und schaltet die Sprache um.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Baudrate des Bluetooth-SPP-Ports. Der Code gibt keine vor; ein virtueller SPP-Port
        /// übergeht sie ohnehin.
        /// </summary>
        private const int BluetoothBaudRate = 9600;

        /// <summary>
        /// Set only after InitializeConnection succeeded, so a channel that failed to open never
        /// lands here.
        /// </summary>
        private CanCom canCom;
        /// <summary>
        /// CanCom.Disconnect braucht den Kanal, mit dem verbunden wurde.
        /// </summary>
        private ushort canHandle;
        /// <summary>
        /// Like canCom, set only after a successful Connect. UpdateButtons disables both connect
        /// buttons while either field is set.
        /// </summary>
        private BluetoothCom btCom;
        /// <summary>
        /// Keys are the names shown in CanDeviceComboBox, values the channel handles that
        /// InitializeConnection and Disconnect take.
        /// </summary>
        private Dictionary<string, ushort> canDevices = new Dictionary<string, ushort>();
        /// <summary>
        /// Keys are the names shown in BluetoothPortComboBox, values the COM port names passed to
        /// Connect.
        /// </summary>
        private Dictionary<string, string> bluetoothPorts = new Dictionary<string, string>();
        private EasyMode easyMode;
        private AdditionalMode additionalMode;
        private ErrorMode errorMode;
        /// <summary>
        /// Von App gesetzt; fehlt der Eintrag, gilt er als false. Nur dann werden die Ansichten
        /// neben EasyMode angeboten.
        /// </summary>
        private readonly bool isAdvancedMode;

        public MainWindow()
        {
            InitializeComponent();
            // The pattern only matches a boxed bool that is true, so a missing entry (null) or a
            // value of another type gives false.
            isAdvancedMode = Application.Current.Properties["AdvancedMode"] is true;
            UpdateButtons();
        }

        // CAN-Kanäle und Bluetooth-Ports suchen
        private async void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            App.StartWaitMode();
            try
            {
                // Task.Run keeps the UI thread free during the search; the code after the await
                // resumes on the UI thread, so it may set StatusTextBlock.
                canDevices = await Task.Run(() => new CanCom().GetAvailableCanDevices());
            }
            catch (Exception ex)
            {
                canDevices = new Dictionary<string, ushort>();
                StatusTextBlock.Text = "CAN: " + ex.Message;
            }
            // A separate try lets the Bluetooth search run even when the CAN search failed, though
            // a Bluetooth error then replaces the CAN message in StatusTextBlock.
            try
            {
                bluetoothPorts = await Task.Run(() => new BluetoothCom().GetAvailableComPorts());
            }
            catch (Exception ex)
            {
                bluetoothPorts = new Dictionary<string, string>();
                StatusTextBlock.Text = "Bluetooth: " + ex.Message;
            }
            // Both searches catch their own exceptions, so this is reached on every path even
            // without a finally.
            App.StopWaitMode();

            CanDeviceComboBox.ItemsSource = canDevices.Keys.ToList();
            // Selects the first entry, or -1 for an empty list, so the connect handlers find no
            // selection and simply return.
            CanDeviceComboBox.SelectedIndex = canDevices.Count > 0 ? 0 : -1;
            BluetoothPortComboBox.ItemsSource = bluetoothPorts.Keys.ToList();
            BluetoothPortComboBox.SelectedIndex = bluetoothPorts.Count > 0 ? 0 : -1;
        }

        private void CanConnectButton_Click(object sender, RoutedEventArgs e)
        {
            // Also returns when the selected name is no longer a key, for example after a new
            // search replaced the dictionary.
            if (!(CanDeviceComboBox.SelectedItem is string device) || !canDevices.TryGetValue(device, out ushort handle))
            {
                return;
            }

            var com = new CanCom();
            if (!com.InitializeConnection(handle))
            {
                MessageBox.Show(string.Format((string)Application.Current.Resources["CanChannelNotOpened"], device), "CAN", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            canCom = com;
            // Disconnect needs this same handle later, so it is kept next to canCom.
            canHandle = handle;
            // Subscribed before ShowLiveViews, so a loss while the views are being built already
            // reaches OnConnectionLost.
            canCom.ConnectionLost += OnConnectionLost;
            ShowLiveViews(canCom.GetSoftwareRevision(), "CAN " + device);
        }

        private void BluetoothConnectButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(BluetoothPortComboBox.SelectedItem is string device) || !bluetoothPorts.TryGetValue(device, out string port))
            {
                return;
            }

            var com = new BluetoothCom();
            // A failed Connect leaves btCom null, so the window stays in the not-connected state.
            if (!com.Connect(port, BluetoothBaudRate))
            {
                MessageBox.Show(string.Format((string)Application.Current.Resources["PortNotOpened"], port), "Bluetooth", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            btCom = com;
            btCom.ConnectionLost += OnConnectionLost;
            ShowLiveViews(btCom.GetSoftRevision(), "Bluetooth " + device + " (" + port + ")");
        }

        /// <summary>
        /// Baut die Ansichten über der offenen Verbindung auf. EasyMode prüft das Pack schon im
        /// Konstruktor und ruft bei einem fremden Pack DisconnectButton_Click auf; dann ist die
        /// Verbindung danach zu und es wird nichts gezeigt.
        /// </summary>
        private void ShowLiveViews(string revision, string connectionName)
        {
            App.StartWaitMode();
            try
            {
                // If the EasyMode constructor rejects the pack, it calls DisconnectButton_Click,
                // which sets canCom and btCom back to null; the check below detects that.
                EasyMode easy = canCom != null ? new EasyMode(canCom, revision) : new EasyMode(btCom, revision);
                if (canCom == null && btCom == null)
                {
                    // The return still runs the finally block, so wait mode ends and the buttons
                    // show the disconnected state.
                    return;
                }
                easyMode = easy;
                EasyTab.Content = easyMode;
                if (isAdvancedMode)
                {
                    additionalMode = canCom != null ? new AdditionalMode(canCom, revision) : new AdditionalMode(btCom, revision);
                    errorMode = canCom != null ? new ErrorMode(canCom) : new ErrorMode(btCom);
                    AdditionalTab.Content = additionalMode;
                    ErrorTab.Content = errorMode;
                    // UpdateMode is only built over a Bluetooth connection; with CAN the tab gets
                    // no content and UpdateButtons hides it.
                    UpdateTab.Content = btCom != null ? new UpdateMode(btCom) : null;
                }
                EasyTab.IsSelected = true;
                StatusTextBlock.Text = string.Format((string)Application.Current.Resources["StatusConnected"], connectionName, revision);
            }
            catch (Exception ex)
            {
                // Eine Antwort, die eine Ansicht nicht lesen kann, beendet die Verbindung
                MessageBox.Show(ex.Message, (string)Application.Current.Resources["ErrorMessage"], MessageBoxButton.OK, MessageBoxImage.Error);
                // Tears down whatever part was already built, so no half-filled tab stays over a
                // connection.
                DisconnectButton_Click(this, new RoutedEventArgs());
            }
            finally
            {
                App.StopWaitMode();
                // Runs on every path, also after the early return and after the teardown in the
                // catch.
                UpdateButtons();
            }
        }

        /// <summary>
        /// Public, weil EasyMode sie direkt aufruft, auch während noch verbunden wird. Hält den
        /// Timer von EasyMode an, schließt den Kanal und leert die Ansichten.
        /// </summary>
        public void DisconnectButton_Click(object sender, RoutedEventArgs e)
        {
            // Runs before the channel is closed and before the views are dropped.
            easyMode?.StopTimer();
            if (canCom != null)
            {
                // Unsubscribing first means a ConnectionLost raised while the channel closes no
                // longer reaches this window.
                canCom.ConnectionLost -= OnConnectionLost;
                canCom.Disconnect(canHandle);
                canCom = null;
            }
            if (btCom != null)
            {
                btCom.ConnectionLost -= OnConnectionLost;
                btCom.Disconnect();
                btCom = null;
            }
            // Dropping easyMode also disables Export in UpdateButtons, until a new connection or
            // an import sets it again.
            easyMode = null;
            additionalMode = null;
            errorMode = null;
            EasyTab.Content = null;
            AdditionalTab.Content = null;
            ErrorTab.Content = null;
            UpdateTab.Content = null;
            StatusTextBlock.Text = (string)Application.Current.Resources["StatusNotConnected"];
            UpdateButtons();
        }

        // Die Verbindungsprüfung meldet den Abbruch, auch aus einem Hintergrund-Thread
        private void OnConnectionLost()
        {
            // BeginInvoke moves the work onto the UI thread, because the event may come from a
            // background thread and the tabs may only be touched there.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // A second report, or one that arrives after a manual disconnect, finds both
                // fields null and does nothing.
                if (canCom == null && btCom == null)
                {
                    return;
                }
                DisconnectButton_Click(this, new RoutedEventArgs());
                // Set after the teardown, which writes StatusNotConnected, so the lost-connection
                // text is what stays visible.
                StatusTextBlock.Text = (string)Application.Current.Resources["StatusConnectionLost"];
            }));
        }

        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = "CSV (*.csv)|*.csv" };
            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            // Eine offene Verbindung endet, bevor importierte Daten gezeigt werden
            DisconnectButton_Click(this, e);
            try
            {
                ImportDataModel data = new CsvCreator().ImportDataFromCSV(dialog.FileName);
                // The views are built from file data without a connection, so the connect buttons
                // stay enabled while Export becomes available.
                easyMode = new EasyMode(data.EasyData);
                EasyTab.Content = easyMode;
                if (isAdvancedMode)
                {
                    additionalMode = new AdditionalMode(data.AdditionalData);
                    errorMode = new ErrorMode(data.ErrorData);
                    AdditionalTab.Content = additionalMode;
                    ErrorTab.Content = errorMode;
                }
                EasyTab.IsSelected = true;
                StatusTextBlock.Text = string.Format((string)Application.Current.Resources["StatusImported"], dialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, (string)Application.Current.Resources["ImportButton"], MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Not in a finally: the catch only shows the message, so this line is still reached on
            // failure.
            UpdateButtons();
        }

        /// <summary>
        /// Schreibt die aktuelle Auslesung als Parameter;Value;Unit (Punkt als Dezimalzeichen).
        /// Die Zeilen "Cell Voltage N" und "Total Voltage" liest der Import wieder ein.
        /// </summary>
        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            // Export reads everything from the views, and easyMode is set both when connected and
            // after an import.
            if (easyMode == null)
            {
                return;
            }
            // The default name carries the local time down to the second, for example Calvovex_
            // followed by the date, an underscore and the time.
            var dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", FileName = "Calvovex_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".csv" };
            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            var rows = new List<CsvDataRecord>();
            EasyModeData easy = easyMode.GetEasyData();
            AddRows(rows, "Cell Voltage", easy.CellVoltages, "V");
            AddRow(rows, "Min Cell Voltage", easy.MinVoltage, "V");
            AddRow(rows, "Max Cell Voltage", easy.MaxVoltage, "V");
            AddRows(rows, "Cell Temperature", easy.CellTemperatures, "°C");
            AddRows(rows, "FET Temperature", easy.FetTemperatures, "°C");
            AddRow(rows, "Total Voltage", easy.Voltage, "V");
            AddRow(rows, "Current", easy.Current, "A");
            AddRow(rows, "Fast Current", easy.FastCurrent, "A");
            AddRow(rows, "Integrated Current", easy.IntegratedCurrent, "A");
            AddRow(rows, "Lifetime Current", easy.LifetimeCurrent, "A");
            AddRow(rows, "Design Capacity", easy.DesignCapacity, "Ah");
            AddRow(rows, "Full Charge Capacity", easy.FullChargeCapacity, "Ah");
            AddRow(rows, "Remaining Capacity", easy.RemainingCapacity, "Ah");
            AddRow(rows, "SOC", easy.Soc, "%");
            AddRow(rows, "SOH", easy.Soh, "%");
            AddRow(rows, "Charge Cycles", easy.ChargeCycles, "");
            // The flag is written as text, True or False, in the Value column.
            rows.Add(new CsvDataRecord { Parameter = "Module Defect", Value = easy.isModuleDefect.ToString(CultureInfo.InvariantCulture), Unit = "" });

            // additionalMode is only built in advanced mode, so outside it the export holds only
            // the easy rows.
            if (additionalMode != null)
            {
                AdditionalModeData additional = additionalMode.CollectAdditionalData();
                AddRow(rows, "Discharge Cycles", additional.DischargeCycles, "");
                AddRow(rows, "Discharge Learning Cycles", additional.DischargeLearningCycles, "");
                AddRow(rows, "Discharge After Learning", additional.DischargeAfterLearning, "");
                AddRow(rows, "Completed Charge Cycles", additional.CompletedChargeCycles, "");
                AddRow(rows, "Started Charge Cycles", additional.StartedChargeCycles, "");
                AddRow(rows, "Use Discharges", additional.UseDischarges, "");
                AddRow(rows, "Charge With Low Temperature", additional.ChargeWithLowTemp, "");
                AddRow(rows, "Charge With Normal Temperature", additional.ChargeWithNormalTemp, "");
                AddRow(rows, "Charge With High Temperature", additional.ChargeWithHighTemp, "");
                AddRow(rows, "Fully Charged Counter", additional.FullyChargedCounter, "");
                AddRow(rows, "Additional Design Capacity", additional.designCapacity, "Ah");
                AddRow(rows, "Additional Full Charge Capacity", additional.fullChargeCapacity, "Ah");
                AddRow(rows, "Additional Remaining Capacity", additional.remainingCapacity, "Ah");
                AddRows(rows, "Lifetime Cell Voltage Min", additional.LifetimeCellVoltageMin, "V");
                AddRows(rows, "Lifetime Cell Voltage Max", additional.LifetimeCellVoltageMax, "V");
                AddRows(rows, "Lifetime Compensated Cell Voltage Min", additional.LifetimeCompensatedCellVoltageMin, "V");
                AddRows(rows, "Lifetime Compensated Cell Voltage Max", additional.LifetimeCompensatedCellVoltageMax, "V");
                AddRows(rows, "Lifetime Temperature Min", additional.LifetimeBatteryTemperatureMin, "°C");
                AddRows(rows, "Lifetime Temperature Max", additional.LifetimeBatteryTemperatureMax, "°C");
            }

            // Wait mode covers reading the error list and writing the file, and both can fail into
            // the catch below.
            App.StartWaitMode();
            try
            {
                if (errorMode != null)
                {
                    foreach (ErrorDisplayItem item in errorMode.GetErrorList())
                    {
                        // The error code, description and status go into the parameter name, and
                        // the counter becomes the value.
                        AddRow(rows, "Error " + item.ErrorCode + ": " + item.Description + " (" + item.Status + ")", item.Counter, "");
                    }
                }

                // Invariant culture plus a semicolon delimiter match the decimal points that
                // AddRow writes, so a value never contains the delimiter.
                var config = new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = ";" };
                using (var writer = new StreamWriter(dialog.FileName))
                using (var csv = new CsvWriter(writer, config))
                {
                    // CsvHelper writes a header row from the CsvDataRecord properties before the
                    // records.
                    csv.WriteRecords(rows);
                }
                StatusTextBlock.Text = string.Format((string)Application.Current.Resources["StatusExported"], dialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, (string)Application.Current.Resources["ExportButton"], MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                App.StopWaitMode();
            }
        }

        private static void AddRow(List<CsvDataRecord> rows, string parameter, double value, string unit)
        {
            // Invariant formatting writes 3.7 as "3.7" even on a German system, where the current
            // culture would write "3,7".
            rows.Add(new CsvDataRecord { Parameter = parameter, Value = value.ToString(CultureInfo.InvariantCulture), Unit = unit });
        }

        // Eine Zeile je Eintrag, nummeriert ab 1 ("Cell Voltage 1" ...)
        private static void AddRows(List<CsvDataRecord> rows, string parameter, double[] values, string unit)
        {
            // A null array adds no rows instead of throwing. For values {3.71, 3.69} this adds
            // "Cell Voltage 1" = 3.71 and "Cell Voltage 2" = 3.69.
            for (int i = 0; values != null && i < values.Length; i++)
            {
                AddRow(rows, parameter + " " + (i + 1), values[i], unit);
            }
        }

        private void GermanButton_Click(object sender, RoutedEventArgs e)
        {
            SetLanguage("de");
        }

        private void EnglishButton_Click(object sender, RoutedEventArgs e)
        {
            SetLanguage("en");
        }

        /// <summary>
        /// Tauscht das Wörterbuch der Texte (Languages/StringResources.xx.xaml) und beschriftet
        /// die offenen Ansichten neu.
        /// </summary>
        private void SetLanguage(string language)
        {
            var dictionaries = Application.Current.Resources.MergedDictionaries;
            // Finds the dictionary of the current language by its Source path; a missing one is
            // skipped and the new one is still added.
            var current = dictionaries.FirstOrDefault(d => d.Source != null && d.Source.OriginalString.Contains("StringResources."));
            if (current != null)
            {
                dictionaries.Remove(current);
            }
            // The new dictionary is added after the others, so its texts take over from there on.
            dictionaries.Add(new ResourceDictionary { Source = new Uri("/src/Languages/StringResources." + language + ".xaml", UriKind.Relative) });

            // Only these two views are relabelled here; both calls are skipped when no view is
            // open.
            easyMode?.UpdatePieChartLabels();
            additionalMode?.UpdateUIWithNewLanguage();
        }

        private void UpdateButtons()
        {
            // The connection state comes only from the two fields, which DisconnectButton_Click
            // clears together.
            bool connected = canCom != null || btCom != null;
            SearchButton.IsEnabled = !connected;
            CanConnectButton.IsEnabled = !connected;
            BluetoothConnectButton.IsEnabled = !connected;
            DisconnectButton.IsEnabled = connected;
            // Export follows easyMode, not the connection, so imported data can be exported as
            // well.
            ExportButton.IsEnabled = easyMode != null;
            AdditionalTab.Visibility = isAdvancedMode ? Visibility.Visible : Visibility.Collapsed;
            ErrorTab.Visibility = isAdvancedMode ? Visibility.Visible : Visibility.Collapsed;
            // The Update tab shows only in advanced mode over Bluetooth, matching the only case in
            // which ShowLiveViews fills it.
            UpdateTab.Visibility = isAdvancedMode && btCom != null ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
