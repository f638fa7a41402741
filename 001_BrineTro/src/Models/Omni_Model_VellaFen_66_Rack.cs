/*
 * Holds one rack's ID and description plus two matching sets of MAC, IP, version and active flag,
 * one set for the master and one for the control side.
 */
namespace BrineTro.Models
{
    public class Omni_Model_VellaFen_66_Rack
    {
        int pri_int_Rack_ID;
        public int pub_int_Rack_ID
        { set { pri_int_Rack_ID = value; } get { return pri_int_Rack_ID; } }
        /// <summary>
        /// No string here has an initialiser, so each reads as null until set, and callers that
        /// format or compare these values must handle null.
        /// </summary>
        string pri_str_Description;
        public string pub_str_Description
        { set { pri_str_Description = value; } get { return pri_str_Description; } }
        /// <summary>
        /// MAC and IP are free text; no address format is parsed or checked, so any string is
        /// accepted.
        /// </summary>
        string pri_str_Master_MAC;
        public string pub_str_Master_MAC
        { set { pri_str_Master_MAC = value; } get { return pri_str_Master_MAC; } }
        string pri_str_Master_IP;
        public string pub_str_Master_IP
        { set { pri_str_Master_IP = value; } get { return pri_str_Master_IP; } }
        string pri_str_Master_Version;
        public string pub_str_Master_Version
        { set { pri_str_Master_Version = value; } get { return pri_str_Master_Version; } }
        /// <summary>
        /// The master and control active flags are independent and both start false.
        /// </summary>
        bool pri_bool_Master_Active;
        public bool pub_bool_Master_Active
        { set { pri_bool_Master_Active = value; } get { return pri_bool_Master_Active; } }
        string pri_str_Control_MAC;
        public string pub_str_Control_MAC
        { set { pri_str_Control_MAC = value; } get { return pri_str_Control_MAC; } }
        string pri_str_Control_IP;
        public string pub_str_Control_IP
        { set { pri_str_Control_IP = value; } get { return pri_str_Control_IP; } }
        string pri_str_Control_Version;
        public string pub_str_Control_Version
        { set { pri_str_Control_Version = value; } get { return pri_str_Control_Version; } }
        bool pri_bool_Control_Active;
        public bool pub_bool_Control_Active
        { set { pri_bool_Control_Active = value; } get { return pri_bool_Control_Active; } }
    }
}
