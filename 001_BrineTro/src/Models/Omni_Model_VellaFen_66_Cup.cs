/*
 * Holds one cup's ID, position, description, I2C ID, app and EEPROM version strings, active flag
 * and status, with two timestamps, as plain properties.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Model_VellaFen_66_Cup
    {
        private int pri_int_Cup_ID;
        public int pub_int_Cup_ID
        { set { pri_int_Cup_ID = value; } get { return pri_int_Cup_ID; } }
        byte pri_byte_Pos;
        public byte pub_byte_Pos
        { set { pri_byte_Pos = value; } get { return pri_byte_Pos; } }
        /// <summary>
        /// The description and both version strings have no initialiser and read as null until set.
        /// </summary>
        private string pri_str_Description;
        public string pub_str_Description
        { set { pri_str_Description = value; } get { return pri_str_Description; } }

        /// <summary>
        /// As a byte, the I2C ID is limited to 0 to 255 by type alone, and nothing here checks it
        /// further.
        /// </summary>
        byte pri_byte_Cup_I2C_ID;
        public byte pub_byte_Cup_I2C_ID
        { set { pri_byte_Cup_I2C_ID = value; } get { return pri_byte_Cup_I2C_ID; } }

        private string pri_str_Cup_App_Version;
        public string pub_str_Cup_App_Version
        { set { pri_str_Cup_App_Version = value; } get { return pri_str_Cup_App_Version; } }

        private string pri_str_Cup_EEPROM_Version;
        public string pub_str_Cup_EEPROM_Version
        { set { pri_str_Cup_EEPROM_Version = value; } get { return pri_str_Cup_EEPROM_Version; } }
        bool pri_bool_Cup_Active;
        public bool pub_bool_Cup_Active
        { set { pri_bool_Cup_Active = value; } get { return pri_bool_Cup_Active; } }
        int pri_int_Cup_Status;
        public int pub_int_Cup_Status
        { set { pri_int_Cup_Status = value; } get { return pri_int_Cup_Status; } }

        /// <summary>
        /// This field is set to the time the instance is created, so a new cup reads as tested just
        /// now rather than never; code that needs "never tested" must set it explicitly.
        /// </summary>
        DateTime pri_dt_iDummy_Last_Test = DateTime.Now;
        public DateTime pub_dt_iDummy_Last_Test
        { set { pri_dt_iDummy_Last_Test = value; } get { return pri_dt_iDummy_Last_Test; } }

        /// <summary>
        /// Has no initialiser, so it reads DateTime.MinValue until first set.
        /// </summary>
        DateTime pri_dt_Cup_Status_Last_Change;
        public DateTime pub_dt_Cup_Status_Last_Change
        { set { pri_dt_Cup_Status_Last_Change = value; } get { return pri_dt_Cup_Status_Last_Change; } }
    }
}
