using System;
using System.Diagnostics;

namespace BrineTro.Public_Static_Classes
{
    /// <summary>
    /// Writes library events to the Windows event log.
    /// </summary>
    public static class Omni_Class_Logging
    {
        /// <summary>
        /// Writes Message with EventID to the Application log of this computer under the source
        /// "BrineTro", with the sender's type name in front of the text. IsLocalhost is taken as
        /// the callers pass it on; the entry is always written on this computer. Where the event
        /// log throws (no event log, or the source cannot be registered without admin rights),
        /// the entry goes to Trace instead, so logging never throws.
        /// </summary>
        public static void OEventLogEntry(object sender, int EventID, string Message, EventTyp eventTyp, bool IsLocalhost)
        {
            string str_Text = (sender == null ? "" : sender.GetType().Name + ": ") + Message;

            try
            {
                EventLog.WriteEntry("BrineTro", str_Text, ToEventLogEntryType(eventTyp), EventID);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(eventTyp + " " + EventID + ": " + str_Text + " [event log: " + ex.Message + "]");
            }
        }

        /// <summary>
        /// EventTyp has the same names as EventLogEntryType, but other values (0 to 4 against
        /// 1, 2, 4, 8, 16), so it is mapped by name.
        /// </summary>
        private static EventLogEntryType ToEventLogEntryType(EventTyp eventTyp)
        {
            switch (eventTyp)
            {
                case EventTyp.Warning: return EventLogEntryType.Warning;
                case EventTyp.Information: return EventLogEntryType.Information;
                case EventTyp.SuccessAudit: return EventLogEntryType.SuccessAudit;
                case EventTyp.FailureAudit: return EventLogEntryType.FailureAudit;
                default: return EventLogEntryType.Error;
            }
        }
    }
}
