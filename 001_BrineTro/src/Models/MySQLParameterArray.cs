/*
 * Collects MySQLParameter objects in an array that grows by one element on each Add.
 */
using MySql.Data.MySqlClient;
using System.Collections.Generic; 
using System.Linq; 
 
namespace BrineTro.Models
{ 
    public class MySQLParameterArray
    {
        private MySQLParameter[] pri_mySQLParameters = new MySQLParameter[] { };

        public void Add(MySQLParameter mySQLParameter)
        {
            // Add copies the array into a list and back into a new array, so each call costs time
            // proportional to the current count.
            List<MySQLParameter> L_mySQLParameters = pri_mySQLParameters.ToList();
            L_mySQLParameters.Add(mySQLParameter);
            pri_mySQLParameters = L_mySQLParameters.ToArray();
        }

        public MySQLParameter[] pub_mySQLParameters
        {
            // The getter returns the stored array itself, not a copy.
            get { return pri_mySQLParameters; }
            set { pri_mySQLParameters = value; }
        }


    }
}
