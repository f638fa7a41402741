// Stand-in for WPF's System.Windows.Application in the tests: BluetoothCom reads only
// Application.Current.Resources[key] (texts of its error counters); a missing key gives null, as in WPF.
namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; } = new Application();

        public System.Collections.Hashtable Resources { get; } = new System.Collections.Hashtable();
    }
}
