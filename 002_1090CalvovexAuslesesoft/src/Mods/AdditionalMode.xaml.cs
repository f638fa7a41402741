/*
 * Shows a battery's capacity figures, cycle counters and lifetime per-cell minimum/maximum
 * voltages and temperatures in two data grids and two charts. The values are either read live over
 * a CAN or Bluetooth link or taken from previously imported data. The constructor that is chosen
 * sets the mode flags, and InitializeUI then dispatches either to LoadImportedData or to the live
 * Load methods. Every live Load method writes what it reads into the shared additionalModeData
 * before filling the UI. CollectAdditionalData can therefore return the values on screen, and
 * UpdateUIWithNewLanguage can rebuild the grid labels without querying the device again. The two
 * charts are set visible only on the paths that fill them.
 */
using _1090_Calvovex_Auslesesoft.Communication;
using _1090_Calvovex_Auslesesoft.Models;
using DevExpress.Xpf.Charts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace _1090_Calvovex_Auslesesoft.Mods
{
    /// <summary>
    /// Interaktionslogik für AdditionalMode.xaml
    /// </summary>
    public partial class AdditionalMode : UserControl
    {
        /// <summary>
        /// Set only by the CAN constructor and null in Bluetooth and import mode. Live reads use it
        /// only when isBluetoothMode is false, and the import path never reaches those reads.
        /// </summary>
        private CanCom canCom;
        /// <summary>
        /// Set only by the Bluetooth constructor and read only when isBluetoothMode is true.
        /// </summary>
        private BluetoothCom btCom;
        private bool isImportMode; // Flagge, die den importierten Modus beschreibt
        private bool isBluetoothMode;
        /// <summary>
        /// Firmware revision passed in by the live constructors. InitializeUI and LoadCycleData
        /// test whether it contains the character "7" to enable the lifetime voltage chart and the
        /// fully-charged counter. The import constructor never sets it, and the import path never
        /// reads it.
        /// </summary>
        private string softVersion;
        /// <summary>
        /// Shared result object. Live loads write into it, the import constructor and
        /// SetAdditionalData replace it, and CollectAdditionalData and UpdateUIWithNewLanguage read
        /// it.
        /// </summary>
        AdditionalModeData additionalModeData = new AdditionalModeData();



        /// <summary>
        /// CAN mode. InitializeComponent must run first so the grids and charts declared in XAML
        /// exist before InitializeUI fills them.
        /// </summary>
        public AdditionalMode(CanCom canCom, string FWRevision)
        {
            InitializeComponent();
            softVersion = FWRevision;
            this.canCom = canCom;
            isBluetoothMode = false;
            isImportMode = false;
            InitializeUI();
        }

        /// <summary>
        /// Bluetooth mode. btCom is stored before InitializeComponent, but InitializeUI still runs
        /// last, after every field it reads is set.
        /// </summary>
        public AdditionalMode(BluetoothCom btCom, string FWRevision)
        {
            this.btCom = btCom;
            InitializeComponent();
            softVersion = FWRevision;
            isBluetoothMode = true;
            isImportMode = false;
            InitializeUI();
        }

        /// <summary>
        /// Import mode shows the given data without any device connection. softVersion and both
        /// link fields stay unset.
        /// </summary>
        public AdditionalMode(AdditionalModeData importedData)
        {
            InitializeComponent();
            additionalModeData = importedData;
            isImportMode = true;
            isBluetoothMode = false;
            InitializeUI();
        }

        /// <summary>
        /// Chooses between the import and live paths using the flags set by the constructor. On the
        /// live path the cycle and capacity grids are always filled, while the extra charts depend
        /// on the link type and the firmware revision.
        /// </summary>
        private void InitializeUI()
        {
            if (isImportMode)
            {
                // Lade die importierten Daten direkt in die UI
                LoadImportedData();
            }
            else
            {

                // Normale Initialisierung mit den Live-Daten der Batterie
                LoadCycleData();
                LoadCapacityData();

                // The revision test is a plain substring check, so "1.7.2" and "17" both match
                // while "1.6" does not. CAN devices that match get both lifetime charts.
                if (!isBluetoothMode && softVersion.Contains("7"))
                {
                    chartLifetimeVoltages.Visibility = System.Windows.Visibility.Visible;
                    chartLifetimeTemperatures.Visibility = System.Windows.Visibility.Visible;
                    LoadOptionalTempData();
                    LoadOptionalVoltageData();
                }
                else if (isBluetoothMode)
                {
                    // Bluetooth devices get only the temperature chart, whatever their revision.
                    // CAN devices whose revision lacks "7" get neither chart.
                    chartLifetimeTemperatures.Visibility = System.Windows.Visibility.Visible;
                    LoadOptionalTempData();
                }
            }
        }

        /// <summary>
        /// Rebuilds both grids and, when data is present, the charts from additionalModeData alone.
        /// Values are cast to int for display, so 2750.8 shows as 2750.
        /// </summary>
        private void LoadImportedData()
        {
            // Set imported data into the UI elements
            List<CapacityData> capacityCollection = new List<CapacityData>
                {
                    new CapacityData
                    {
                        // Each key must exist in the application resources, because a missing key
                        // yields null and ToString then throws. Looking labels up here means they
                        // follow the language dictionary that is currently loaded.
                        CapacityName = Application.Current.Resources["DesignCapacity"].ToString(),
                        Value = (int)additionalModeData.designCapacity
                    },
                    new CapacityData
                    {
                        CapacityName = Application.Current.Resources["FullChargeCapacity"].ToString(),
                        Value = (int)additionalModeData.fullChargeCapacity
                    },
                    new CapacityData
                    {
                        CapacityName = Application.Current.Resources["RemainingCapacity"].ToString(),
                        Value = (int)additionalModeData.remainingCapacity
                    }
                };
            capacityDataGrid.ItemsSource = capacityCollection;


            // Cycle Collection mit Where-Bedingung
            List<CycleData> cycleCollection = new List<CycleData>
                {
                new CycleData
                {
                CycleName = Application.Current.Resources["DischargeCycle"].ToString(),
                Value = (int)additionalModeData.DischargeCycles
                },
                new CycleData
                {
                CycleName = Application.Current.Resources["DischargeLerncycle"].ToString(),
                Value = (int)additionalModeData.DischargeLearningCycles
                },
                new CycleData
                {
                CycleName = Application.Current.Resources["DischargeAfterLerncycle"].ToString(),
                Value = (int)additionalModeData.DischargeAfterLearning
                },
                new CycleData
                {
                CycleName = Application.Current.Resources["CompletedChargeCycles"].ToString(),
                Value = (int)additionalModeData.CompletedChargeCycles
                },
                new CycleData
                {
                CycleName = Application.Current.Resources["StartedLoadCycles"].ToString(),
                Value = (int)additionalModeData.StartedChargeCycles
                },
                new CycleData
                {
                CycleName = Application.Current.Resources["UsingDischarges"].ToString(),
                Value = (int)additionalModeData.UseDischarges
                },
                new CycleData
                {
                CycleName = Application.Current.Resources["ChargeWithUnderTemperature"].ToString(),
                Value = (int)additionalModeData.ChargeWithLowTemp
                },
                new CycleData
                {
                CycleName = Application.Current.Resources["ChargeWithNormalTemperature"].ToString(),
                Value = (int)additionalModeData.ChargeWithNormalTemp
                },
                new CycleData
                {
                CycleName = Application.Current.Resources["ChargeWithOverTemperature"].ToString(),
                Value = (int)additionalModeData.ChargeWithHighTemp
                }
            }
            .Where(cd => cd.Value != 0) // Filter basierend auf Value
            .ToList(); // Liste nach dem Filtern erstellen

            // The Where above dropped every row whose value is zero. Data from a Bluetooth load,
            // where LoadCycleData stored zero for every counter except discharge cycles, therefore
            // shows only the discharge-cycle row, or no row if that is zero too.
            cycleDataGrid.ItemsSource = cycleCollection;

            // The voltage chart needs both arrays present with at least one nonzero value each. An
            // empty array, which LoadOptionalVoltageData stores when the device returned null,
            // skips the chart, and so does an all-zero one.
            if (additionalModeData.LifetimeCellVoltageMax != null && 
                additionalModeData.LifetimeCellVoltageMax.Any(v => v != 0) && 
                additionalModeData.LifetimeCellVoltageMin != null && 
                additionalModeData.LifetimeCellVoltageMin.Any(v => v != 0)) 
            {
                LoadImportedVoltageData();

            }

            // The temperature chart only needs non-null arrays. Empty arrays stored by
            // LoadOptionalTempData still make the chart visible, just without bars.
            if(additionalModeData.LifetimeBatteryTemperatureMax != null && additionalModeData.LifetimeBatteryTemperatureMin != null)
            {
                LoadImportedTemperatureData();
            }

        }

        /// <summary>
        /// Plots the imported per-cell lifetime maxima and minima as step lines, with categories
        /// "1", "2", … taken from position.
        /// </summary>
        private void LoadImportedVoltageData()
        {
            chartLifetimeVoltages.Visibility = System.Windows.Visibility.Visible;

            // Relies on the series order in the chart's XAML: index 0 is the minimum line and
            // index 1 the maximum. A different order or series type breaks these casts.
            var seriesMax = (LineStepSeries2D)chartLifetimeVoltages.Diagram.Series[1];
            var seriesMin = (LineStepSeries2D)chartLifetimeVoltages.Diagram.Series[0];


            // Clearing first keeps a repeated call from appending to points left over from an
            // earlier load.
            seriesMax.Points.Clear();
            seriesMin.Points.Clear();


            // The point count is the number of nonzero entries, and the loop takes that many
            // entries from the front. With [3.61, 3.58, 0, 0], maxpoint is 2 and the chart draws
            // "1"→3.61 and "2"→3.58, so trailing zero slots are not plotted.
            int maxpoint = additionalModeData.LifetimeCellVoltageMax.Count(v => v != 0);
            if (additionalModeData.LifetimeCellVoltageMax.Count(v => v > 0 || v < 0) != 12)
            {
                maxpoint = additionalModeData.LifetimeCellVoltageMax.Count(v => v != 0);
            }


            // The minimum array is counted on its own in the same way, so the two lines can have
            // different lengths.
            int minpoint = additionalModeData.LifetimeCellVoltageMin.Count(v => v != 0);
            if (additionalModeData.LifetimeCellVoltageMin.Count(v => v != 0) != 12)
            {
                minpoint = additionalModeData.LifetimeCellVoltageMin.Count(v => v != 0);
            }


            for (int i = 0; i < maxpoint; i++)
            {
                seriesMax.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint((i + 1).ToString(), additionalModeData.LifetimeCellVoltageMax[i]));
            }


            for (int i = 0; i < minpoint; i++)
            {
                seriesMin.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint((i + 1).ToString(), additionalModeData.LifetimeCellVoltageMin[i]));
            }
        }
        /// <summary>
        /// Plots the imported lifetime temperature minima and maxima as side-by-side bars, with
        /// labels matching the live path.
        /// </summary>
        private void LoadImportedTemperatureData()
        {
            chartLifetimeTemperatures.Visibility = System.Windows.Visibility.Visible;

 
            // Series 0 holds the minima and series 1 the maxima, as in LoadOptionalTempData. Both
            // must be BarSideBySideSeries2D in the XAML.
            var seriesMin = (BarSideBySideSeries2D)chartLifetimeTemperatures.Diagram.Series[0];
            var seriesMax = (BarSideBySideSeries2D)chartLifetimeTemperatures.Diagram.Series[1];


            seriesMin.Points.Clear();
            seriesMax.Points.Clear();


            double[] minTemp = additionalModeData.LifetimeBatteryTemperatureMin;
            double[] maxTemp = additionalModeData.LifetimeBatteryTemperatureMax;

 
            // Only nonzero values are counted, so a reading of exactly 0 is treated like an empty
            // slot.
            int minpoint = minTemp.Count(v => v > 0 || v < 0);
            int maxpoint = maxTemp.Count(v => v > 0 || v < 0);


            // When each array has exactly one nonzero value, the first element of each is drawn
            // under "TS1". This matches how LoadOptionalTempData labels a single Bluetooth
            // reading, where index 0 becomes "TS1".
            if (minpoint == 1 && maxpoint == 1)
            {
                double minValue = minTemp[0];
                double maxValue = maxTemp[0];
                string label = "TS1";


                seriesMin.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(label, minValue));
                seriesMax.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(label, maxValue));
            }
            else
            {
                // As in the voltage chart, the count of nonzero values sets how many leading
                // entries are drawn.
                for (int i = 0; i < minpoint; i++)
                {
                    double minValue = minTemp[i];
                    // Indexes 0 to 5 become "NTC1" to "NTC6", and from index 6 the numbering
                    // restarts. Index 6 is "TS1" and index 7 is "TS2", the same scheme as the CAN
                    // branch of LoadOptionalTempData.
                    string label = i <= 5 ? "NTC" + (i + 1).ToString() : "TS" + (i - 5).ToString();
                    seriesMin.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(label, minValue));
                }


                for (int i = 0; i < maxpoint; i++)
                {
                    double maxValue = maxTemp[i];
                    string label = i <= 5 ? "NTC" + (i + 1).ToString() : "TS" + (i - 5).ToString();
                    seriesMax.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(label, maxValue));
                }
            }
        }



        /// <summary>
        /// Reads the three capacities from the active link, stores them in additionalModeData, then
        /// shows them cast to int.
        /// </summary>
        public void LoadCapacityData()
        {
            double designCapacity, fullChargeCapacity, remainCapacity;
            if (isBluetoothMode)
            {
                // The Bluetooth link returns text, which is parsed with the current culture. A
                // null string or non-numeric text makes Double.Parse throw before any of the three
                // values is stored.
                designCapacity = Double.Parse(btCom.GetDesignCapacity());
                fullChargeCapacity = Double.Parse(btCom.GetFullChargeCapacity());
                remainCapacity = Double.Parse(btCom.GetRemainCapacity());
            }
            else
            {
                designCapacity = canCom.GetDesignCapacity();
                fullChargeCapacity = canCom.GetFullChargeCapacity();
                remainCapacity = canCom.GetRemainingCapacity();

            }

            // Storing before building the grid keeps CollectAdditionalData and
            // UpdateUIWithNewLanguage in step with what is shown.
            additionalModeData.designCapacity = designCapacity;
            additionalModeData.fullChargeCapacity = fullChargeCapacity;
            additionalModeData.remainingCapacity = remainCapacity;


            // The int cast truncates toward zero, so 5199.6 appears as 5199 while the stored
            // double keeps the fraction.
            List<CapacityData> capacityCollection = new List<CapacityData>
                {
                    new CapacityData
                    {
                        CapacityName = Application.Current.Resources["DesignCapacity"].ToString(),
                        Value = (int)designCapacity
                    },
                    new CapacityData
                    {
                        CapacityName = Application.Current.Resources["FullChargeCapacity"].ToString(),
                        Value = (int)fullChargeCapacity
                    },
                    new CapacityData
                    {
                        CapacityName = Application.Current.Resources["RemainingCapacity"].ToString(),
                        Value = (int)remainCapacity
                    }
                };
            capacityDataGrid.ItemsSource = capacityCollection;
        }

        /// <summary>
        /// Reads the cycle counters, stores them and fills the cycle grid. Over Bluetooth only the
        /// discharge cycle count is read, and every other counter is set to zero.
        /// </summary>
        public void LoadCycleData()
        {

            double dischargeCycles, learnCycles, dischargeAfterLearn, completeLoadCycles, startLoadCycles, useDischargeCurrentCycles, chargeWithLowTempCycles, chargeWithNormalTempCycles, chargeWithHighTempCycles, fullyChargeCounter;

            if (isBluetoothMode)
            {
                // Parsed the same way as the Bluetooth capacities, so a non-numeric reply throws
                // before anything is stored.
                dischargeCycles = double.Parse(btCom.GetDischargeCycleCount());
                learnCycles = 0;
                dischargeAfterLearn = 0;
                completeLoadCycles = 0;
                startLoadCycles = 0;
                useDischargeCurrentCycles = 0;
                chargeWithLowTempCycles = 0;
                chargeWithNormalTempCycles = 0;
                chargeWithHighTempCycles = 0;
                fullyChargeCounter = 0;
            }
            else
            {
                dischargeCycles = canCom.GetDischargeCycles();
                learnCycles = canCom.GetDischargeLearningCycles();
                dischargeAfterLearn = canCom.GetDischargeAfterLearning();
                completeLoadCycles = canCom.GetCompletedChargeCycles();
                startLoadCycles = canCom.GetStartedChargeCycles();
                useDischargeCurrentCycles = canCom.GetUseDischarges();
                chargeWithLowTempCycles = canCom.GetChargeWithLowTemp();
                chargeWithNormalTempCycles = canCom.GetChargeWithNormalTemp();
                chargeWithHighTempCycles = canCom.GetChargeWithHighTemp();
                fullyChargeCounter = 0;
            }

            // The fully-charged counter is read only from CAN devices whose revision contains "7".
            // In every other case additionalModeData.FullyChargedCounter keeps the value it
            // already held.
            if (!isBluetoothMode && softVersion.Contains("7"))
            {
                fullyChargeCounter = canCom.GetFullyChargedCounter();
                additionalModeData.FullyChargedCounter = fullyChargeCounter;
            }

            // The zeros written for Bluetooth are what later lets LoadImportedData filter those
            // rows out.
            additionalModeData.DischargeCycles = dischargeCycles;
            additionalModeData.DischargeLearningCycles = learnCycles;
            additionalModeData.DischargeAfterLearning = dischargeAfterLearn;
            additionalModeData.CompletedChargeCycles = completeLoadCycles;
            additionalModeData.StartedChargeCycles = startLoadCycles;
            additionalModeData.CompletedChargeCycles = completeLoadCycles;
            additionalModeData.StartedChargeCycles = startLoadCycles;
            additionalModeData.UseDischarges = useDischargeCurrentCycles;
            additionalModeData.ChargeWithLowTemp = chargeWithLowTempCycles;
            additionalModeData.ChargeWithNormalTemp = chargeWithNormalTempCycles;
            additionalModeData.ChargeWithHighTemp = chargeWithHighTempCycles;

            List<CycleData> cycleCollection;

            // Bluetooth shows a single row. The CAN list always has nine rows and keeps zero
            // values visible, unlike the imported view.
            if (isBluetoothMode)
            {
                cycleCollection = new List<CycleData>
                {
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["DischargeCycle"].ToString(),
                        Value = (int)dischargeCycles
                    }
                };
            }
            else
            {
                cycleCollection = new List<CycleData>
                {
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["DischargeCycle"].ToString(),
                        Value = (int)dischargeCycles
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["DischargeLerncycle"].ToString(),
                        Value = (int)learnCycles
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["DischargeAfterLerncycle"].ToString(),
                        Value = (int)dischargeAfterLearn
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["CompletedChargeCycles"].ToString(),
                        Value = (int)completeLoadCycles
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["StartedLoadCycles"].ToString(),
                        Value = (int)startLoadCycles
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["UsingDischarges"].ToString(),
                        Value = (int)useDischargeCurrentCycles
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["DescriptionLowTemp"].ToString(),
                        Value = (int)chargeWithLowTempCycles
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["DescriptionNormTemp"].ToString(),
                        Value = (int)chargeWithNormalTempCycles
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["DescriptionOverTemp"].ToString(),
                        Value = (int)chargeWithHighTempCycles
                    }
                    
                };
                // Inside this branch isBluetoothMode is already false, so only the revision check
                // decides whether a tenth row is appended. It is the only row with a
                // CycleDescription.
                if (!isBluetoothMode && softVersion.Contains("7"))
                {
                    cycleCollection.Add(
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["FullyChargedCounter"].ToString(),
                        CycleDescription = Application.Current.Resources["DescriptionFullyCharged"].ToString(),
                        Value = (int)fullyChargeCounter
                    });
                }

            }


            // Assigning a new list as ItemsSource replaces the previous rows instead of adding to
            // them.
            cycleDataGrid.ItemsSource = cycleCollection;
        }

        /// <summary>
        /// Reads the lifetime minimum and maximum temperature of each sensor, stores both arrays
        /// and redraws the two bar series.
        /// </summary>
        private void LoadOptionalTempData()
        {
            double[] dataMin, dataMax;

            if (isBluetoothMode)
            {
                // A null reply becomes an empty array. The loops below then draw nothing, and
                // additionalModeData stores an empty array rather than null.
                dataMax = btCom.GetMaxCellTemperature() ?? [];
                dataMin = btCom.GetMinCellTemperature() ?? [];
            }
            else
            {
                dataMin = canCom.GetLifetimeBatteryTemperatureMin() ?? [];
                dataMax = canCom.GetLifetimeBatteryTemperatureMax() ?? [];
            }

            // These arrays are what LoadImportedTemperatureData later plots when this data is
            // imported again.
            additionalModeData.LifetimeBatteryTemperatureMax = dataMax;
            additionalModeData.LifetimeBatteryTemperatureMin = dataMin;

            var seriesMin = (BarSideBySideSeries2D)chartLifetimeTemperatures.Diagram.Series[0];
            seriesMin.Points.Clear();

            for (int i = 0; i < dataMin.Length; i++)
            {
                var dataPointMin = dataMin[i];
                // On CAN, indexes 0–5 are labelled "NTC1"–"NTC6" and later indexes restart at
                // "TS1". With 8 values, the last two bars are "TS1" and "TS2".
                if (i <= 5 && !isBluetoothMode)
                {
                    seriesMin.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint("NTC" + (i + 1).ToString(), dataPointMin));
                }
                else if (i > 5 && !isBluetoothMode)
                {
                    seriesMin.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint("TS" + (i - 5).ToString(), dataPointMin));
                }
                else
                {
                    // Bluetooth readings are all labelled by position starting at "TS1", so index
                    // 2 is "TS3".
                    seriesMin.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint("TS" + (i + 1).ToString(), dataPointMin));
                }
            }

            // The maximum series uses the same labelling rules, so the min and max bars of one
            // sensor share a category.
            var seriesMax = (BarSideBySideSeries2D)chartLifetimeTemperatures.Diagram.Series[1];
            seriesMax.Points.Clear();

            for (int i = 0; i < dataMax.Length; i++)
            {
                var dataPointMax = dataMax[i];
                if (i <= 5 && !isBluetoothMode)
                {
                    seriesMax.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint("NTC" + (i + 1).ToString(), dataPointMax));
                }
                else if (i > 5 && !isBluetoothMode)
                {
                    seriesMax.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint("TS" + (i - 5).ToString(), dataPointMax));
                }
                else
                {
                    seriesMax.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint("TS" + (i + 1).ToString(), dataPointMax));
                }
            }
        }

        /// <summary>
        /// Reads the per-cell lifetime voltage minima and maxima, stores them and redraws the two
        /// step lines. InitializeUI calls it only for CAN devices whose revision contains "7".
        /// </summary>
        private void LoadOptionalVoltageData()
        {
            double[] dataMin, dataMax;
            if (isBluetoothMode)
            {
                dataMin = btCom.GetLifetimeMinVoltages() ?? [];
                dataMax = btCom.GetLifetimeMaxVoltages() ?? [];

            }
            else
            {
                // Null replies become empty arrays, which gives an empty chart and an empty stored
                // array.
                dataMin = canCom.GetLifetimeCellVoltageMin() ?? [];
                dataMax = canCom.GetLifetimeCellVoltageMax() ?? [];

            }
            // These arrays feed the nonzero check in LoadImportedData when this data is imported
            // again.
            additionalModeData.LifetimeCellVoltageMax = dataMax;
            additionalModeData.LifetimeCellVoltageMin = dataMin;

            var seriesMax = (LineStepSeries2D)chartLifetimeVoltages.Diagram.Series[1];
            seriesMax.Points.Clear();

            var seriesMin = (LineStepSeries2D)chartLifetimeVoltages.Diagram.Series[0];
            seriesMin.Points.Clear();


            // Unlike the imported view, every element is plotted, zeros included, with categories
            // "1" up to the array length. A 12-element array gives points "1" through "12".
            for (int i = 0; i < dataMax.Length; i++)
            {
                seriesMax.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint((i + 1).ToString(), dataMax[i]));
            }

            for (int i = 0; i < dataMin.Length; i++)
            {
                seriesMin.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint((i + 1).ToString(), dataMin[i]));
            }
        }

        /// <summary>
        /// Only replaces the data reference, so nothing on screen changes until
        /// UpdateUIWithNewLanguage rebuilds the grids. Neither method redraws the charts.
        /// </summary>
        public void SetAdditionalData(AdditionalModeData data)
        {
            additionalModeData = data; 
        }

        /// <summary>
        /// Returns the object the Load methods filled, or the one passed in by import or
        /// SetAdditionalData, so it holds the values of the last completed load.
        /// </summary>
        public AdditionalModeData CollectAdditionalData()
        {
            return additionalModeData;
        }

        /// <summary>
        /// Rebuilds both grids with labels from the current resource dictionaries and values from
        /// additionalModeData, without contacting the device. The charts are left as they are.
        /// </summary>
        public void UpdateUIWithNewLanguage()
        {
            List<CapacityData> capacityCollection = new List<CapacityData>
                {
                    new CapacityData
                    {
                        CapacityName = Application.Current.Resources["DesignCapacity"].ToString(),
                        Value = (int)additionalModeData.designCapacity
                    },
                    new CapacityData
                    {
                        CapacityName = Application.Current.Resources["FullChargeCapacity"].ToString(),
                        Value = (int)additionalModeData.fullChargeCapacity
                    },
                    new CapacityData
                    {
                        CapacityName = Application.Current.Resources["RemainingCapacity"].ToString(),
                        Value = (int)additionalModeData.remainingCapacity
                    }
                };

            capacityDataGrid.ItemsSource = capacityCollection;

            // Every non-Bluetooth mode, import included, gets all nine cycle rows here with zero
            // values kept. The rows use the same resource keys as LoadImportedData.
            if (!isBluetoothMode)
            {
                List<CycleData> cycleCollection = new List<CycleData>
                {
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["DischargeCycle"].ToString(),
                        Value = (int)additionalModeData.DischargeCycles
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["DischargeLerncycle"].ToString(),
                        Value = (int)additionalModeData.DischargeLearningCycles
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["DischargeAfterLerncycle"].ToString(),
                        Value = (int)additionalModeData.DischargeAfterLearning
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["CompletedChargeCycles"].ToString(),
                        Value = (int)additionalModeData.CompletedChargeCycles
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["StartedLoadCycles"].ToString(),
                        Value = (int)additionalModeData.StartedChargeCycles
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["UsingDischarges"].ToString(),
                        Value = (int)additionalModeData.UseDischarges
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["ChargeWithUnderTemperature"].ToString(),
                        Value = (int)additionalModeData.ChargeWithLowTemp
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["ChargeWithNormalTemperature"].ToString(),
                        Value = (int)additionalModeData.ChargeWithNormalTemp
                    },
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["ChargeWithOverTemperature"].ToString(),
                        Value = (int)additionalModeData.ChargeWithHighTemp
                    }
                    
                };
                cycleDataGrid.ItemsSource = cycleCollection;
            }
            else
            {
                // Bluetooth mode keeps its single discharge-cycle row.
                List<CycleData> cycleCollection = new List<CycleData>
                {
                    new CycleData
                    {
                        CycleName = Application.Current.Resources["DischargeCycle"].ToString(),
                        Value = (int)additionalModeData.DischargeCycles
                    }
                };
                cycleDataGrid.ItemsSource = cycleCollection;
            }


        }
    }
}
