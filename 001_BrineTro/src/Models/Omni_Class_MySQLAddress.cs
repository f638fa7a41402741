/*
 * Holds one set of connection settings as plain get/set properties: an app server, a MySQL server,
 * database, port, user and password, plus an XML file path. Nothing is validated or defaulted, so
 * every string reads null and the port reads 0 until a caller assigns them.
 */
namespace BrineTro.Models
{
    public class Omni_Class_MySQLAddress
    {
        private string pri_str_AppServer;
        private string pri_str_MySQLServer;
        private string pri_str_MySQLDatabase;
        /// <summary>
        /// Being unsigned, the port cannot hold a negative value.
        /// </summary>
        private uint pri_uint_MySQLPort;
        private string pri_str_MySQLUser;
        private string pri_str_MySQLPassword;
        private string pri_str_XMLFile;

        public string pub_str_AppServer { get => pri_str_AppServer; set => pri_str_AppServer = value; }
        public string pub_str_MySQLServer { get => pri_str_MySQLServer; set => pri_str_MySQLServer = value; }
        public string pub_str_MySQLDatabase { get => pri_str_MySQLDatabase; set => pri_str_MySQLDatabase = value; }
        public uint pub_uint_MySQLPort { get => pri_uint_MySQLPort; set => pri_uint_MySQLPort = value; }
        public string pub_str_MySQLUser { get => pri_str_MySQLUser; set => pri_str_MySQLUser = value; }
        public string pub_str_MySQLPassword { get => pri_str_MySQLPassword; set => pri_str_MySQLPassword = value; }
        public string pub_str_XMLFile { get => pri_str_XMLFile; set => pri_str_XMLFile = value; }
    }
}
