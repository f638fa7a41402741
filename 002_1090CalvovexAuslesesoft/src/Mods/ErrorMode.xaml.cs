/*
 * A user control that shows a pack's error counters in a grid, filled from the CAN link, the
 * Bluetooth link or imported rows, depending on which constructor built it. ReadErrorButton_Click
 * holds the app's wait mode and a five-second cooldown, then calls LoadErrorLog. LoadErrorLog
 * refills errorDisplayItems, rebinds the grid and takes the column headers from application
 * resources. Clearing asks for a password through PasswordDialog and, only on the CAN link, wipes
 * device memory and empties the grid. GetErrorList and GetErrorStatus pass the rows and the read
 * flag to other code.
 */
using _1090_Calvovex_Auslesesoft.Communication;
using _1090_Calvovex_Auslesesoft.IniConfig;
using _1090_Calvovex_Auslesesoft.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ComboBox = DevExpress.Xpf.Editors.ComboBoxEdit;
using ListBoxItem = System.Windows.Controls.ListBoxItem;


namespace _1090_Calvovex_Auslesesoft.Mods
{
    /// <summary>
    /// Interaction logic for ErrorMode.xaml
    /// </summary>
    public partial class ErrorMode : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set only by the CAN constructor and used when isBluetoothMode is false.
        /// </summary>
        private CanCom canCom;
        /// <summary>
        /// Rows passed to the import constructor, which LoadImportedErrorLog copies into
        /// errorDisplayItems.
        /// </summary>
        private List<ErrorDisplayItem> importedErrorData = new List<ErrorDisplayItem>();
        /// <summary>
        /// Backs the grid's ItemsSource. LoadErrorLog clears and refills this same list and sets it
        /// on the grid anew.
        /// </summary>
        private List<ErrorDisplayItem> errorDisplayItems = new List<ErrorDisplayItem>();


        /// <summary>
        /// Set only by the Bluetooth constructor and used by the Bluetooth branch of LoadErrorLog.
        /// </summary>
        private BluetoothCom btCom;
        private bool isBluetoothMode;
        private bool isLoading;
        /// <summary>
        /// True only after the import constructor, and it stops GetErrorList from reading a device.
        /// </summary>
        private bool isImportMode;
        /// <summary>
        /// Starts at MinValue, so the cooldown never holds back the first read.
        /// </summary>
        private DateTime lastReadTime = DateTime.MinValue;
        private readonly TimeSpan readCooldown = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Set true once LoadErrorLog adds a row. A clear that passes the password check sets it
        /// false again on either link.
        /// </summary>
        public bool isReaded = false;
        /// <summary>
        /// CAN link: headers and the Clear button stay off until a read returns rows.
        /// </summary>
        public ErrorMode(CanCom canCom)
        {
            InitializeComponent();
            this.canCom = canCom;
            isBluetoothMode = false;
            ClearErrorButton.IsEnabled = false;
            ClearErrorButton.Visibility = Visibility.Visible;
            ErrorLogDataGrid.HeadersVisibility = DataGridHeadersVisibility.None;
        }

        /// <summary>
        /// Bluetooth link: the Clear button is hidden, because ClearErrorButton_Click clears memory
        /// only through canCom.
        /// </summary>
        public ErrorMode(BluetoothCom btCom)
        {
            InitializeComponent();
            this.btCom = btCom;
            isBluetoothMode = true;
            ClearErrorButton.IsEnabled = false;
            ClearErrorButton.Visibility = Visibility.Collapsed;
            ErrorLogDataGrid.HeadersVisibility = DataGridHeadersVisibility.None;
        }

        /// <summary>
        /// Import: Read is disabled and the rows are shown at once. No link object is set, so
        /// GetErrorList skips LoadErrorLog here.
        /// </summary>
        public ErrorMode(List<ErrorDisplayItem> errorData)
        {
            InitializeComponent();
            importedErrorData = errorData;
            isImportMode = true;
            ReadErrorButton.IsEnabled = false;
            isBluetoothMode = false;
            ClearErrorButton.IsEnabled = false;
            ClearErrorButton.Visibility = Visibility.Collapsed;
            ErrorLogDataGrid.HeadersVisibility = DataGridHeadersVisibility.None;
            LoadImportedErrorLog();
        }

        private void ReadErrorButton_Click(object sender, RoutedEventArgs e)
        {
            // A click that comes while a wait is in progress is dropped.
            if (App.IsWaiting)
                return;

            App.StartWaitMode();
            // Inside the cooldown the wait mode is ended again and the click ignored. For example,
            // a read that finished at time t blocks clicks until t plus 5 seconds.
            if (DateTime.Now - lastReadTime < readCooldown)
            {
                App.StopWaitMode();
                return;
            }

            // isLoading is true only while LoadErrorLog runs, so this blocks a second load from
            // starting in the middle of one.
            if (!isLoading)
            {
                LoadErrorLog();
                // Stamped after LoadErrorLog returns, so the cooldown counts from the end of the
                // read.
                lastReadTime = DateTime.Now;
            }
            App.StopWaitMode();

        }

