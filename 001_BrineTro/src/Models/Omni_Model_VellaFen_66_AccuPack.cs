/*
 * Holds the runtime state of one pack record: identity and presence flags, status codes, WLAN
 * details, electrical readings, error and history lists, and a long run of step flags and
 * counters. There is no logic, and each property reads or writes one backing field, with
 * pub_dt_Cup_Status_Last_Change backed by pri_dt_Pack_Status_Last_Change. On a fresh instance
 * every boolean is false, every number is 0, each initialised string is "" and both lists are
 * empty, until other code sets them.
 */
using System;
using System.Collections.Generic;

namespace BrineTro.Models
{
    /// <summary>
    /// All state is mutable and no member takes a lock, so any coordination between concurrent
    /// writers has to happen in the callers.
    /// </summary>
    public class Omni_Model_VellaFen_66_AccuPack
    {
        int pri_int_Cup_ID;
        public int pub_int_Cup_ID
        { set { pri_int_Cup_ID = value; } get { return pri_int_Cup_ID; } }

        /// <summary>
        /// Exists and IsDummy are independent flags; nothing prevents both from being true or both
        /// false.
        /// </summary>
        bool pri_bool_Exists;
        public bool pub_bool_Exists
        { set { pri_bool_Exists = value; } get { return pri_bool_Exists; } }

        bool pri_bool_IsDummy;
        public bool pub_bool_IsDummy
        { set { pri_bool_IsDummy = value; } get { return pri_bool_IsDummy; } }

        /// <summary>
        /// This field is the only storage for pub_dt_Cup_Status_Last_Change below, and it holds
        /// DateTime.MinValue until first set.
        /// </summary>
        private DateTime pri_dt_Pack_Status_Last_Change;

        /// <summary>
        /// Pack status is unsigned while cup status is signed, so neither code can be assigned to
        /// the other without a cast.
        /// </summary>
        uint pri_uint_Pack_Status;
        public uint pub_uint_Pack_Status
        { set { pri_uint_Pack_Status = value; } get { return pri_uint_Pack_Status; } }

        int pri_int_Cup_Status;
        public int pub_int_Cup_Status
        { set { pri_int_Cup_Status = value; } get { return pri_int_Cup_Status; } }

        /// <summary>
        /// Reads and writes pri_dt_Pack_Status_Last_Change, so renaming either this property or
        /// that field must keep the link intact.
        /// </summary>
        public DateTime pub_dt_Cup_Status_Last_Change
        { set { pri_dt_Pack_Status_Last_Change = value; } get { return pri_dt_Pack_Status_Last_Change; } }

        bool pri_bool_WLAN_Computer_Request;
        public bool pub_bool_WLAN_Computer_Request
        { set { pri_bool_WLAN_Computer_Request = value; } get { return pri_bool_WLAN_Computer_Request; } }

        bool pri_bool_WLAN_Computer_Present;
        public bool pub_bool_WLAN_Computer_Present
        { set { pri_bool_WLAN_Computer_Present = value; } get { return pri_bool_WLAN_Computer_Present; } }

        int pri_int_WLAN_Version;
        public int pub_int_WLAN_Version
        { set { pri_int_WLAN_Version = value; } get { return pri_int_WLAN_Version; } }

        int pri_int_SPSN;
        public int pub_int_SPSN
        { set { pri_int_SPSN = value; } get { return pri_int_SPSN; } }
        /// <summary>
        /// The string fields in this class start as "", so a new instance returns empty text for
        /// the CAN ID, error description, IP address, SSID and WLAN firmware instead of null.
        /// </summary>
        private string pri_str_CAN_ID = "";
        public string pub_str_CAN_ID
        { set { pri_str_CAN_ID = value; } get { return pri_str_CAN_ID; } }

        /// <summary>
        /// Voltage and current are doubles stored as given, with no unit or range applied here.
        /// </summary>
        double pri_double_Voltage;
        public double pub_double_Voltage
        { set { pri_double_Voltage = value; } get { return pri_double_Voltage; } }

        double pri_double_Current;
        public double pub_double_Current
        { set { pri_double_Current = value; } get { return pri_double_Current; } }

        /// <summary>
        /// A byte holds 0 to 255, and adding past 255 in unchecked code wraps to 0, so any counting
        /// done by callers has to respect that range.
        /// </summary>
        byte pri_byte_Daycounter;
        public byte pub_byte_Daycounter
        { set { pri_byte_Daycounter = value; } get { return pri_byte_Daycounter; } }

        int pri_int_Remaining_Time;
        public int pub_int_Remaining_Time
        { set { pri_int_Remaining_Time = value; } get { return pri_int_Remaining_Time; } }

        int pri_int_NTC_Temperatur;
        public int pub_int_NTC_Temperatur
        { set { pri_int_NTC_Temperatur = value; } get { return pri_int_NTC_Temperatur; } }

