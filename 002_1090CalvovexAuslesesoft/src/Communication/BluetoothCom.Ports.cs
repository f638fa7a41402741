using System.Management;
using System.Text.RegularExpressions;

namespace _1090_Calvovex_Auslesesoft.Communication
{
    public partial class BluetoothCom
    {
        /// <summary>
        /// COM-Ports, die Windows dem Bluetooth-Gerät mit dieser Adresse gegeben hat (SPP). Gesucht wird
        /// in Win32_PnPEntity: die DeviceID eines Bluetooth-COM-Ports enthält die Geräteadresse
        /// (z.B. BTHENUM\{00001101-...}_...\...&001122AABBCC_C00000000), der Name endet auf "(COMx)".
        /// </summary>
        private string[] GetComPortsForDevice(string bluetoothAddress)
        {
            List<string> comPorts = new List<string>();
            string address = bluetoothAddress.Replace(":", "").Replace("-", "").ToUpperInvariant();

            using (var searcher = new ManagementObjectSearcher(
                "SELECT Name, DeviceID FROM Win32_PnPEntity WHERE Name LIKE '%(COM%' AND DeviceID LIKE 'BTHENUM%'"))
            {
                foreach (ManagementBaseObject entity in searcher.Get())
                {
                    string deviceId = entity["DeviceID"]?.ToString()?.ToUpperInvariant() ?? "";
                    Match port = Regex.Match(entity["Name"]?.ToString() ?? "", @"\((COM\d+)\)");
                    if (deviceId.Contains(address) && port.Success && !comPorts.Contains(port.Groups[1].Value))
                    {
                        comPorts.Add(port.Groups[1].Value);
                    }
                }
            }
            return comPorts.ToArray();
        }
    }
}
