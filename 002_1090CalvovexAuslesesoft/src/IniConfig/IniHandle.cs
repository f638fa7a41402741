/*
 * Reads an INI-style settings file into one PackConfig per bracketed section, plus two general
 * values, and writes a default file first when none exists. The constructor runs in a fixed order:
 * it creates the file if it is missing, then LoadPackConfig and LoadGeneralSettings each read the
 * whole file in their own pass. Pack sections are keyed by their section name. [General] feeds
 * TolerancePercent and ClearErrorPassword, which keep their initial values when their keys are
 * absent. GetToleranceForCapacity turns the stored percentage into an absolute amount for a given
 * capacity.
 */
using _1090_Calvovex_Auslesesoft.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace _1090_Calvovex_Auslesesoft.IniConfig
{
    public class IniHandle
    {
        /// <summary>
        /// This is a percentage, not a fraction, so 1.0 means one percent. Only a Tolerance key
        /// under [General] replaces it, and GetToleranceForCapacity divides it by 100.
        /// </summary>
        public double TolerancePercent { get; private set; } = 1.0;

        /// <summary>
        /// Fixed part of the password that clears the error memory; the date of the day follows it.
        /// Key ClearErrorPassword in [General]; without it the built-in default stays.
        /// </summary>
        public string ClearErrorPassword { get; private set; } = "Calvovex";


        /// <summary>
        /// A file that cannot be read or a value that fails to parse throws out of the constructor,
        /// so no partly loaded handle is returned.
        /// </summary>
        public IniHandle(string filePath)
        {
           

            // A missing file is written with defaults before loading, so the two reads below have
            // a file to open.
            if (!File.Exists(filePath))
            {
                CreateDefaultIniFile(filePath);
            }

            // Packs load before the general settings, and a parse error in the pack pass stops the
            // constructor before the tolerance or password is read.
            packConfigs = LoadPackConfig(filePath);
            LoadGeneralSettings(filePath);

            
        }
        /// <summary>
        /// Set once in the constructor, this maps each non-General section name to the config built
        /// from its keys.
        /// </summary>
        private Dictionary<string, PackConfig> packConfigs;

        /// <summary>
        /// Returns the held dictionary itself, so a change a caller makes to it is seen by every
        /// later caller.
        /// </summary>
        public Dictionary<string, PackConfig> GetPackConfigs()
        {
            return packConfigs;
        }


        /// <summary>
        /// Each key line goes to the config created by the most recent non-General header. Lines
        /// before the first such header are skipped because currentConfig is still null.
        /// </summary>
        private Dictionary<string, PackConfig> LoadPackConfig( string filePath)
        {
            Dictionary<string, PackConfig> packConfigs = new Dictionary<string, PackConfig>();
            PackConfig currentConfig = null;
            string currentSection = null;

            string[] lines = File.ReadAllLines(filePath);
            foreach (string rawLine in lines)
            {
                string line = rawLine.Trim();

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Trim strips every leading and trailing bracket, so "[[12S6P]]" also yields
                    // "12S6P".
                    currentSection = line.Trim('[', ']');
                    if (currentSection != "General")
                    {
                        currentConfig = new PackConfig();
                        // The indexer overwrites, so a repeated section name keeps only the fresh
                        // config started at its last occurrence.
                        packConfigs[currentSection] = currentConfig;
                    }
                }
                else if (line.Contains("=") && currentConfig != null)
                {
                    string[] keyValue = line.Split('=');
                    // Only lines with exactly one '=' are used. "A=B=C" splits into three parts
                    // and is skipped.
                    if (keyValue.Length == 2)
                    {
                        string key = keyValue[0].Trim();
                        string value = keyValue[1].Trim();

                        // Keys not listed here have no effect. A listed key whose value does not
                        // parse throws FormatException.
                        switch (key)
                        {
                            case "DesignCapacity":
                                // Decimals are read with the invariant culture, so "46.4" parses
                                // as 46.4 whatever the machine's locale.
                                currentConfig.DesignCapacity = double.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "DeviceName":
                                currentConfig.DeviceName = value;
                                break;
                            case "CellCount":
                                // CellCount is read with int.Parse, so a decimal value such as
                                // "14.0" throws.
                                currentConfig.CellCount = int.Parse(value);
                                break;
                            case "VoltageCellMin":
                                currentConfig.VoltageCellMin = double.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "VoltageCellMax":
                                currentConfig.VoltageCellMax = double.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "MaxChargeVoltage":
                                currentConfig.MaxChargeVoltage = double.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "MinChargeVoltage":
                                currentConfig.MinChargeVoltage = double.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "TemperatureMin":
                                currentConfig.TemperatureMin = double.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "TemperatureMax":
                                currentConfig.TemperatureMax = double.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "CurrentMin":
                                currentConfig.CurrentMin = double.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "CurrentMax":
                                currentConfig.CurrentMax = double.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "ToleranceFet":
                                currentConfig.ToleranceFet = double.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "ToleranceCellVoltage":
                                currentConfig.ToleranceCellVoltage = double.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "ToleranceCellTemp":
                                currentConfig.ToleranceCellTemp = double.Parse(value, CultureInfo.InvariantCulture);
                                break;

                        }
                    }
                }
            }

            return packConfigs;
        }

        /// <summary>
        /// A second pass over the file that only reacts inside [General]; any other header switches
        /// it off. If [General] appears more than once, all occurrences count and the last value
        /// read wins.
        /// </summary>
        private void LoadGeneralSettings(string filePath)
        {
            string[] lines = File.ReadAllLines(filePath);
            bool inGeneralSection = false;

            foreach (string rawLine in lines)
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inGeneralSection = line.Trim('[', ']') == "General";
                }
                else if (inGeneralSection && line.Contains("="))
                {
                    string[] keyValue = line.Split('=');
                    // The exactly-one-'=' rule from the pack loader applies here too, and keys
                    // other than these two are ignored.
                    if (keyValue.Length == 2 && keyValue[0].Trim() == "Tolerance")
                    {
                        // "Tolerance=2.5" sets TolerancePercent to 2.5, meaning 2.5 percent.
                        TolerancePercent = double.Parse(keyValue[1].Trim(), CultureInfo.InvariantCulture);
                    }
                    else if (keyValue.Length == 2 && keyValue[0].Trim() == "ClearErrorPassword")
                    {
                        ClearErrorPassword = keyValue[1].Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Writes [General] with only Tolerance, followed by three pack sections.
        /// ClearErrorPassword is not written, so its built-in default stays in effect until the key
        /// is added to the file.
        /// </summary>
        private void CreateDefaultIniFile(string filePath)
        {
            var sb = new System.Text.StringBuilder();

            sb.AppendLine("[General]");
            sb.AppendLine("Tolerance=1.0");   // 1% default tolerance

            sb.AppendLine();
            sb.AppendLine("[14S16P]");
            sb.AppendLine("DeviceName=14S16P");
            sb.AppendLine("CellCount=14");
            sb.AppendLine("DesignCapacity=46.4");
            sb.AppendLine("VoltageCellMin=2.5");
            sb.AppendLine("VoltageCellMax=4.25");
            sb.AppendLine("MaxChargeVoltage=58.8");
            sb.AppendLine("MinChargeVoltage=39.2");
            sb.AppendLine("TemperatureMin=-20");
            sb.AppendLine("TemperatureMax=65");
            sb.AppendLine("CurrentMin=-150");
            sb.AppendLine("CurrentMax=6.0");
            sb.AppendLine("ToleranceFet=3.0");
            sb.AppendLine("ToleranceCellVoltage=0.1");
            sb.AppendLine("ToleranceCellTemp=0.1");

            sb.AppendLine();
            sb.AppendLine("[12S6P]");
            sb.AppendLine("DeviceName=12S6P");
            sb.AppendLine("CellCount=12");
            sb.AppendLine("DesignCapacity=19.0");
            sb.AppendLine("VoltageCellMin=2.8");
            sb.AppendLine("VoltageCellMax=4.25");
            sb.AppendLine("MaxChargeVoltage=50.4");
            sb.AppendLine("MinChargeVoltage=36.0");
            sb.AppendLine("TemperatureMin=-20");
            sb.AppendLine("TemperatureMax=60");
            sb.AppendLine("CurrentMin=-50");
            sb.AppendLine("CurrentMax=5.0");
            sb.AppendLine("ToleranceFet=3.0");
            sb.AppendLine("ToleranceCellVoltage=0.1");
            sb.AppendLine("ToleranceCellTemp=0.1");

            sb.AppendLine();
            sb.AppendLine("[12S6P_Bluetooth]");
            sb.AppendLine("DeviceName=Akku71.01-OS12P6");
            sb.AppendLine("CellCount=12");
            sb.AppendLine("DesignCapacity=19.0");
            sb.AppendLine("VoltageCellMin=2.8");
            sb.AppendLine("VoltageCellMax=4.25");
            sb.AppendLine("MaxChargeVoltage=50.4");
            sb.AppendLine("MinChargeVoltage=36.0");
            sb.AppendLine("TemperatureMin=-20");
            sb.AppendLine("TemperatureMax=60");
            sb.AppendLine("CurrentMin=-50");
            sb.AppendLine("CurrentMax=5.0");
            sb.AppendLine("ToleranceFet=3.0");
            sb.AppendLine("ToleranceCellVoltage=0.1");
            sb.AppendLine("ToleranceCellTemp=0.1");

            // WriteAllText creates the file with the built content, and the constructor calls this
            // only when the file was missing.
            File.WriteAllText(filePath, sb.ToString());
        }

        /// <summary>
        /// Returns the tolerance in the capacity's own unit. With the default 1.0 percent, a
        /// capacity of 46.4 gives 46.4 × (1.0 / 100) = 0.464. Zero or negative capacities go
        /// through the same formula unchanged.
        /// </summary>
        public double GetToleranceForCapacity(double designCapacity)
        {
            return designCapacity * (TolerancePercent / 100.0);
        }

    }
}
