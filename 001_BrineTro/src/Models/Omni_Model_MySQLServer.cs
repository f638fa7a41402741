/*
 * Holds connection settings for a database server as plain properties: an ID, description, host
 * address, port, database name, user and password, with no connection logic.
 */
namespace BrineTro.Models
{
    public class Omni_Model_MySQLServer
    {
        int pri_int_Server_ID;
        public int pub_int_Server_ID
        { set { pri_int_Server_ID = value; } get { return pri_int_Server_ID; } }
        private string pri_str_Description;
        public string pub_str_Description
        { set { pri_str_Description = value; } get { return pri_str_Description; } }

        /// <summary>
        /// The string fields have no initialiser, so each reads as null until set, unlike the
        /// measure models, whose strings start empty.
        /// </summary>
        private string pri_str_IP;
        public string pub_str_IP
        { set { pri_str_IP = value; } get { return pri_str_IP; } }
        /// <summary>
        /// Because the port is a uint it cannot be negative, but it defaults to 0 and nothing here
        /// caps it at 65535.
        /// </summary>
        private uint pri_uint_Port;
        public uint pub_uint_Port
        { set { pri_uint_Port = value; } get { return pri_uint_Port; } }
        private string pri_str_Database;
        public string pub_str_Database
        { set { pri_str_Database = value; } get { return pri_str_Database; } }
        private string pri_str_User;
        public string pub_str_User
        { set { pri_str_User = value; } get { return pri_str_User; } }
        private string pri_str_Password;
        public string pub_str_Password
        { set { pri_str_Password = value; } get { return pri_str_Password; } }
    }
}