        /// <summary>
        /// The two cell voltages are stored as ints, separate from the double pub_double_Voltage;
        /// any scaling between them is left to other code.
        /// </summary>
        int pri_int_Unfiltered_Cell_Voltage_1;
        public int pub_int_Unfiltered_Cell_Voltage_1
        { set { pri_int_Unfiltered_Cell_Voltage_1 = value; } get { return pri_int_Unfiltered_Cell_Voltage_1; } }

        int pri_int_Unfiltered_Cell_Voltage_2;
        public int pub_int_Unfiltered_Cell_Voltage_2
        { set { pri_int_Unfiltered_Cell_Voltage_2 = value; } get { return pri_int_Unfiltered_Cell_Voltage_2; } }

        bool pri_bool_IsCharging;
        public bool pub_bool_IsCharging
        { set { pri_bool_IsCharging = value; } get { return pri_bool_IsCharging; } }

        int pri_int_CC;
        public int pub_int_CC
        { set { pri_int_CC = value; } get { return pri_int_CC; } }

        int pri_int_LF;
        public int pub_int_LF
        { set { pri_int_LF = value; } get { return pri_int_LF; } }

        int pri_int_NC;
        public int pub_int_NC
        { set { pri_int_NC = value; } get { return pri_int_NC; } }

        /// <summary>
        /// These hold only the current error code and attempt; the list of
        /// Omni_Model_VellaFen_66_Error entries below holds further entries only if callers add
        /// them.
        /// </summary>
        int pri_int_ErrorCode;
        public int pub_int_ErrorCode
        { set { pri_int_ErrorCode = value; } get { return pri_int_ErrorCode; } }

        int pri_int_ErrorAttempt;
        public int pub_int_ErrorAttempt
        { set { pri_int_ErrorAttempt = value; } get { return pri_int_ErrorAttempt; } }

        /// <summary>
        /// Both lists are created with the instance, so callers can Add without a null check,
        /// though the setters still allow a list to be replaced or set to null.
        /// </summary>
        public List<Omni_Model_VellaFen_66_Error> pub_list_Omni_Model_VellaFen_66_Error
        { get; set; } = new List<Omni_Model_VellaFen_66_Error>();

        public List<Omni_Model_VellaFen_66_History> pub_list_Omni_Model_VellaFen_66_History
        { get; set; } = new List<Omni_Model_VellaFen_66_History>();
        private string pri_str_ErrorCodeDescription = "";
        public string pub_str_ErrorCodeDescription
        { set { pri_str_ErrorCodeDescription = value; } get { return pri_str_ErrorCodeDescription; } }

        bool pri_bool_AccuLink_Test_Done;
        public bool pub_bool_AccuLink_Test_Done
        { set { pri_bool_AccuLink_Test_Done = value; } get { return pri_bool_AccuLink_Test_Done; } }

        int pri_int_WLAN_Reach_Attempt;
        public int pub_int_WLAN_Reach_Attempt
        { set { pri_int_WLAN_Reach_Attempt = value; } get { return pri_int_WLAN_Reach_Attempt; } }

        int pri_int_Lmd;
        public int pub_int_Lmd
        { set { pri_int_Lmd = value; } get { return pri_int_Lmd; } }

        private string pri_str_IP_Address = "";
        public string pub_str_IP_Address
        { set { pri_str_IP_Address = value; } get { return pri_str_IP_Address; } }
        private string pri_str_SSID = "";
        public string pub_str_SSID
        { set { pri_str_SSID = value; } get { return pri_str_SSID; } }
        private string pri_str_WLAN_Firmware = "";
        public string pub_str_WLAN_Firmware
        { set { pri_str_WLAN_Firmware = value; } get { return pri_str_WLAN_Firmware; } }

        private bool pri_bool_BQ_Init_Done;
        public bool pub_bool_BQ_Init_Done
        { set { pri_bool_BQ_Init_Done = value; } get { return pri_bool_BQ_Init_Done; } }

        /// <summary>
        /// Each charging-unit value is paired with a _Done flag; since the value starts at 0 and
        /// the flag at false, a 0 value alone does not show whether it was ever set.
        /// </summary>
        int pri_int_ChargingUnit_Status;
        public int pub_int_ChargingUnit_Status
        { set { pri_int_ChargingUnit_Status = value; } get { return pri_int_ChargingUnit_Status; } }

        bool pri_bool_ChargingUnit_Status_Done;
        public bool pub_bool_ChargingUnit_Status_Done
        { set { pri_bool_ChargingUnit_Status_Done = value; } get { return pri_bool_ChargingUnit_Status_Done; } }

        byte pri_byte_ChargingUnit_Version;
        public byte pub_byte_ChargingUnit_Version
        { set { pri_byte_ChargingUnit_Version = value; } get { return pri_byte_ChargingUnit_Version; } }

