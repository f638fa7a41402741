/*
 * Shows a battery pack's state in a WPF control: cell voltages and cell temperatures as bar
 * charts, FET temperatures, pack voltage and current, capacities, health, charge cycles, a
 * state-of-charge pie and a charge status. The data comes from a CAN link or a Bluetooth link, or
 * from an EasyModeData object passed in for display only. In the live modes, startup reads the
 * pack info, matches it to a pack entry from config.ini, then draws cells and temperatures and
 * starts a 5-second timer that repeats the reads on a worker task. Each collector writes its
 * readings into the shared easyModeData and pushes UI changes through the dispatcher. The matched
 * currentPackConfig supplies the cell count and every red-marking limit, so it must be set before
 * the collectors run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Charts;
using _1090_Calvovex_Auslesesoft.Communication;
using _1090_Calvovex_Auslesesoft.IniConfig;
using _1090_Calvovex_Auslesesoft.Models;

namespace _1090_Calvovex_Auslesesoft.Mods
{
    /// <summary>
    /// Interaktionslogik für EasyMode.xaml
    /// </summary>
    public partial class EasyMode : UserControl
    {
        /// <summary>
        /// CAN link; stays null in import and Bluetooth mode, so every CAN call sits behind an
        /// isBluetoothMode check or belongs to the CAN-only path.
        /// </summary>
        private CanCom canCom;
        /// <summary>
        /// Created only after a live pack passes ValidatePack; in import mode or after a refused
        /// pack it stays null.
        /// </summary>
        private DispatcherTimer refreshTimer;
        /// <summary>
        /// Written by CollectInfo in both live modes and read by ValidatePack for CAN matching, so
        /// CollectInfo must run first.
        /// </summary>
        private double designCapacity;
        private bool isImportMode;
        private bool isBluetoothMode;
        /// <summary>
        /// Set only by the CAN constructor; UpdateLoadStatus reads it to pick the CAN status query.
        /// </summary>
        private bool isCanMode;
        /// <summary>
        /// The pack entry matched by ValidatePack; source of the cell count and of the voltage,
        /// current, temperature and FET limits that turn values red.
        /// </summary>
        private PackConfig currentPackConfig;
        private string softVersion;
        private BluetoothCom btCom;
        private MainWindow mainWindow;
        /// <summary>
        /// Guard flag for RefreshData; it is read and written only on the UI thread, before and
        /// after the await.
        /// </summary>
        private bool isRefreshing;
        /// <summary>
        /// Latest snapshot of all shown values; the collectors overwrite its fields, and
        /// GetEasyData hands out this same object.
        /// </summary>
        private EasyModeData easyModeData = new EasyModeData();
        /// <summary>
        /// The relative file name resolves against the process working directory.
        /// </summary>
        private IniHandle iniHandle = new IniHandle("config.ini");

        // Konstruktor mit CAN-Schnittstelle
        public EasyMode(CanCom canCom, string softwareRevision)
        {
            // Mode flags and links are set before InitializeUI, because it branches on them and
            // reads the device through them.
            softVersion = softwareRevision;
            InitializeComponent();
            isImportMode = false;
            this.canCom = canCom;
            mainWindow = Application.Current.MainWindow as MainWindow;
            isCanMode = true;
            isBluetoothMode = false;
            // Pie slice labels are set before the first data load so the chart never shows
            // unlabeled slices.
            UpdatePieChartLabels();
            InitializeUI();
        }

        // Konstruktor für importierte Daten
        public EasyMode(EasyModeData importedData)
        {
            InitializeComponent();
            // The imported object replaces the default instance before InitializeUI reads from it;
            // no device link is stored in this mode.
            this.easyModeData = importedData;
            isImportMode = true;
            isBluetoothMode = false;
            mainWindow = Application.Current.MainWindow as MainWindow;


            // Lade die importierten Daten in die UI
            UpdatePieChartLabels();
            InitializeUI();
        }

        // Konstruktor mit BT-Schnittstelle
        public EasyMode(BluetoothCom btCom, string softwareRevision)
        {
            // Here the flags are set before InitializeComponent; that order does not matter, since
            // only InitializeUI reads them.
            this.btCom = btCom;
            this.softVersion = softwareRevision;
            this.isBluetoothMode = true; // Bluetooth-Modus aktivieren
            mainWindow = Application.Current.MainWindow as MainWindow;
            InitializeComponent();
            isImportMode = false;
            UpdatePieChartLabels();
            InitializeUI();
        }

        // Handle Initialize Logic
        private void InitializeUI()
        {
            // Import mode returns before any device call, so VerifyConnection, which would touch
            // the null links, is never reached by the timer.
            if (isImportMode)
            {
                // LoadImportedData collapses this item again when no second FET value is present.
                Fet2Item.Visibility = Visibility.Visible;
               LoadImportedData();
                return;
            }
            else if (isBluetoothMode)
            {
                // The Bluetooth temperature read yields a single FET value, so the second FET row
                // is hidden; in CAN mode it keeps its XAML setting.
                Fet2Item.Visibility = Visibility.Collapsed;
            }

            // Hole die Packdaten und Temperaturdaten
            CollectInfo();
            // When no pack matches, ValidatePack has already shown the error and triggered the
            // disconnect, so nothing is drawn and no timer starts.
            if (ValidatePack())
            {
                CollectCellsData();
                CollectTemperatureData();

                // Initialisiere den Timer
                refreshTimer = new System.Windows.Threading.DispatcherTimer();
                // A DispatcherTimer ticks on the UI thread, so RefreshData starts there and may
                // touch isRefreshing without locking.
                refreshTimer.Interval = TimeSpan.FromSeconds(5);
                refreshTimer.Tick += RefreshData;
                refreshTimer.Start();
            }
        }


        // Lade importierte Daten in die UI
        private void LoadImportedData()
        {
            // Cell count starts as the full array length and drops to the number of positive
            // entries unless exactly 14 are positive. Example: 16 slots with 12 positive gives 12,
            // and the loop plots the first 12 slots; 16 slots with exactly 14 positive keeps 16,
            // so the two zero slots are plotted too.
            int cellVoltagesCounter = easyModeData.CellVoltages.Length;
            if (easyModeData.CellVoltages.Count(v => v > 0) != 14)
            {
                cellVoltagesCounter = easyModeData.CellVoltages.Count(v => v > 0);
            }
            // Same scheme for temperatures with 6 as the pivot, but the fallback counts every
            // non-zero value, negatives included. Example: {25, -5, 20, 0} has 2 positives, not 6,
            // so the counter is 3 and the first three slots are plotted.
            int cellTemperaturesCounter = easyModeData.CellTemperatures.Length;
            if (easyModeData.CellTemperatures.Count(v => v > 0) != 6)
            {
                cellTemperaturesCounter = easyModeData.CellTemperatures.Count(v => v > 0 || v < 0);
            }
            // Called from the constructor on the UI thread, so Invoke runs the lambda inline.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var series = (BarSideBySideSeries2D)chartZellenspannung.Diagram.Series[0];

                // Datenpunkte zum Balkendiagramm hinzufügen
                series.Points.Clear();
                for (int i = 0; i < cellVoltagesCounter; i++)
                {
                    // Points are labeled 1-based by slot index and take the imported values
                    // unchanged; no limits are checked in import mode.
                    series.Points.Add(new SeriesPoint((i + 1).ToString(), easyModeData.CellVoltages[i]));
                }
                MinVoltageTextBox.Text = easyModeData.MinVoltage.ToString() + " V";
                MaxVoltageTextBox.Text = easyModeData.MaxVoltage.ToString() + " V";
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                var series = (BarSideBySideSeries2D)chartZellentemperatur.Diagram.Series[0];

                // Datenpunkte zum Balkendiagramm hinzufügen
                series.Points.Clear();

                for (int i = 0; i < cellTemperaturesCounter; i++)
                {
                    series.Points.Add(new SeriesPoint((i + 1).ToString(), easyModeData.CellTemperatures[i]));
                }
                // At least one FET value must be present, since index 0 is read without a length
                // check.
                Fet1TempBox.Text = easyModeData.FetTemperatures[0].ToString() + " °C";
                // The second FET box is filled only when a second value exists and is above zero;
                // otherwise the whole row is collapsed.
                if(easyModeData.FetTemperatures.Length > 1 && easyModeData.FetTemperatures[1] > 0)
                {
                    Fet2TempBox.Visibility = Visibility.Visible;
                    Fet2TempBox.Text = easyModeData.FetTemperatures[1].ToString() + " °C";
                }
                else
                {
                    Fet2Item.Visibility = Visibility.Collapsed;
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                VoltageTextBlock.Text = easyModeData.Voltage.ToString() + " V";
                // Current is rounded to whole amps for display, e.g. 12.6 shows as "13 A".
                CurrentTextBlock.Text = easyModeData.Current.ToString("F0") + " A";
                // The cycle count goes into the lifetime text block and is replaced by the
                // lifetime current below when that value is non-zero.
                LifetimeCurrentTextBlock.Text = easyModeData.ChargeCycles.ToString();


                // The condition holds for any non-zero value, negative ones included; at zero the
                // item keeps its XAML visibility and the cycle count text.
                if (easyModeData.LifetimeCurrent != 0 || easyModeData.LifetimeCurrent > 0)
                {
                    LifetimeCurrentItem.Visibility = Visibility.Visible;
                    LifetimeCurrentTextBlock.Text = easyModeData.LifetimeCurrent.ToString() + " A";
                }

                MaxCapacityTextBlock.Text = easyModeData.FullChargeCapacity.ToString() + " Ah";
                RemainingCapacityTextBlock.Text = easyModeData.RemainingCapacity.ToString() + " Ah";
                SOHTextBlock.Text = easyModeData.Soh.ToString() + "%";
                if (easyModeData.isModuleDefect)
                {
                    ModulDefekt_TextBlock.Text = (string)Application.Current.Resources["ModuleDefect"];
                    ModulDefekt_TextBlock.Visibility = Visibility.Visible;
                    ModulDefekt_StatusBar.Visibility = Visibility.Visible;
                }
                else
                {
                    ModulDefekt_StatusBar.Visibility = Visibility.Collapsed;
                    ModulDefekt_TextBlock.Visibility = Visibility.Collapsed;
                }

                // The text shows the raw SOC, while the pie uses the floored value: SOC 57.8 shows
                // "57.8%", a loaded slice of 57 and a rest of 43.
                LoadCapacityText.Text = easyModeData.Soc.ToString() + "%";
                SOCPieLoaded.Value = Math.Floor(easyModeData.Soc);
                // PieSetColor reads SOCPieLoaded.Value, so it must follow the assignment above.
                PieSetColor();
                SOCPieRest.Value = 100 - Math.Floor(easyModeData.Soc);
            });
        }
        public void StopTimer()
        {
            // The timer is null when it never started (import, or a pack refused in the constructor).
            refreshTimer?.Stop();
        }

        /// <summary>
        /// Only meaningful in a live mode; in import mode both links are null.
        /// </summary>
        public bool VerifyConnection()
        {
            if (isBluetoothMode)
            {
                return btCom.CheckConnection();
            }
            else
            {
                return canCom.HandshakeCan();

            }
        }
        /// <summary>
        /// Runs as an async void timer handler. The connection check runs on the UI thread, and the
        /// three device reads run on a pool thread, whose UI writes go back through
        /// Dispatcher.Invoke.
        /// </summary>
        public async void RefreshData(object sender, EventArgs e)
        {
            // A tick while the last refresh still runs is skipped, so two never use the device
            // link and the shared data at once.
            if (isRefreshing) return;
            isRefreshing = true;
            // A failed check stops the timer for good; RefreshData never restarts it, so a lost
            // link freezes the last shown values.
            if (VerifyConnection())
            {
                // Awaiting on the UI thread resumes there, so isRefreshing is cleared on the same
                // thread that set it. The pack config matched at startup is kept, since
                // ValidatePack is not run again.
                await Task.Run(() =>
                {
                    CollectInfo();
                    CollectCellsData();
                    CollectTemperatureData();
                });
            }
            else
            {
                StopTimer();
            }
            isRefreshing = false;
        }

        /// <summary>
        /// Picks the first config that matches in the dictionary's enumeration order: by device
        /// name (case-insensitive) over Bluetooth, by design capacity within a tolerance over CAN.
        /// On a match, the cell count is sanitized and true is returned. Otherwise it shows a
        /// localized error, calls the main window's disconnect handler and returns false.
        /// </summary>
        public bool ValidatePack()
        {
            var packConfigs = iniHandle.GetPackConfigs(); // Lade die Packkonfigurationen
            PackConfig matchingPack = null;

            if (isBluetoothMode)
            {
                // Abfrage des DeviceName von BluetoothCom
                string deviceName = btCom.GetDeviceName();

                // A null or empty name cannot match any config, so the check ends here with the
                // same error-and-disconnect path as a failed match.
                if (string.IsNullOrEmpty(deviceName))
                {

                    MessageBox.Show((string)Application.Current.Resources["NoDeviceName"], (string)Application.Current.Resources["ErrorMessage"], MessageBoxButton.OK, MessageBoxImage.Error);
                    (Application.Current.MainWindow as MainWindow)?.DisconnectButton_Click(this, new RoutedEventArgs());
                    return false;
                }

                // Vergleich mit den Packkonfigurationen
                foreach (var pack in packConfigs)
                {
                    var config = pack.Value;

                    // Prüfung, ob der DeviceName in der Konfiguration enthalten ist
                    if (config.DeviceName.Equals(deviceName, StringComparison.OrdinalIgnoreCase))
                    {
                        matchingPack = config;
                        Console.WriteLine($"Passende Bluetooth-Konfiguration gefunden: {pack.Key}");
                        break;
                    }
                }
            }
            else
            {
                // Vergleich der Designkapazität (CAN) mit den Packkonfigurationen


                double toleranceForCapacity = iniHandle.GetToleranceForCapacity(designCapacity);


                foreach (var pack in packConfigs)
                {
                    var config = pack.Value;

                    // Prüfung, ob die Designkapazität innerhalb der Toleranz liegt
                    if (Math.Abs(config.DesignCapacity - designCapacity) <= toleranceForCapacity)
                    {
                        matchingPack = config;
                        Console.WriteLine($"Passende CAN-Konfiguration gefunden: {pack.Key}");
                        break;
                    }
                }
            }

            if (matchingPack != null)
            {
                currentPackConfig = matchingPack;

                // Accepts 1 to 15 cells; 0, negative or 16 and above become 12. The correction is
                // written into the matched config object itself.
                if (currentPackConfig.CellCount <= 0 || currentPackConfig.CellCount > 15)
                {
                    Console.WriteLine("Ungültige Zellenanzahl in der Konfiguration. Standardwert (12) wird verwendet.");
                    currentPackConfig.CellCount = 12;
                }

                return true;
            }
            else
            {
                // The message and title are resource lookups, so their text follows the loaded
                // language dictionary.
                MessageBox.Show((string)Application.Current.Resources["NoMatchPack"], (string)Application.Current.Resources["ErrorMessage"], MessageBoxButton.OK, MessageBoxImage.Error);
                (Application.Current.MainWindow as MainWindow)?.DisconnectButton_Click(this, new RoutedEventArgs());
                return false;
            }
        }




        /// <summary>
        /// Reads as many cell voltages as the matched config says, or 12 when no config is set, and
        /// redraws the voltage chart. The lowest and highest cells get their own highlight colors,
        /// and any cell outside the pack's cell-voltage range turns red.
        /// </summary>
        public void CollectCellsData()
        {
            double[] cellVoltages;
            int cellCount = currentPackConfig?.CellCount ?? 12;

            if (isBluetoothMode)
            {
                // A null read becomes an empty array, which the length check below turns into an
                // early return.
                cellVoltages = btCom.GetCellVoltages(cellCount) ?? Array.Empty<double>();
            }
            else
            {
                cellVoltages = canCom.GetCellVoltages(cellCount) ?? Array.Empty<double>();
            }
            // Without any voltage there is no min or max; the chart keeps the last values.
            if (cellVoltages.Length == 0)
            {
                return;
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                var series = (BarSideBySideSeries2D)chartZellenspannung.Diagram.Series[0];

                // Datenpunkte zum Balkendiagramm hinzufügen
                series.Points.Clear();

                // Minimum und Maximum bestimmen
                double minVoltage = cellVoltages.Min();
                double maxVoltage = cellVoltages.Max();
                // IndexOf finds the first occurrence, so with tied values only the first lowest
                // and first highest cell are highlighted.
                int minIndex = Array.IndexOf(cellVoltages, minVoltage);
                int maxIndex = Array.IndexOf(cellVoltages, maxVoltage);

                for (int i = 0; i < cellVoltages.Length; i++)
                {
                    var value = cellVoltages[i];
                    var point = new SeriesPoint(
                        (i + 1).ToString(),
                        value
                    );
                    // When all cells are equal, min and max share index 0 and neither is
                    // highlighted. Example: {3.30, 3.25, 3.35, 3.25} marks cell 2 as min and cell
                    // 3 as max.
                    if (maxIndex != minIndex)
                    {
                        if (i == minIndex)
                        {
                            point.Brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#27AFC9"));
                        }
                        else if (i == maxIndex)
                        {
                            point.Brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E58E00"));
                        }

                    }





                    // This check runs after the min/max coloring, so red overrides the highlight
                    // for an out-of-range cell.
                    if (currentPackConfig != null && (value < currentPackConfig.VoltageCellMin || value > currentPackConfig.VoltageCellMax))
                    {
                        point.Brush = new SolidColorBrush(Colors.Red);
                    }



                    series.Points.Add(point);
                }
                // The snapshot is updated inside the UI lambda, so GetEasyData sees new cell
                // values only after the chart is redrawn.
                easyModeData.CellVoltages = cellVoltages;
                easyModeData.MinVoltage = minVoltage;
                easyModeData.MaxVoltage = maxVoltage;
                MinVoltageTextBox.Text = minVoltage.ToString() + " V";
                MaxVoltageTextBox.Text = maxVoltage.ToString() + " V";
                // With all cells equal, the text colors are left as they were, possibly from an
                // earlier refresh.
                if (maxIndex != minIndex)
                {
                    MinVoltageTextBox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#27AFC9"));
                    MaxVoltageTextBox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E58E00"));
                }
            });
        }





        /// <summary>
        /// Reads the cell and FET temperatures, marks cells outside the pack's temperature range in
        /// red, and marks a FET in red when it falls outside the cell temperature span widened by
        /// the pack's FET tolerance. The FET check reads currentPackConfig without a null check, so
        /// a pack must have been matched before FET values arrive.
        /// </summary>
        public void CollectTemperatureData()
        {
            double[] cellTemperatures;
            double[] fetTemperatures;
            if (isBluetoothMode)
            {
                var temperaturDictonary = btCom.GetTemperatures();
                if (temperaturDictonary != null)
                {
                    // The array is sized from the dictionary count minus 2, and only slots 0 to 2
                    // are filled. The dictionary needs at least 5 entries for the three writes to
                    // fit: with 5 entries there are exactly three slots, and with 6 a fourth slot
                    // stays 0 and is plotted as 0. A missing sensor key yields -1.
                    cellTemperatures = new double[temperaturDictonary.Count - 2];
                    cellTemperatures[0] = temperaturDictonary.GetValueOrDefault("TS1", -1);
                    cellTemperatures[1] = temperaturDictonary.GetValueOrDefault("TS2", -1);
                    cellTemperatures[2] = temperaturDictonary.GetValueOrDefault("TS3", -1);
                    // The single FET slot is why the second FET row is hidden in Bluetooth mode.
                    fetTemperatures = new double[1];
                    fetTemperatures[0] = temperaturDictonary.GetValueOrDefault("FETTemp", -1);

                }
                else
                {
                    Console.WriteLine("Keine gültigen Temperaturen für Bluetooth-Gerät erhalten.");
                    return;
                }

            }
            else
            {
                // Null arrays become empty. An empty FET array just skips the FET boxes, while an
                // empty cell array ends the method below.
                cellTemperatures = canCom.GetCellTemperatures() ?? Array.Empty<double>();
                fetTemperatures = canCom.GetFetTemperatures() ?? Array.Empty<double>();
            }
            // Without any cell temperature there is no min or max; the chart keeps the last values.
            if (cellTemperatures.Length == 0)
            {
                return;
            }

            // Min and max are taken before the UI lambda, because the FET band check inside it
            // needs them.
            var maxValue = cellTemperatures.Max();
            var minValue = cellTemperatures.Min();
            // Unlike the voltage path, the snapshot is written here on the calling thread, which
            // is the worker task during a refresh.
            easyModeData.CellTemperatures = cellTemperatures;
            easyModeData.FetTemperatures = fetTemperatures;

            Application.Current.Dispatcher.Invoke(() =>
            {
                var series = (BarSideBySideSeries2D)chartZellentemperatur.Diagram.Series[0];

                // Datenpunkte zum Balkendiagramm hinzufügen
                series.Points.Clear();
                for (int i = 0; i < cellTemperatures.Length; i++)
                {
                    var value = cellTemperatures[i];
                    var point = new SeriesPoint((i + 1).ToString(), value);

                    if (currentPackConfig != null && (value < currentPackConfig.TemperatureMin || value > currentPackConfig.TemperatureMax))
                    {
                        point.Brush = new SolidColorBrush(Colors.Red);
                    }
                    series.Points.Add(point);
                }



                if (fetTemperatures.Length > 0)
                {
                    for (int i = 0; i < fetTemperatures.Length; i++)
                    {
                        var value = fetTemperatures[i];
                        // Index 0 goes to the first box and every later index to the second, so a
                        // third value would overwrite the second box.
                        var targetTextBlock = i == 0 ? Fet1TempBox : Fet2TempBox;

                        // The bounds are strict. Example: cells between 20 and 30 °C with
                        // tolerance 10 accept a FET at 35 or 11, but 40 or 10 turn red.
                        if (value < maxValue + currentPackConfig.ToleranceFet && value > minValue - currentPackConfig.ToleranceFet)
                        {
                            targetTextBlock.Text = value.ToString("F1") + " °C";
                            targetTextBlock.Background = new SolidColorBrush(Colors.Transparent);
                        }
                        else
                        {
                            targetTextBlock.Text = value.ToString("F1") + " °C";
                            targetTextBlock.Background = new SolidColorBrush(Colors.Red);
                        }
                    }
                }
            });
        }


        /// <summary>
        /// Reads the pack-level values over the active link, stores them in the snapshot and
        /// redraws the summary texts, the defect banner, the SOC pie and the charge status. It also
        /// sets designCapacity, which ValidatePack relies on in CAN mode.
        /// </summary>
        public void CollectInfo()
        {
            int loadCycles;
            double voltage;
            double current;
            double fullChargeCapacity;
            double remainingCapacity;
            double soh;
            bool isModuleDefect;
            double soc;
            double fastCurrent = 0;


            if (isBluetoothMode)
            {
                // Bluetooth returns every value as text. Each one goes through TryParse with the
                // current culture, and a value that fails to parse is logged and replaced by -1.
                string voltageBluetooth = btCom.GetVoltage();
                string currentBluetooth = btCom.GetCurrent();

                // Bluetooth provides no fast current or module fault here, so those are fixed to 0
                // and false.
                fastCurrent = 0;
                isModuleDefect = false;

                string soCBluetooth = btCom.GetStateOfCharge();
                string designCapacityBluetooth = btCom.GetDesignCapacity();
                string fullChargeCapacityBluetooth = btCom.GetFullChargeCapacity();
                string remainingCapacityBluetooth = btCom.GetRemainCapacity();
                string sohBluetooth = btCom.GetSoH();
                string cyclesBluetooth = btCom.GetDischargeCycleCount(); // Annahme: Bluetooth kann Zyklus-Daten liefern

                if (!double.TryParse(voltageBluetooth, out voltage))
                {
                    Console.WriteLine($"⚠️ Warnung: Ungültige Spannung erhalten: {voltageBluetooth}");
                    voltage = -1;
                }
                if (!double.TryParse(currentBluetooth, out current))
                {
                    Console.WriteLine($"⚠️ Warnung: Ungültiger Strom erhalten: {currentBluetooth}");
                    current = -1;
                }

                if (!double.TryParse(designCapacityBluetooth, out designCapacity))
                {
                    Console.WriteLine($"⚠️ Warnung: Ungültige Designkapazität erhalten: {designCapacityBluetooth}");
                    designCapacity = -1;
                }

                if (!double.TryParse(fullChargeCapacityBluetooth, out fullChargeCapacity))
                {
                    Console.WriteLine($"⚠️ Warnung: Ungültige volle Ladekapazität erhalten: {fullChargeCapacityBluetooth}");
                    fullChargeCapacity = -1;
                }

                if (!double.TryParse(remainingCapacityBluetooth, out remainingCapacity))
                {
                    Console.WriteLine($"⚠️ Warnung: Ungültige Restkapazität erhalten: {remainingCapacityBluetooth}");
                    remainingCapacity = -1;
                }

                if (!double.TryParse(soCBluetooth, out soc))
                {
                    Console.WriteLine($"⚠️ Warnung: Ungültiger SOC-Wert erhalten: {soCBluetooth}");
                    soc = -1;
                }

                if (!double.TryParse(sohBluetooth, out soh))
                {
                    Console.WriteLine($"⚠️ Warnung: Ungültiger SOH-Wert erhalten: {sohBluetooth}");
                    soh = -1;
                }

                if (!int.TryParse(cyclesBluetooth, out loadCycles))
                {
                    Console.WriteLine($"⚠️ Warnung: Ungültiger Ladezyklen-Wert erhalten: {cyclesBluetooth}");
                    loadCycles = -1;
                }
            }
            else
            {
                // CAN-Modus
                voltage = canCom.GetVoltage();
                current = canCom.GetCurrent();
                // CAN returns numbers directly; SOC and SOH are computed below instead of read.
                fastCurrent = canCom.GetFastCurrent();
                isModuleDefect = canCom.GetIsModuleFault();
                loadCycles = Convert.ToInt32(canCom.GetDischargeCycles());
                designCapacity = canCom.GetDesignCapacity();
                fullChargeCapacity = canCom.GetFullChargeCapacity();
                remainingCapacity = canCom.GetRemainingCapacity();
                // SOC = remaining / full × 100 and SOH = full / design × 100, both rounded to 2
                // places. Example: 45 Ah remaining, 90 Ah full and 100 Ah design give SOC 50 and
                // SOH 90. A zero divisor gives Infinity, or NaN for 0/0, under double arithmetic.
                soc = Math.Round((remainingCapacity / fullChargeCapacity * 100), 2);
                soh = Math.Round((fullChargeCapacity / designCapacity * 100), 2);
            }

            // Zuweisung der gemeinsamen Variablen
            easyModeData.Voltage = voltage;
            easyModeData.Current = current;
            easyModeData.FastCurrent = fastCurrent;
            easyModeData.isModuleDefect = isModuleDefect;
            easyModeData.DesignCapacity = designCapacity;
            easyModeData.FullChargeCapacity = fullChargeCapacity;
            easyModeData.RemainingCapacity = remainingCapacity;
            easyModeData.Soc = soc;
            easyModeData.Soh = soh;
            easyModeData.ChargeCycles = loadCycles;


            // UI-Updates
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The cycle count is shown in the lifetime text block, as in the import path.
                LifetimeCurrentTextBlock.Text = loadCycles.ToString();
                VoltageTextBlock.Text = voltage.ToString("F2") + " V";
                // Red marks a voltage outside the pack's charge-voltage range; white is used when
                // no config is matched yet or the value is in range.
                VoltageTextBlock.Foreground = (currentPackConfig != null && (voltage < currentPackConfig.MinChargeVoltage || voltage > currentPackConfig.MaxChargeVoltage)) ? Brushes.Red : Brushes.White;


                CurrentTextBlock.Text = current.ToString("F0") + " A";
                // Current uses the pack's current limits in the same way; values show as whole
                // amps.
                CurrentTextBlock.Foreground = (currentPackConfig != null && (current < currentPackConfig.CurrentMin || current > currentPackConfig.CurrentMax)) ? Brushes.Red : Brushes.White;

                if (isBluetoothMode)
                {
                    MaxCapacityTextBlock.Text = fullChargeCapacity.ToString("F2") + " Ah";

                }
                else
                {
                    MaxCapacityTextBlock.Text = fullChargeCapacity.ToString("F2") + " Ah";
                }
                RemainingCapacityTextBlock.Text = remainingCapacity.ToString("F2") + " Ah";
                SOHTextBlock.Text = soh.ToString("F2") + "%";
                if (isModuleDefect)
                {
                    ModulDefekt_StatusBar.Visibility = Visibility.Visible;
                    ModulDefekt_TextBlock.Visibility = Visibility.Visible;
                    ModulDefekt_TextBlock.Text = (string)Application.Current.Resources["ModuleDefect"];
                }
                else
                {
                    ModulDefekt_StatusBar.Visibility = Visibility.Collapsed;
                    ModulDefekt_TextBlock.Visibility = Visibility.Collapsed;
                }
                // Runs inside the UI lambda, so the status query in UpdateLoadStatus also reaches
                // the device from the UI thread.
                UpdateLoadStatus(soc);


            });



        }


        /// <summary>
        /// Sets the SOC text and pie from the given value, then asks the active link for the charge
        /// state and shows the matching localized text. Unlike the import path, the pie gets the
        /// unfloored SOC here.
        /// </summary>
        public void UpdateLoadStatus(double soc)
        {

            // Refresh Kuchen
            LoadCapacityText.Text = soc.ToString("F2") + "%";
            SOCPieLoaded.Value = soc;
            PieSetColor();
            SOCPieRest.Value = 100 - (soc);

            // The "-1" default is left in place when neither live mode is set.
            string status = "-1";

            if (isBluetoothMode)
            {
                status = btCom.GetBatteryChargeStatus();
                // Contains is case-sensitive and ordinal, so "Discharging" does not match
                // "Charging". A string matching none of the three is shown raw.
                if (status.Contains("Charging"))
                {
                    status = (string)Application.Current.Resources["Value Load Status"];
                }
                else if (status.Contains("Discharging"))
                {
                    status = (string)Application.Current.Resources["Value Unload Status"];
                }
                else if (status.Contains("Idle"))
                {
                    status = (string)Application.Current.Resources["ValueInaktivStatus"];
                }
            }
            else if (isCanMode)
            {
                // The checks are in priority order: a full pack reports full even while the
                // charging flag is also set, and idle is the fallback when no flag is set.
                if (this.canCom.GetIsFull())
                {
                    status = (string)Application.Current.Resources["ValueFullStatus"];
                }
                else if (this.canCom.GetIsCharging())
                {
                    status = (string)Application.Current.Resources["Value Load Status"];
                }
                else if (this.canCom.GetIsDischarging())
                {
                    status = (string)Application.Current.Resources["Value Unload Status"];
                }
                else
                {
                    status = (string)Application.Current.Resources["ValueInaktivStatus"];
                }
            }
            ActualStatusTextBlock.Text = status;
        }


        // Lade die aktuelle Sprache und setze die Texte
        public void UpdatePieChartLabels()
        {
            //Ladungs-Diagramm             //Entladungs-Diagramm

            SOCPieLoaded.Argument = Application.Current.Resources["LoadedCapacityRelativ"] as string ?? "Load";
            // The fallback applies when the resource is missing or is not a string.
            SOCPieRest.Argument = Application.Current.Resources["UnloadedCapacityRelativ"] as string ?? "Remaining";
        }

        /// <summary>
        /// Colors the loaded slice and its marker from SOCPieLoaded.Value, so it must be called
        /// after that value is set. 40 or more is green and 20 up to below 40 is orange. Everything
        /// else is red, including the -1 parse sentinel and NaN, since comparisons with NaN are
        /// false. Example: 39.99 gives orange.
        /// </summary>
        public void PieSetColor()
        {
            // Setze die Farbe basierend auf dem Wert
            if (SOCPieLoaded.Value >= 40)
            {
                LoadCapacityText.MarkerBrush = new SolidColorBrush(Color.FromRgb(71, 201, 42));
                SOCPieLoaded.Brush = new SolidColorBrush(Color.FromRgb(71, 201, 42));
            }
            else if (SOCPieLoaded.Value >= 20 && SOCPieLoaded.Value < 40)
            {
                LoadCapacityText.MarkerBrush = new SolidColorBrush(Color.FromRgb(255, 165, 0));
                SOCPieLoaded.Brush = new SolidColorBrush(Color.FromRgb(255, 165, 0));
            }
            else
            {
                LoadCapacityText.MarkerBrush = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                SOCPieLoaded.Brush = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }
        }

        /// <summary>
        /// Replaces the snapshot without redrawing; later collector runs write into the new object.
        /// </summary>
        public void SetEasyData(EasyModeData data)
        {
            easyModeData = data;
        }
        /// <summary>
        /// Returns the live object, which later refreshes keep changing.
        /// </summary>
        public EasyModeData GetEasyData()
        {
            return easyModeData;
        }
    }
}
