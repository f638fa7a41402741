/*
 * Loads rack, board and cup rows from the `tlu_rack`, `tlu_board` and `tlu_cup` tables on a given
 * MySQL server into dictionaries keyed by their ID columns. It also packs and unpacks rack, board
 * and cup numbers into single integer IDs using 8-bit fields. Each loader fills a model with blank
 * defaults first, then copies a group of columns only when every column in that group is non-null.
 * Rows with a NULL ID are skipped. Rows whose conversion throws, or whose ID is already in the
 * dictionary, are dropped by the catch. A null or empty DataTable yields an empty dictionary.
 */
using BrineTro.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrineTro.Public_Classes
{
    /// <summary>
    /// Holds no fields; every method call creates its own Omni_Class_MySQL instance.
    /// </summary>
    public class Omni_Class_VellaFen_66_TLU
    {
        /// <summary>
        /// this function will return a dictionary (index = rackID) of all Racks in the database
        /// </summary>
        /// <returns>type: Dictionary</returns>
        public Dictionary<int, Omni_Model_VellaFen_66_Rack> Get_Racks(Omni_Model_MySQLServer omni_Model_MySQLServer)
        {

            // Always returned, even when the query gives nothing, so callers get an empty
            // dictionary rather than null.
            Dictionary<int, Omni_Model_VellaFen_66_Rack> output = new Dictionary<int, Omni_Model_VellaFen_66_Rack>();
            DataTable result;

            // No WHERE clause: every rack in the table is loaded.
            string Query = "SELECT `Rack_ID`, `Description`, `Master_MAC`, `Master_IP`, `Master_Version`, `Master_Active`, `Control_MAC`, `Control_IP`, `Control_Version`, `Control_Active` FROM `tlu_rack`";

            result = new Omni_Class_MySQL().ExecuteReader(omni_Model_MySQLServer, Query, new List<MySQLParameter>());
            // A null DataTable skips straight to the empty result at the end.
            if (result != null)
            {
                if (result.Rows.Count > 0)
                {
                    foreach (DataRow row in result.Rows)
                    {
                        // Checked before the try, so a NULL Rack_ID skips the row without an
                        // exception.
                        if (row["Rack_ID"] != DBNull.Value)
                        {
                            try
                            {
                                Omni_Model_VellaFen_66_Rack RackModel = new Omni_Model_VellaFen_66_Rack();
                                // A non-numeric Rack_ID throws here, and the catch drops the whole
                                // row.
                                RackModel.pub_int_Rack_ID = Convert.ToInt32(row["Rack_ID"].ToString());
                                // Defaults come first, so a group with any NULL column reads as ""
                                // and false.
                                RackModel.pub_str_Description = "";
                                RackModel.pub_str_Master_MAC = "";
                                RackModel.pub_str_Master_IP = "";
                                RackModel.pub_str_Master_Version = "";
                                RackModel.pub_bool_Master_Active = false;
                                RackModel.pub_str_Control_MAC = "";
                                RackModel.pub_str_Control_IP = "";
                                RackModel.pub_str_Control_Version = "";
                                RackModel.pub_bool_Control_Active = false;

                                if (row["Description"] != DBNull.Value)
                                {
                                    RackModel.pub_str_Description = row["Description"].ToString();
                                }

                                // All four Master columns must be non-NULL, or all four keep their
                                // defaults. Example: MAC and IP set but Version NULL leaves MAC
                                // and IP as "" too.
                                if ((row["Master_MAC"] != DBNull.Value) && (row["Master_IP"] != DBNull.Value) && (row["Master_Version"] != DBNull.Value) && (row["Master_Active"] != DBNull.Value))
                                {
                                    RackModel.pub_str_Master_MAC = row["Master_MAC"].ToString();
                                    RackModel.pub_str_Master_IP = row["Master_IP"].ToString();
                                    RackModel.pub_str_Master_Version = row["Master_Version"].ToString();
                                    // Compared as text, so only exactly "1" means active; "0", "2"
                                    // or any other text gives false.
                                    if (row["Master_Active"].ToString() == "1")
                                    {
                                        RackModel.pub_bool_Master_Active = true;
                                    }
                                    else
                                    {
                                        RackModel.pub_bool_Master_Active = false;
                                    }
                                }

                                // Same all-or-nothing rule for the four Control columns,
                                // independent of the Master group.
                                if ((row["Control_MAC"] != DBNull.Value) && (row["Control_IP"] != DBNull.Value) && (row["Control_Version"] != DBNull.Value) && (row["Control_Active"] != DBNull.Value))
                                {
                                    RackModel.pub_str_Control_MAC = row["Control_MAC"].ToString();
                                    RackModel.pub_str_Control_IP = row["Control_IP"].ToString();
                                    RackModel.pub_str_Control_Version = row["Control_Version"].ToString();
                                    if (row["Control_Active"].ToString() == "1")
                                    {
                                        RackModel.pub_bool_Control_Active = true;
                                    }
                                    else
                                    {
                                        RackModel.pub_bool_Control_Active = false;
                                    }
                                }

                                // A repeated Rack_ID makes Add throw; the catch drops that row and
                                // the first one is kept.
                                output.Add(RackModel.pub_int_Rack_ID, RackModel);
                            }
                            catch
                            {
                                // not a valid number continue with the next row
                            }
                        }
                    }
                    // Returns the same dictionary as the final return; the early exit only skips
                    // the null and empty checks.
                    return output;
                }
            }

            return output;

        }

        public int Get_BoardID(int Rack, int Board)
        {
            // Rack goes in bits 8 and up, Board in bits 0-7. Example: Rack 3, Board 5 gives 3 *
            // 256 + 5 = 773. Board must stay within 0-255 to stay out of the rack bits; Rack 1,
            // Board 256 gives 512, the same as Rack 2, Board 0.
            return (Rack << 8) + (Board);
        }

        /// <summary>
        /// Inverse of Get_BoardID. Example: 773 = 0x0305 gives Rack 3 and Board 5. Only bits 0-15
        /// are read, so a rack above 255 does not survive the round trip. Cup is always 0.
        /// </summary>
        public Omni_Model_VellaFen_66_Rack_Board_Cup Get_IDsFromBoardID(int BoardID)
        {
            Omni_Model_VellaFen_66_Rack_Board_Cup result = new Omni_Model_VellaFen_66_Rack_Board_Cup();

            result.pub_int_Rack = (BoardID & 0xFF00) >> 8;
            result.pub_int_Board = (BoardID & 0xFF);
            result.pub_int_Cup = 0;

            return result;
        }

        /// <summary>
        /// this function will return a dictionary (index = boardID) of all Boards in the database
        /// </summary>
        /// <returns>type: Dictionary</returns>
        public Dictionary<int, Omni_Model_VellaFen_66_Board> Get_Boards(Omni_Model_MySQLServer omni_Model_MySQLServer)
        {
            // Empty unless rows are read; never null.
            Dictionary<int, Omni_Model_VellaFen_66_Board> output = new Dictionary<int, Omni_Model_VellaFen_66_Board>();
            DataTable result;

            // Loads every board, with no filter.
            string Query = "SELECT `Board_ID`, `Description`, `Master_MAC`, `Master_IP`, `Master_Version`, `Master_Active`, `AccuLink_UART_MAC`, `AccuLink_UART_IP`, `AccuLink_UART_Version`, `AccuLink_UART_COM_Port`, `AccuLink_UART_Active`, `Display_I2C_ID`, `Display_Version`, `Display_Active` FROM `tlu_board`";

            result = new Omni_Class_MySQL().ExecuteReader(omni_Model_MySQLServer, Query, new List<MySQLParameter>());
            if (result != null)
            {
                if (result.Rows.Count > 0)
                {
                    foreach (DataRow row in result.Rows)
                    {
                        // NULL Board_ID rows are skipped before the try.
                        if (row["Board_ID"] != DBNull.Value)
                        {
                            try
                            {
                                Omni_Model_VellaFen_66_Board BoardModel = new Omni_Model_VellaFen_66_Board();
                                // A non-numeric Board_ID throws, and the row is dropped by the
                                // catch.
                                BoardModel.pub_int_Board_ID = Convert.ToInt32(row["Board_ID"].ToString());
                                BoardModel.pub_str_Description = "";
                                BoardModel.pub_str_Master_MAC = "";
                                BoardModel.pub_str_Master_IP = "";
                                BoardModel.pub_str_Master_Version = "";
                                BoardModel.pub_bool_Master_Active = false;
                                BoardModel.pub_str_AccuLink_UART_MAC = "";
                                BoardModel.pub_str_AccuLink_UART_IP = "";
                                BoardModel.pub_str_AccuLink_UART_Version = "";
                                BoardModel.pub_int_AccuLink_UART_COM_Port = 0;
                                BoardModel.pub_bool_AccuLink_UART_Active = false;
                                BoardModel.pub_int_Display_I2C_ID = 0;
                                BoardModel.pub_str_Display_Version = "";
                                BoardModel.pub_bool_Display_Active = false;

                                if (row["Description"] != DBNull.Value)
                                {
                                    BoardModel.pub_str_Description = row["Description"].ToString();
                                }

                                // All four Master columns must be non-NULL, or the whole group
                                // keeps "" and false.
                                if ((row["Master_MAC"] != DBNull.Value) && (row["Master_IP"] != DBNull.Value) && (row["Master_Version"] != DBNull.Value) && (row["Master_Active"] != DBNull.Value))
                                {
                                    BoardModel.pub_str_Master_MAC = row["Master_MAC"].ToString();
                                    BoardModel.pub_str_Master_IP = row["Master_IP"].ToString();
                                    BoardModel.pub_str_Master_Version = row["Master_Version"].ToString();
                                    if (row["Master_Active"].ToString() == "1")
                                    {
                                        BoardModel.pub_bool_Master_Active = true;
                                    }
                                    else
                                    {
                                        BoardModel.pub_bool_Master_Active = false;
                                    }
                                }

                                // Five-column group: MAC, IP, Version, COM port and Active must
                                // all be non-NULL for any of them to be copied.
                                if ((row["AccuLink_UART_MAC"] != DBNull.Value) && 
                                    (row["AccuLink_UART_IP"] != DBNull.Value) && 
                                    (row["AccuLink_UART_Version"] != DBNull.Value) && 
                                    (row["AccuLink_UART_COM_Port"] != DBNull.Value) && 
                                    (row["AccuLink_UART_Active"] != DBNull.Value))
                                {
                                    BoardModel.pub_str_AccuLink_UART_MAC = row["AccuLink_UART_MAC"].ToString();
                                    BoardModel.pub_str_AccuLink_UART_IP = row["AccuLink_UART_IP"].ToString();
                                    BoardModel.pub_str_AccuLink_UART_Version = row["AccuLink_UART_Version"].ToString();
                                    // A non-numeric COM port throws inside the try, so the whole
                                    // board is dropped, not just this group.
                                    BoardModel.pub_int_AccuLink_UART_COM_Port = Convert.ToInt32(row["AccuLink_UART_COM_Port"].ToString());
                                    if (row["AccuLink_UART_Active"].ToString() == "1")
                                    {
                                        BoardModel.pub_bool_AccuLink_UART_Active = true;
                                    }
                                    else
                                    {
                                        BoardModel.pub_bool_AccuLink_UART_Active = false;
                                    }
                                }

                                // Display group: I2C ID, Version and Active must all be non-NULL.
                                if ((row["Display_I2C_ID"] != DBNull.Value) &&
                                    (row["Display_Version"] != DBNull.Value) &&
                                    (row["Display_Active"] != DBNull.Value))
                                {
                                    // As with the COM port, a non-numeric I2C ID drops the whole
                                    // board row.
                                    BoardModel.pub_int_Display_I2C_ID = Convert.ToInt32(row["Display_I2C_ID"].ToString());
                                    BoardModel.pub_str_Display_Version = row["Display_Version"].ToString();
                                    if (row["Display_Active"].ToString() == "1")
                                    {
                                        BoardModel.pub_bool_Display_Active = true;
                                    }
                                    else
                                    {
                                        BoardModel.pub_bool_Display_Active = false;
                                    }
                                }

                                // A duplicate Board_ID throws on Add, and the first board with
                                // that ID is kept.
                                output.Add(BoardModel.pub_int_Board_ID, BoardModel);
                            }
                            catch
                            {
                                // not a valid number continue with the next row
                            }
                        }
                    }
                    return output;
                }
            }

            return output;

        }

        //Cup
        public int Get_CupID(int Rack, int Board, int Cup)
        {
            // Rack in bits 16 and up, Board in bits 8-15, Cup in bits 0-7. Example: Rack 1, Board
            // 2, Cup 3 gives 65536 + 512 + 3 = 66051 (0x010203). Shifting a cup ID right by 8
            // gives Get_BoardID of the same rack and board: 0x0102 = 258.
            return ((Rack << 16) + (Board << 8) + (Cup));
        }

        /// <summary>
        /// Inverse of Get_CupID. Example: 66051 gives Rack 1, Board 2, Cup 3. Only bits 0-23 are
        /// read, so the rack is limited to 0-255.
        /// </summary>
        public Omni_Model_VellaFen_66_Rack_Board_Cup Get_IDsFromCupID(int CupID)
        {
            Omni_Model_VellaFen_66_Rack_Board_Cup result = new Omni_Model_VellaFen_66_Rack_Board_Cup();

            result.pub_int_Rack = (CupID & 0xFF0000) >> 16;
            result.pub_int_Board = (CupID & 0xFF00) >> 8;
            result.pub_int_Cup = (CupID & 0xFF);

            return result;
        }

        /// <summary>
        /// this function will return a dictionary (index = cupID) of all Cups in the database, or of
        /// the one cup Cup_ID when it is not 0
        /// </summary>
        /// <returns>type: Dictionary</returns>
        public Dictionary<int, Omni_Model_VellaFen_66_Cup> Get_Cups(Omni_Model_MySQLServer omni_Model_MySQLServer, int Cup_ID = 0)
        {
            // Empty unless rows are read; never null.
            Dictionary<int, Omni_Model_VellaFen_66_Cup> output = new Dictionary<int, Omni_Model_VellaFen_66_Cup>();
            List<MySQLParameter> Params = new List<MySQLParameter>();
            DataTable result;

            string Query = "SELECT `Cup_ID`, `Description`, `Cup_I2C_ID`, `Cup_App_Version`, `Cup_EEprom_Version`, `Cup_Active`, `Cup_Status`, `iDummy_Last_Test` FROM `tlu_cup`";
            // Cup_ID 0 means "all cups". Any other value adds a parameterised WHERE, so at most
            // that one cup comes back.
            if (Cup_ID != 0)
            {
                Query += " WHERE (`Cup_ID` = @Cup_ID)";
                Params.Add(new MySQLParameter { ParameterName = "@Cup_ID", ParameterValue = Cup_ID });
            }

            result = new Omni_Class_MySQL().ExecuteReader(omni_Model_MySQLServer, Query, Params);
            if (result != null)
            {
                if (result.Rows.Count > 0)
                {
                    foreach (DataRow row in result.Rows)
                    {
                        // NULL Cup_ID rows are skipped before the try.
                        if (row["Cup_ID"] != DBNull.Value)
                        {
                            try
                            {
                                Omni_Model_VellaFen_66_Cup CupModel = new Omni_Model_VellaFen_66_Cup();
                                CupModel.pub_int_Cup_ID = Convert.ToInt32(row["Cup_ID"].ToString());
                                CupModel.pub_str_Description = "";
                                CupModel.pub_byte_Cup_I2C_ID = 0;
                                CupModel.pub_byte_Pos = 0;
                                CupModel.pub_str_Cup_App_Version = "";
                                CupModel.pub_str_Cup_EEPROM_Version = "";
                                CupModel.pub_int_Cup_Status = 0;
                                CupModel.pub_bool_Cup_Active = false;
                                // When iDummy_Last_Test is NULL, the model keeps the load time
                                // from this line instead of a stored value.
                                CupModel.pub_dt_iDummy_Last_Test = DateTime.Now;

                                if (row["Description"] != DBNull.Value)
                                {
                                    CupModel.pub_str_Description = row["Description"].ToString();
                                }
                                // I2C ID and both version columns are copied only when all three
                                // are non-NULL.
                                if ((row["Cup_I2C_ID"] != DBNull.Value) &&
                                    (row["Cup_App_Version"] != DBNull.Value) &&
                                    (row["Cup_EEprom_Version"] != DBNull.Value))
                                {
                                    // Convert.ToByte throws for text outside 0-255 or non-numeric
                                    // text, which drops the whole cup row.
                                    CupModel.pub_byte_Cup_I2C_ID = Convert.ToByte(row["Cup_I2C_ID"].ToString());
                                    // Position is the I2C ID minus 10, wrapped to a byte: I2C 12
                                    // gives Pos 2, and I2C 5 gives 251 because the cast is
                                    // unchecked.
                                    CupModel.pub_byte_Pos = (byte)(CupModel.pub_byte_Cup_I2C_ID - 10);
                                    CupModel.pub_str_Cup_App_Version = row["Cup_App_Version"].ToString();
                                    CupModel.pub_str_Cup_EEPROM_Version = row["Cup_EEprom_Version"].ToString();
                                }
                                // A non-numeric Cup_Status throws and drops the row; NULL leaves
                                // status 0.
                                if (row["Cup_Status"] != DBNull.Value)
                                {
                                    CupModel.pub_int_Cup_Status = Convert.ToInt32(row["Cup_Status"].ToString());
                                }
                                // NULL leaves the cup inactive; otherwise only the text "1" means
                                // active.
                                if (row["Cup_Active"] != DBNull.Value)
                                {
                                    if (row["Cup_Active"].ToString() == "1")
                                    {
                                        CupModel.pub_bool_Cup_Active = true;
                                    }
                                    else
                                    {
                                        CupModel.pub_bool_Cup_Active = false;
                                    }

                                }
                                if (row["iDummy_Last_Test"] != DBNull.Value)
                                {
                                    // Parsed from its string form; text that does not parse as a
                                    // date throws and drops the row.
                                    CupModel.pub_dt_iDummy_Last_Test = Convert.ToDateTime(row["iDummy_Last_Test"].ToString());
                                }

                                // A repeated Cup_ID throws on Add, so the first cup with that ID
                                // is kept.
                                output.Add(CupModel.pub_int_Cup_ID, CupModel);
                            }
                            catch
                            {
                                // not a valid number continue with the next row
                            }
                        }
                    }
                    // Same dictionary as the final return; a single-cup query with no match ends
                    // up returning it empty.
                    return output;
                }
            }

            return output;

        }
    }
}
