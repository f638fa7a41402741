/*
 * Single-instance WPF startup that registers a click blocker on every window, enforces one running
 * copy through a named mutex, sets an advanced-mode flag from a marker file, and applies the
 * Win11Light theme. StartWaitMode and StopWaitMode share the static IsWaiting flag with the click
 * blocker, so calls must pair up; StopWaitMode first lets queued UI work finish before clicks come
 * back.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Core;

namespace _1090_Calvovex_Auslesesoft
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held in a static field for the whole run so the named mutex stays owned while this
        /// instance lives.
        /// </summary>
        private static Mutex mutex;
        public static bool IsWaiting { get; private set; } = false;

        /// <summary>
        /// Theme preloading must be allowed before any DevExpress control is created, which is why
        /// it sits in the static constructor.
        /// </summary>
        static App()
        {
            CompatibilitySettings.AllowThemePreload = true;
        }


        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Register a global PreviewMouseDown event handler
            EventManager.RegisterClassHandler(typeof(Window), UIElement.PreviewMouseDownEvent,
                                               new MouseButtonEventHandler(PreventClicksWhileWaiting), true);

            // The handler is registered with handledEventsToo set to true, so it sees mouse
            // presses on any window even after other code has handled them.
            bool createdNew;
            mutex = new Mutex(true, "CalvovexBatteryDiagnostic", out createdNew);

            if (!createdNew)
            {
                // App is already running, show a message and exit
                MessageBox.Show("App is already running!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                Current.Shutdown();
                return;
            }

            // If the marker file exists but lacks the text, AdvancedMode is left unset rather than
            // false.
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DevExpress", "DevExpress.Xpf.Themes.Office2016ColorfulSE.dat");

            if (File.Exists(filePath))
            {
                string content = File.ReadAllText(filePath);
                if (content.Contains("ADVANCED_MODE_ACTIVATED"))
                {
                    Application.Current.Properties["AdvancedMode"] = true;
                }
            }
            else
            {
                Application.Current.Properties["AdvancedMode"] = false;
            }
        
            await ThemeManager.PreloadThemeResourceAsync("Win11Light");
            ApplicationThemeHelper.ApplicationThemeName = "Win11Light";
        }

        /// <summary>
        /// Marking the tunnelling preview event handled keeps ordinary mouse handlers below the
        /// window from reacting while the app is waiting.
        /// </summary>
        private void PreventClicksWhileWaiting(object sender, MouseButtonEventArgs e)
        {
            if (IsWaiting)
            {
                e.Handled = true; // Block all clicks if waiting
            }
        }

        public static void StartWaitMode()
        {
            IsWaiting = true;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public static void StopWaitMode()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Ensure UI updates before switching back to Default cursor
                FlushUIQueue();

                IsWaiting = false;
                Mouse.OverrideCursor = null;
            });
        }

        /// <summary>
        /// Pushes a nested frame that exits only once a Background-priority callback runs, so
        /// pending higher-priority work such as rendering and input is processed first.
        /// </summary>
        private static void FlushUIQueue()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrame(object f)
        {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }

    }
}