        private void LoadImportedErrorLog()
        {
            // Null or empty imports leave the grid unbound and its headers hidden.
            if (importedErrorData == null || importedErrorData.Count == 0)
            {
                return;
            }

            // Each header falls back to English text when the resource is missing.
            string errorCodeHeader = Application.Current.Resources["ErrorCodeHeader"]?.ToString() ?? "Error Code";
            string descriptionHeader = Application.Current.Resources["DescriptionHeader"]?.ToString() ?? "Description";
            string counterHeader = Application.Current.Resources["CounterHeader"]?.ToString() ?? "Counter";
            string statusHeader = Application.Current.Resources["StatusHeader"]?.ToString() ?? "Status";


            // A fresh list, so the grid never holds the imported list itself.
            errorDisplayItems = new List<ErrorDisplayItem>();

            foreach (var item in importedErrorData)
            {
                // Each item is copied with RowColor recomputed: red for any counter above zero,
                // gray otherwise, whatever color the import carried.
                errorDisplayItems.Add(new ErrorDisplayItem
                {
                    ErrorCode = item.ErrorCode,
                    Description = item.Description,
                    Counter = item.Counter,
                    Status = item.Status,
                    RowColor = item.Counter > 0 ? System.Drawing.Brushes.Red : System.Drawing.Brushes.Gray
                });
            }

            ErrorLogDataGrid.ItemsSource = errorDisplayItems;
            // Headers are set by index, so the grid must define at least four columns in this
            // order.
            ErrorLogDataGrid.Columns[0].Header = errorCodeHeader;
            ErrorLogDataGrid.Columns[1].Header = descriptionHeader;
            ErrorLogDataGrid.Columns[2].Header = counterHeader;
            ErrorLogDataGrid.Columns[3].Header = statusHeader;

            ErrorLogDataGrid.HeadersVisibility = DataGridHeadersVisibility.Column;
            // Clear stays off for imported rows, as there is no device to clear.
            ClearErrorButton.IsEnabled = false;
        }

        /// <summary>
        /// Runs on the calling thread. While it runs, the Read button is disabled and isLoading is
        /// true.
        /// </summary>
        public void LoadErrorLog()
        {
            // Old rows are dropped first, so each call shows only what this read returns.
            errorDisplayItems.Clear();
            ReadErrorButton.IsEnabled = false;
            isLoading = true;
            // Status texts come from resources with English fallbacks, and a colored circle is put
            // in front of them below.
            string activeStatus = (Application.Current.Resources["ActiveStatus"]?.ToString() ?? "Active");
            string inactiveStatus = (Application.Current.Resources["InactiveStatus"]?.ToString() ?? "Inactive");
            string errorCodeHeader = Application.Current.Resources["ErrorCodeHeader"]?.ToString() ?? "Error Code";
            string descriptionHeader = Application.Current.Resources["DescriptionHeader"]?.ToString() ?? "Description";
            string counterHeader = Application.Current.Resources["CounterHeader"]?.ToString() ?? "Counter";
            string statusHeader = Application.Current.Resources["StatusHeader"]?.ToString() ?? "Status";

            if (!isBluetoothMode)
            {
                // A CAN row whose code or counter does not parse gets 0, and IsActive counts only
                // when it parses as true.
                foreach (DataRow row in canCom.MergeErrorData().Rows)
                {
                    var description = row["Beschreibung"]?.ToString();
                    int errorCode = int.TryParse(row["Errorcode"]?.ToString(), out var code) ? code : 0;
                    int counter = int.TryParse(row["CounterValue"]?.ToString(), out var count) ? count : 0;
                    bool isActive = bool.TryParse(row["IsActive"]?.ToString(), out var active) && active;

                    // Only codes that have occurred are listed, and a row with counter 0 is
                    // skipped. For example, counter "3" with IsActive "False" gives a gray row
                    // with the inactive status.
                    if (counter > 0)
                    {
                        isReaded = true;
                        errorDisplayItems.Add(new ErrorDisplayItem
                        {
                            ErrorCode = errorCode,
                            Description = description,
                            Counter = counter,
                            Status = isActive ? "🔴 " + activeStatus : "⚪ " + inactiveStatus,
                            RowColor = isActive ? System.Drawing.Brushes.Red : System.Drawing.Brushes.Gray
                        });
                    }
                }
            }
            else
            {
                // Every Bluetooth row is kept, even with counter 0. Rows are numbered from 1 in
                // table order, because no code column is read.
                DataTable errorData = btCom.GetErrorCounter();
                errorDisplayItems.Clear();
                ErrorLogDataGrid.ItemsSource = null;
                int errorCode = 1;
                foreach (DataRow row in errorData.Rows)
                {
                    var description = row["Beschreibung"]?.ToString();
                    int counter = int.TryParse(row["CounterValue"]?.ToString(), out var count) ? count : 0;
                    // Active needs both the exact text "Active" and a counter above zero, so an
                    // "Active" row with counter 0 shows as inactive.
                    bool isActive = (row["Status"]?.ToString() == "Active") && counter > 0;
                    ErrorLogDataGrid.ItemsSource = errorDisplayItems;
                    isReaded = true;
                    // Color here follows the counter alone, so an inactive row with counter 2 is
                    // still red, unlike in the CAN branch.
                    errorDisplayItems.Add(new ErrorDisplayItem
                    {
                        ErrorCode = errorCode,
                        Description = description,
                        Counter = counter,
                        Status = isActive ? "🔴 " + activeStatus : "⚪ " + inactiveStatus,
                        RowColor = counter > 0 ? System.Drawing.Brushes.Red : System.Drawing.Brushes.Gray
                    });
                    errorCode++;
                    isActive = false;
                }

            }
            // Detached first: the same refilled list set again would raise no change, and the grid
            // would keep showing the rows of the last read.
            ErrorLogDataGrid.ItemsSource = null;
            ErrorLogDataGrid.ItemsSource = errorDisplayItems;
            ErrorLogDataGrid.Columns[0].Header = errorCodeHeader;
            ErrorLogDataGrid.Columns[1].Header = descriptionHeader;
            ErrorLogDataGrid.Columns[2].Header = counterHeader;
            ErrorLogDataGrid.Columns[3].Header = statusHeader;
            // With no rows, the headers are hidden and Clear stays disabled.
            ErrorLogDataGrid.HeadersVisibility = errorDisplayItems.Any() ? DataGridHeadersVisibility.Column : DataGridHeadersVisibility.None;
            ClearErrorButton.IsEnabled = errorDisplayItems.Any();
            ReadErrorButton.IsEnabled = true;
            isLoading = false;
        }

