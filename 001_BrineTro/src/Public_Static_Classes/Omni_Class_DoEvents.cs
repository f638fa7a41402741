using System.Windows.Threading;

namespace BrineTro.Public_Static_Classes
{
    /// <summary>
    /// Lets the WPF dispatcher of the current thread run the work queued so far, for callers that
    /// wait in a loop (a DispatcherTimer of the same thread can tick meanwhile).
    /// </summary>
    public static class Omni_Class_DoEvents
    {
        /// <summary>
        /// Queues a frame end at Background priority and pushes the frame, so everything queued
        /// with a higher or the same priority runs first, then the call returns. On a thread
        /// without a dispatcher one is created; its queue holds only the frame end, so the call
        /// returns at once and a wait loop keeps polling its flag.
        /// </summary>
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrame(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }
}