        bool pri_bool_ChargingUnit_Version_Done;
        public bool pub_bool_ChargingUnit_Version_Done
        { set { pri_bool_ChargingUnit_Version_Done = value; } get { return pri_bool_ChargingUnit_Version_Done; } }

        int pri_int_Cycle;
        public int pub_int_Cycle
        { set { pri_int_Cycle = value; } get { return pri_int_Cycle; } }

        bool pri_bool_DayCounterToMax_Done;
        public bool pub_bool_DayCounterToMax_Done
        { set { pri_bool_DayCounterToMax_Done = value; } get { return pri_bool_DayCounterToMax_Done; } }

        /// <summary>
        /// Remaining_Time1, 2 and 3 each come with a _Done flag, and the numbered times are ints
        /// separate from pub_int_Remaining_Time; nothing here keeps any of them consistent.
        /// </summary>
        bool pri_bool_Remaining_Time1_Done;
        public bool pub_bool_Remaining_Time1_Done
        { set { pri_bool_Remaining_Time1_Done = value; } get { return pri_bool_Remaining_Time1_Done; } }

        bool pri_bool_Discharging_Run;
        public bool pub_bool_Discharging_Run
        { set { pri_bool_Discharging_Run = value; } get { return pri_bool_Discharging_Run; } }

        bool pri_bool_Remaining_Time2_Done;
        public bool pub_bool_Remaining_Time2_Done
        { set { pri_bool_Remaining_Time2_Done = value; } get { return pri_bool_Remaining_Time2_Done; } }

        int pri_int_Remaining_Time2;
        public int pub_int_Remaining_Time2
        { set { pri_int_Remaining_Time2 = value; } get { return pri_int_Remaining_Time2; } }

        bool pri_bool_Discharging_Done;
        public bool pub_bool_Discharging_Done
        { set { pri_bool_Discharging_Done = value; } get { return pri_bool_Discharging_Done; } }

        bool pri_bool_Charging_1_Done;
        public bool pub_bool_Charging_1_Done
        { set { pri_bool_Charging_1_Done = value; } get { return pri_bool_Charging_1_Done; } }

        bool pri_bool_Charging_2_Done;
        public bool pub_bool_Charging_2_Done
        { set { pri_bool_Charging_2_Done = value; } get { return pri_bool_Charging_2_Done; } }

        bool pri_bool_Check_Capacity_Done;
        public bool pub_bool_Check_Capacity_Done
        { set { pri_bool_Check_Capacity_Done = value; } get { return pri_bool_Check_Capacity_Done; } }

        /// <summary>
        /// Pass and Fail are separate flags, both false on a new instance, and nothing stops both
        /// from being true.
        /// </summary>
        bool pri_bool_Pass;
        public bool pub_bool_Pass
        { set { pri_bool_Pass = value; } get { return pri_bool_Pass; } }

        bool pri_bool_Fail;
        public bool pub_bool_Fail
        { set { pri_bool_Fail = value; } get { return pri_bool_Fail; } }

        int pri_int_Pos;
        public int pub_int_Pos
        { set { pri_int_Pos = value; } get { return pri_int_Pos; } }

        bool pri_bool_Remaining_Time3_Done;
        public bool pub_bool_Remaining_Time3_Done
        { set { pri_bool_Remaining_Time3_Done = value; } get { return pri_bool_Remaining_Time3_Done; } }

        int pri_int_Remaining_Time3;
        public int pub_int_Remaining_Time3
        { set { pri_int_Remaining_Time3 = value; } get { return pri_int_Remaining_Time3; } }

        /// <summary>
        /// Byte counter with the same 0 to 255 range as the day counter.
        /// </summary>
        byte pri_byte_intermediate_counter;
        public byte pub_byte_intermediate_counter
        { set { pri_byte_intermediate_counter = value; } get { return pri_byte_intermediate_counter; } }

        private int pri_int_Remaining_Time1;
        public int pub_int_Remaining_Time1
        { set { pri_int_Remaining_Time1 = value; } get { return pri_int_Remaining_Time1; } }

        /// <summary>
        /// The job ID is a byte, so only values 0 to 255 fit.
        /// </summary>
        byte pri_byte_JobID;
        public byte pub_byte_JobID
        { set { pri_byte_JobID = value; } get { return pri_byte_JobID; } }

        /// <summary>
        /// These two status flags use expression-bodied accessors but store and return their fields
        /// like every other property here.
        /// </summary>
        private bool pri_bool_Status_Charging_active;
        public bool pub_bool_Status_Charging_active { get => pri_bool_Status_Charging_active; set => pri_bool_Status_Charging_active = value; }

        private bool pri_bool_Status_Battery_Maintenance_running;
        public bool pub_bool_Status_Battery_Maintenance_running { get => pri_bool_Status_Battery_Maintenance_running; set => pri_bool_Status_Battery_Maintenance_running = value; }
    }
}