        /// <summary>
        /// Clearing needs a confirmed dialog and a typed text equal to the ini password followed by
        /// today's date.
        /// </summary>
        private void ClearErrorButton_Click(object sender, RoutedEventArgs e)
        {
            var passwordDialog = new PasswordDialog();
            if (passwordDialog.ShowDialog() == true)
            {
                // The format gives two digits each for day, month and year; dropping the colons
                // leaves six digits matching the example below. Invariant, so that ':' stays a
                // colon and the year is the Gregorian one under any culture.
                string dateString = DateTime.Now.ToString("dd:MM:yy", System.Globalization.CultureInfo.InvariantCulture).Replace(":", "");
                //Password is ClearErrorPassword of config.ini (default Calvovex) then Date of the day e.g. Calvovex010520
                string expectedPassword = new IniHandle("config.ini").ClearErrorPassword + dateString;
                // Check password
                if (passwordDialog.Password == expectedPassword) // Use ==
                {
                    // The read flag is reset on both links, but only the CAN link clears memory
                    // and empties the grid.
                    isReaded = false;
                    if (!isBluetoothMode)
                    {
                        // Device memory is cleared first. The grid rows are then dropped without
                        // another read.
                        canCom.ClearErrorMemory();
                        ErrorLogDataGrid.ItemsSource = null;
                        ErrorLogDataGrid.HeadersVisibility = DataGridHeadersVisibility.None;
                        ClearErrorButton.IsEnabled = false;
                        errorDisplayItems.Clear();
                        MessageBox.Show((string)Application.Current.Resources["ErrorMemoryCleared"],
                                      (string)Application.Current.Resources["SuccessMessage"],
                                      MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    // A wrong password shows an error and leaves memory and grid as they were.
                    MessageBox.Show((string)Application.Current.Resources["PasswordFailed"],
                                  (string)Application.Current.Resources["ErrorMemoryNotCleared"],
                                  MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // Clear focus to prevent unintended behavior
                Keyboard.ClearFocus();
            }

        }

        /// <summary>
        /// Tells whether a read has listed rows since the last clear.
        /// </summary>
        public bool GetErrorStatus()
        {
            return isReaded;
        }

        /// <summary>
        /// Reloads from the device first, so the returned list reflects a fresh read; after an
        /// import it returns the imported rows.
        /// </summary>
        public List<ErrorDisplayItem> GetErrorList()
        {
            if (!isImportMode) LoadErrorLog();
            return errorDisplayItems;
        }
    }
}
