/*
 * Holds one machine's connection record as plain get/set properties with no checks: an integer ID,
 * DNS name, display name, IP address, last alive time, version string and three on/off flags.
 */
using System; 
 
namespace BrineTro.Models
{ 
    public class MachineConnectionData
    {
        private int pri_int_ID; 
        /// <summary>
        /// String fields start as empty strings, so reading one before it is set gives "" rather
        /// than null; a caller can still assign null through the setter.
        /// </summary>
        private string pri_str_MachineDNSName = ""; 
        private string pri_str_MachineDisplayName = ""; 
        private string pri_str_MachineIPAddress = ""; 
        /// <summary>
        /// Left unset, this keeps the DateTime default, DateTime.MinValue.
        /// </summary>
        private DateTime pri_dt_AliveTime; 
        /// <summary>
        /// All three flags default to false until a caller sets them.
        /// </summary>
        private bool pri_bool_PermanentInternet; 
        private bool pri_bool_VNCEnable; 
        private bool pri_bool_ActionEnable; 
        private string pri_str_Version = "";

        public int pub_int_ID
        {
            get { return pri_int_ID; }
            set { pri_int_ID = value; }
        }

         public string pub_str_MachineDNSName
        {
            get { return pri_str_MachineDNSName; }
            set { pri_str_MachineDNSName = value; }
        }

        public string pub_str_MachineDisplayName
        {
            get { return pri_str_MachineDisplayName; }
            set { pri_str_MachineDisplayName = value; }
        }

        public string pub_str_MachineIPAddress
        {
            get { return pri_str_MachineIPAddress; }
            set { pri_str_MachineIPAddress = value; }
        }

        public DateTime pub_dt_AliveTime
        {
            get { return pri_dt_AliveTime; }
            set { pri_dt_AliveTime = value; }
        }

        public bool pub_bool_PermanentInternet
        {
            get { return pri_bool_PermanentInternet; }
            set { pri_bool_PermanentInternet = value; }
        }

        public bool pub_bool_VNCEnable
        {
            get { return pri_bool_VNCEnable; }
            set { pri_bool_VNCEnable = value; }
        }

        public bool pub_bool_ActionEnable
        {
            get { return pri_bool_ActionEnable; }
            set { pri_bool_ActionEnable = value; }
        }

        public string pub_str_Version
        {
            get { return pri_str_Version; }
            set { pri_str_Version = value; }
        }
    }
}
