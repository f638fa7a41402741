/*
 * Reads and writes per-computer rows of the database table `o_machine` and item rows of
 * `o_machine_endtest_relation`. Rows are keyed either by the numeric `ID` or by the name
 * Environment.MachineName reports for the computer running the code. Each method opens its own
 * Omni_Class_MySQL for one to three statements, so no state is kept between calls. Several flags
 * come as request/response pairs: ID-based setters write a request, this computer reads it by its
 * own name and writes its answer, and ID-based getters check that answer. Writes by name mostly
 * count matching rows first, then update or insert.
 */
namespace BrineTro.Public_Classes
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Net;
    using BrineTro.Models;
    using BrineTro.Public_Static_Classes;

    /// <summary>
    /// The class has no fields. Every method works only through a fresh Omni_Class_MySQL and local
    /// values, so one instance can be kept or recreated freely between calls.
    /// </summary>
    public class Omni_Class_MachineData
    {
        /// <summary>
        /// With MachineID 0 the row is found by this computer's name and created if it is absent.
        /// With any other ID an existing row is only updated, so an unknown ID writes nothing and
        /// the method returns false. The result is true when the executed statement reports at
        /// least one affected row.
        /// </summary>
        public bool InternetAccessWriteRequest(bool Access, int MachineID = 0)
        {
            bool blResult = false;
            int i = 0;
            string machineName = Environment.MachineName;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                // All three parameters go with every statement, even though each statement below
                // names only two of them. The count and insert in the name branch ignore @ID, and
                // the ID branch ignores @Machine.
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@ID",
                    ParameterValue = MachineID
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@InternetAccessRequest",
                    ParameterValue = Access
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@Machine",
                    ParameterValue = machineName
                });
                if (MachineID == 0)
                {
                    int result = 0;
                    // The count picks update or insert. For example, a count of 0 inserts a row
                    // with only Machine and InternetAccessRequest set, while a count of 2 updates
                    // both rows, so i becomes 2 and the result is true.
                    int.TryParse(omni_Class_MySQL.ExecuteScalar("Dorlefen", lst_MySQLParameters, "Select count(*) from `o_machine` where `Machine` = @Machine").ToString(), out result);
                    i = ((result != 0) ? omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Update `o_machine` SET `InternetAccessRequest` = @InternetAccessRequest where `Machine` = @Machine") : omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Insert into `o_machine` (Machine, InternetAccessRequest) values (@Machine, @InternetAccessRequest)"));
                }
                else
                {
                    // This branch has no count check and no insert. If no row has this ID,
                    // ExecuteNonQuery reports 0 rows and false is returned.
                    i = omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Update `o_machine` SET `InternetAccessRequest` = @InternetAccessRequest where `ID` = @ID");
                }

                lst_MySQLParameters = new List<MySQLParameter>();
            }

            // Success means "at least one row affected", not "exactly one", so duplicate rows for
            // a machine name still count as success.
            if (i > 0)
                blResult = true;

            return blResult;
        }

        /// <summary>
        /// Always keyed by this computer's name. An existing row gets only InternetAccessResponse
        /// changed. A new row gets Access in both InternetAccessRequest and InternetAccessResponse,
        /// so a freshly created row starts with request and response equal.
        /// </summary>
        public bool InternetAccessWriteResponse(bool Access)
        {
            bool blResult = false;
            int i = 0;
            string machineName = Environment.MachineName;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@Machine",
                    ParameterValue = machineName
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@InternetAccessRequest",
                    ParameterValue = Access
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@InternetAccessResponse",
                    ParameterValue = Access
                });
                int result = 0;
                // A count of 0 leads to the three-column insert on the next line. Any other count
                // updates every row carrying this name.
                int.TryParse(omni_Class_MySQL.ExecuteScalar("Dorlefen", lst_MySQLParameters, "Select count(*) from `o_machine` where `machine` = @Machine").ToString(), out result);
                i = (result != 0 ? omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Update `o_machine` SET `InternetAccessResponse` = @InternetAccessResponse where `machine` = @Machine") : omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Insert into `o_machine` (Machine, InternetAccessRequest, InternetAccessResponse) values (@Machine, @InternetAccessRequest, @InternetAccessResponse)"));
                lst_MySQLParameters = new List<MySQLParameter>();
            }

            if (i > 0)
                blResult = true;

            return blResult;
        }

        /// <summary>
        /// Makes sure a row exists for this computer without changing an existing one. If the count
        /// is, for example, 1, i takes that count and true is returned with no write. If it is 0, a
        /// row with both flags false is inserted, and true is returned when the insert affects a
        /// row. IsLocalhost is only passed on to the logging call.
        /// </summary>
        public bool InternetAccessWriteFirstTime(bool IsLocalhost)
        {
            bool blResult = false;
            int i = 0;
            string machineName = Environment.MachineName;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@Machine",
                    ParameterValue = machineName
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@InternetAccessRequest",
                    ParameterValue = false
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@InternetAccessResponse",
                    ParameterValue = false
                });
                int result = 0;
                // The count is read outside the try block, but its ToString runs inside it. A null
                // result is logged as event 1 and leaves countRead false, so no insert is attempted.
                object o = omni_Class_MySQL.ExecuteScalar("Dorlefen", lst_MySQLParameters, "Select count(*) from `o_machine` where machine = @Machine");
                bool countRead = false;
                try
                {
                    int.TryParse(o.ToString(), out result);
                    countRead = true;
                }
                catch (Exception ex)
                {
                    Omni_Class_Logging.OEventLogEntry(this, 1, ex.Message, EventTyp.Error, IsLocalhost);
                }

                if (countRead)
                {
                    try
                    {
                        // For an existing row the count itself becomes i, so the method reports
                        // true although nothing was written. The insert runs only when the count
                        // is 0.
                        i = ((result != 0) ? result : omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Insert into `o_machine` (Machine, InternetAccessRequest, InternetAccessResponse) values (@Machine, @InternetAccessRequest, @InternetAccessResponse)"));
                    }
                    catch (Exception ex)
                    {
                        // A failing insert is logged as event 2 and leaves i at 0, so the method
                        // returns false.
                        Omni_Class_Logging.OEventLogEntry(this, 2, ex.Message, EventTyp.Error, IsLocalhost);
                    }
                }

                lst_MySQLParameters = new List<MySQLParameter>();
            }

            if (i > 0)
                blResult = true;

            return blResult;
        }

        /// <summary>
        /// Returns true only when the stored InternetAccessRequest text is "1" or "true" in any
        /// letter case. "0", "false" or any other text gives false. Any exception from opening,
        /// querying or comparing is written to the console together with the computer's name, and
        /// false is returned.
        /// </summary>
        public bool InternetAccessReadRequest()
        {
            bool blResult = false;
            string machineName = Environment.MachineName;
            try
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    MySQLParameterArray mySQLParameterArray = new MySQLParameterArray();
                    mySQLParameterArray.Add(new MySQLParameter
                    {
                        ParameterName = "@machine",
                        ParameterValue = machineName
                    });
                    string request = omni_Class_MySQL.ExecuteReaderFirstResultFirstColumnWithParameters("Dorlefen", "SELECT `InternetAccessRequest` FROM `o_machine` where `machine`= @machine", mySQLParameterArray);
                    // Because || short-circuits, ToLower runs only when the text is not "1".
                    if (request == "1" || request.ToLower() == "true")
                        blResult = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler bei: " + machineName + "\r\n" + ex.Message);
            }

            return blResult;
        }

        /// <summary>
        /// Same rule as InternetAccessReadRequest, applied to the InternetAccessResponse column of
        /// this computer's row. Failures are printed to the console and give false.
        /// </summary>
        public bool InternetAccessReadResponse()
        {
            bool blResult = false;
            string machineName = Environment.MachineName;
            try
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    MySQLParameterArray mySQLParameterArray = new MySQLParameterArray();
                    mySQLParameterArray.Add(new MySQLParameter
                    {
                        ParameterName = "@machine",
                        ParameterValue = machineName
                    });
                    string response = omni_Class_MySQL.ExecuteReaderFirstResultFirstColumnWithParameters("Dorlefen", "SELECT `InternetAccessResponse` FROM `o_machine` where `machine`= @machine", mySQLParameterArray);
                    if (response == "1" || response.ToLower() == "true")
                        blResult = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler bei: " + machineName + "\r\n" + ex.Message);
            }

            return blResult;
        }

        /// <summary>
        /// A positive int_ID selects the row by ID, while zero or a negative value falls back to
        /// this computer's name. For example, int_ID 7 queries WHERE `ID` = 7, and int_ID 0 queries
        /// WHERE `machine` = Environment.MachineName. The column counts as true for "1" or "true"
        /// in any case.
        /// </summary>
        public bool InternetPermanentAccessRead(int int_ID)
        {
            bool blResult = false;
            string machineName = Environment.MachineName;
            try
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    string whereClause = "";
                    MySQLParameterArray mySQLParameterArray = new MySQLParameterArray();
                    if (int_ID > 0)
                    {
                        mySQLParameterArray.Add(new MySQLParameter
                        {
                            ParameterName = "@ID",
                            ParameterValue = int_ID
                        });
                        // The WHERE text is chosen from two fixed strings. The ID or name itself
                        // travels only as a parameter.
                        whereClause = " WHERE `ID`= @ID";
                    }
                    else
                    {
                        mySQLParameterArray.Add(new MySQLParameter
                        {
                            ParameterName = "@machine",
                            ParameterValue = machineName
                        });
                        whereClause = " WHERE `machine`= @machine";
                    }

                    string permanentAccess = omni_Class_MySQL.ExecuteReaderFirstResultFirstColumnWithParameters("Dorlefen", "SELECT `InternetAccessPermanent` FROM `o_machine`" + whereClause, mySQLParameterArray);
                    if (permanentAccess == "1" || permanentAccess.ToLower() == "true")
                        blResult = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler bei: " + machineName + "\r\n" + ex.Message);
            }

            return blResult;
        }

        /// <summary>
        /// Picks an IPv4 address of this host whose first byte is 10 or 192 and stores it in
        /// IPAddressV4 of the existing row for this computer. No row is ever inserted. A DNS
        /// failure is printed as "Fehler 0201" and leaves src empty, so the database is not touched
        /// and false is returned.
        /// </summary>
        public bool SetIPAddressV4()
        {
            bool blResult = false;
            int i = 0;
            string src = "";
            try
            {
                IPAddress[] addressList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                foreach (IPAddress iPAddress in addressList)
                {
                    // The enum names are compared as text. Both AddressFamily.InterNetwork and
                    // ProtocolFamily.InterNetwork print as "InterNetwork", so only IPv4 addresses
                    // pass this check.
                    if (iPAddress.AddressFamily.ToString() != System.Net.Sockets.ProtocolFamily.InterNetwork.ToString())
                        continue;
                    byte[] addressBytes = iPAddress.GetAddressBytes();
                    if (addressBytes.Length == 0)
                        continue;
                    if (addressBytes[0] == 10)
                        src = iPAddress.ToString();
                    if (addressBytes[0] == 192)
                        src = iPAddress.ToString();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler 0201: " + ex.Message);
            }

            if (src != "")
            {
                string machineName = Environment.MachineName;
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@Machine",
                        ParameterValue = machineName
                    });
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@IPAddressV4",
                        ParameterValue = src
                    });
                    int result = 0;
                    int.TryParse(omni_Class_MySQL.ExecuteScalar("Dorlefen", lst_MySQLParameters, "Select count(*) from `o_machine` where `machine` = @Machine").ToString(), out result);
                    // When no row carries this computer's name, nothing is written, i stays 0 and
                    // the method returns false.
                    if (result != 0)
                        i = omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Update `o_machine` SET `IPAddressV4` = @IPAddressV4 where `machine` = @Machine");
                    lst_MySQLParameters = new List<MySQLParameter>();
                }
            }

            if (i > 0)
                blResult = true;

            return blResult;
        }

        /// <summary>
        /// Stamps the Alive column with the local DateTime.Now, but only on a row that already
        /// exists for this computer. Without a row it returns false and inserts nothing.
        /// </summary>
        public bool Alive()
        {
            bool blResult = false;
            int i = 0;
            string machineName = Environment.MachineName;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@Machine",
                    ParameterValue = machineName
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@Alive",
                    ParameterValue = DateTime.Now
                });
                int result = 0;
                int.TryParse(omni_Class_MySQL.ExecuteScalar("Dorlefen", lst_MySQLParameters, "Select count(*) from `o_machine` where `machine` = @Machine").ToString(), out result);
                if (result != 0)
                    i = omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Update `o_machine` SET `Alive` = @Alive where `machine` = @Machine");
                lst_MySQLParameters = new List<MySQLParameter>();
            }

            if (i > 0)
                blResult = true;

            return blResult;
        }

        /// <summary>
        /// Writes only DisplayName, selected by ID. The `Machine` column is left alone, so lookups
        /// by Environment.MachineName keep finding the same row after a rename.
        /// </summary>
        public bool SetComputerName(int int_ID, string str_NewComputerName)
        {
            bool blResult = false;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@ID",
                    ParameterValue = int_ID
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@DisplayName",
                    ParameterValue = str_NewComputerName
                });
                if (omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Update `o_machine` SET `DisplayName` = @DisplayName where `ID` = @ID") > 0)
                    blResult = true;
            }

            return blResult;
        }

        /// <summary>
        /// Stores a numeric Action code on the row with int_ID. GetAction, run on that computer,
        /// later reads the code and resets it.
        /// </summary>
        public bool SetAction(int int_ID, int int_Action)
        {
            bool blResult = false;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@ID",
                    ParameterValue = int_ID
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@Action",
                    ParameterValue = int_Action
                });
                if (omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Update `o_machine` SET `Action` = @Action where `ID` = @ID") > 0)
                    blResult = true;
            }

            return blResult;
        }

        /// <summary>
        /// Reads and consumes this computer's Action code. For example, a stored "3" returns 3 and
        /// is reset to 0, so the next call returns 0. Blank text gives 0. A stored "-1" is returned
        /// but not reset, and text that does not parse gives 0 through TryParse.
        /// </summary>
        public int GetAction()
        {
            int result = 0;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                string action = omni_Class_MySQL.ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen", "SELECT `Action` FROM `o_machine` WHERE `Machine` = @Machine", new MySQLParameter
                {
                    ParameterName = "@Machine",
                    ParameterValue = Environment.MachineName
                });
                // Blank or whitespace-only text counts as no action.
                if (action.Trim() == "")
                    action = "0";
                int.TryParse(action, out result);
                // Only positive codes are cleared. The reset finds the row by this computer's
                // name, while SetAction writes by ID, so both must refer to the same row for the
                // code to be consumed.
                if (result > 0)
                {
                    List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@Machine",
                        ParameterValue = Environment.MachineName
                    });
                    omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Update `o_machine` SET `Action` = 0 where `Machine` = @Machine");
                    lst_MySQLParameters = new List<MySQLParameter>();
                }
            }

            return result;
        }

        /// <summary>
        /// Request half of the remote pair: writes VNCRequest on the row with int_ID. Returns true
        /// when at least one row is affected.
        /// </summary>
        public bool SetRemote(int int_ID, bool bool_Access)
        {
            bool blResult = false;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@ID",
                    ParameterValue = int_ID
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@VNCRequest",
                    ParameterValue = bool_Access
                });
                if (omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Update `o_machine` SET `VNCRequest` = @VNCRequest where `ID` = @ID") > 0)
                    blResult = true;
            }

            return blResult;
        }

        /// <summary>
        /// Answer half of the remote pair: writes VNCResponse on this computer's own row, found by
        /// Environment.MachineName.
        /// </summary>
        public bool SetRemote(bool bool_Access)
        {
            bool blResult = false;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@Machine",
                    ParameterValue = Environment.MachineName
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@VNCResponse",
                    ParameterValue = bool_Access
                });
                if (omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Update `o_machine` SET `VNCResponse` = @VNCResponse where `Machine` = @Machine") > 0)
                    blResult = true;
            }

            return blResult;
        }

        /// <summary>
        /// True only when both VNCResponse and VNCRequest read exactly "1" after trimming, and
        /// VNCRequest is queried only if VNCResponse already is "1". For example, response "1" with
        /// request "0" gives false, and response "true" gives false because only "1" counts here.
        /// </summary>
        public bool GetRemote(int int_ID)
        {
            bool blResult = false;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                blResult = (omni_Class_MySQL.ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen", "SELECT `VNCResponse` FROM `o_machine` WHERE `ID` = @ID", new MySQLParameter
                {
                    ParameterName = "@ID",
                    ParameterValue = int_ID
                }).Trim() == "1");
                if (blResult)
                    blResult = (omni_Class_MySQL.ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen", "SELECT `VNCRequest` FROM `o_machine` WHERE `ID` = @ID", new MySQLParameter
                    {
                        ParameterName = "@ID",
                        ParameterValue = int_ID
                    }).Trim() == "1");
            }

            return blResult;
        }

        /// <summary>
        /// Reads only VNCRequest of this computer's row, found by its name. Trimmed text "1" gives
        /// true; anything else gives false.
        /// </summary>
        public bool GetRemote()
        {
            bool blResult = false;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                blResult = (omni_Class_MySQL.ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen", "SELECT `VNCRequest` FROM `o_machine` WHERE `Machine` = @Machine", new MySQLParameter
                {
                    ParameterName = "@Machine",
                    ParameterValue = Environment.MachineName
                }).Trim() == "1");
            }

            return blResult;
        }

        /// <summary>
        /// A positive int_ID selects by ID; otherwise the row is found by this computer's name. The
        /// count must read exactly "1", so a missing row or duplicate rows return false without
        /// writing. The result is true only if the update reports exactly one affected row.
        /// </summary>
        public bool SetSingleSignOn(int int_ID, bool OnOff)
        {
            bool blResult = false;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                string whereClause = "";
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                if (int_ID > 0)
                {
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@ID",
                        ParameterValue = int_ID
                    });
                    whereClause = " WHERE `ID`= @ID";
                }
                else
                {
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@machine",
                        ParameterValue = Environment.MachineName
                    });
                    whereClause = " WHERE `machine`= @machine";
                }

                // @SingleSignOn is added before the count, so the same list serves both
                // statements; the count statement does not use it.
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@SingleSignOn",
                    ParameterValue = OnOff
                });
                if (omni_Class_MySQL.ExecuteScalar("Dorlefen", lst_MySQLParameters, "SELECT count(*) FROM `o_machine`" + whereClause).ToString().Trim() == "1")
                    blResult = (omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "UPDATE `o_machine` SET `SingleSignOn`= @SingleSignOn" + whereClause) == 1);
            }

            return blResult;
        }

        /// <summary>
        /// Sets the one-shot SingleSignOffTemp flag that GetSingleSignOn consumes, always on this
        /// computer's row. The update runs only when exactly one row carries this name, and true
        /// means exactly one row was affected.
        /// </summary>
        public bool SetSingleSignOffTemp(bool OnOff)
        {
            bool blResult = false;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                if (omni_Class_MySQL.ExecuteScalar("Dorlefen", new List<MySQLParameter>
            {
              new MySQLParameter
              {
                ParameterName = "@Machine",
                ParameterValue = Environment.MachineName
              }
            }, "SELECT count(*) FROM `o_machine` WHERE `Machine` = @Machine").ToString().Trim() == "1")
                    blResult = (omni_Class_MySQL.ExecuteNonQuery("Dorlefen", new List<MySQLParameter>
              {
                new MySQLParameter
                {
                  ParameterName = "@Machine",
                  ParameterValue = Environment.MachineName
                },
                new MySQLParameter
                {
                  ParameterName = "@SingleSignOffTemp",
                  ParameterValue = OnOff
                }
              }, "UPDATE `o_machine` SET `SingleSignOffTemp`= @SingleSignOffTemp WHERE `Machine` = @Machine") == 1);
            }

            return blResult;
        }

        public bool GetSingleSignOn(int int_ID, bool Only_SingleSigOn = false)
        {
            bool blResult = false;
            string whereClause = "";
            // par holds either @ID or @machine. The same object is reused for all three statements
            // below, so the read, the flag check and the reset all address the same row.
            MySQLParameter par = new MySQLParameter();
            if (int_ID > 0)
            {
                par = new MySQLParameter
                {
                    ParameterName = "@ID",
                    ParameterValue = int_ID
                };
                whereClause = " WHERE `ID`= @ID";
            }
            else
            {
                par = new MySQLParameter
                {
                    ParameterName = "@machine",
                    ParameterValue = Environment.MachineName
                };
                whereClause = " WHERE `machine`= @machine";
            }

            // Only trimmed text "1" counts as single sign-on being on. "true", "0" and empty text
            // give false.
            blResult = (new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen", "SELECT `SingleSignOn` FROM `o_machine`" + whereClause, par).Trim() == "1");
            // `SingleSignOffTemp` suspends single sign-on for one read only. When it is "1", it is
            // cleared and false is returned this time; the next call sees single sign-on again.
            // Only_SingleSigOn skips this check and leaves the flag untouched. The flag is cleared
            // on the row that was read, by int_ID or by this computer's name.
            if (!Only_SingleSigOn && blResult && new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen", "SELECT `SingleSignOffTemp` FROM `o_machine`" + whereClause, par).Trim() == "1")
            {
                new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", new List<MySQLParameter> { par }, "UPDATE `o_machine` SET `SingleSignOffTemp` = 0" + whereClause);
                blResult = false;
            }

            return blResult;
        }

        /// <summary>
        /// A positive int_ID selects by ID; otherwise this computer's name is used. The result is
        /// true only when the trimmed Homeoffice text is "1".
        /// </summary>
        public bool GetHomeOffice(int int_ID)
        {
            string whereClause = "";
            MySQLParameter par = new MySQLParameter();
            if (int_ID > 0)
            {
                par = new MySQLParameter
                {
                    ParameterName = "@ID",
                    ParameterValue = int_ID
                };
                whereClause = " WHERE `ID`= @ID";
            }
            else
            {
                par = new MySQLParameter
                {
                    ParameterName = "@machine",
                    ParameterValue = Environment.MachineName
                };
                whereClause = " WHERE `machine`= @machine";
            }

            return new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen", "SELECT `Homeoffice` FROM `o_machine`" + whereClause, par).Trim() == "1";
        }

        /// <summary>
        /// Writes OIPVersion for this computer's row, found by name. There is no insert, so with no
        /// matching row nothing is written and false is returned.
        /// </summary>
        public bool SetVersion(string str_Version)
        {
            bool blResult = false;
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@Machine",
                    ParameterValue = Environment.MachineName
                });
                lst_MySQLParameters.Add(new MySQLParameter
                {
                    ParameterName = "@OIPVersion",
                    ParameterValue = str_Version
                });
                if (omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "Update `o_machine` SET `OIPVersion` = @OIPVersion where `Machine` = @Machine") > 0)
                    blResult = true;
            }

            return blResult;
        }

        /// <summary>
        /// An empty MachineName means this computer. Only the first matching row is read, and each
        /// column is copied only when it is not NULL, so a NULL leaves that property at the
        /// object's default. With no row the default object is returned. An exception prints
        /// "Fehler 0301" and returns whatever had been filled so far.
        /// </summary>
        public MachineConnectionData GetMachineConnectionData(string MachineName = "")
        {
            MachineConnectionData machineConnectionData = new MachineConnectionData();
            if (MachineName == "")
                MachineName = Environment.MachineName;
            try
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    MySQLParameterArray mySQLParameterArray = new MySQLParameterArray();
                    mySQLParameterArray.Add(new MySQLParameter
                    {
                        ParameterName = "@Machine",
                        ParameterValue = MachineName
                    });
                    // The indexes 0–8 below follow the order of this SELECT list, so reordering
                    // the columns changes which property each value lands in.
                    DataTable dataTable = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `ID`, `Machine`, `DisplayName`, `IPAddressV4`, `Alive`, `InternetAccessPermanent`, `VNCEnable`, `ActionEnable`, `OIPVersion` FROM `o_machine` where `Machine`= @Machine", mySQLParameterArray);
                    if (dataTable.Rows.Count > 0)
                    {
                        DataRow dataRow = dataTable.Rows[0];
                        if (dataRow[0] != DBNull.Value)
                            machineConnectionData.pub_int_ID = Convert.ToInt32(dataRow[0].ToString());
                        if (dataRow[1] != DBNull.Value)
                            machineConnectionData.pub_str_MachineDNSName = dataRow[1].ToString();
                        if (dataRow[2] != DBNull.Value)
                            machineConnectionData.pub_str_MachineDisplayName = dataRow[2].ToString();
                        if (dataRow[3] != DBNull.Value)
                            machineConnectionData.pub_str_MachineIPAddress = dataRow[3].ToString();
                        if (dataRow[4] != DBNull.Value)
                            machineConnectionData.pub_dt_AliveTime = Convert.ToDateTime(dataRow[4]);
                        // The booleans compare text. A stored value whose text is "1" gives true,
                        // while "0" or "True" gives false.
                        if (dataRow[5] != DBNull.Value)
                            machineConnectionData.pub_bool_PermanentInternet = dataRow[5].ToString() == "1";
                        if (dataRow[6] != DBNull.Value)
                            machineConnectionData.pub_bool_VNCEnable = dataRow[6].ToString() == "1";
                        if (dataRow[7] != DBNull.Value)
                            machineConnectionData.pub_bool_ActionEnable = dataRow[7].ToString() == "1";
                        if (dataRow[8] != DBNull.Value)
                            machineConnectionData.pub_str_Version = dataRow[8].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler 0301: " + ex.Message);
            }

            return machineConnectionData;
        }

        /// <summary>
        /// Builds one item per distinct Item_ID among this machine's rows marked
        /// 'AvailableEndtest'. Only the machine name and item ID are set. An empty list comes back
        /// when there are no rows or when an exception is printed as "Fehler 0301".
        /// </summary>
        public List<Omni_Model_Machine_Endtest_Item> GetMachineItemData(string MachineName = "")
        {
            List<Omni_Model_Machine_Endtest_Item> lst_Endtest_Items = new List<Omni_Model_Machine_Endtest_Item>();
            if (MachineName == "")
                MachineName = Environment.MachineName;
            try
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    MySQLParameterArray mySQLParameterArray = new MySQLParameterArray();
                    mySQLParameterArray.Add(new MySQLParameter
                    {
                        ParameterName = "@Machine",
                        ParameterValue = MachineName
                    });
                    DataTable dataTable = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT DISTINCT `Item_ID` FROM `o_machine_endtest_relation` where `Machine`= @Machine AND `AdditionalDataDescription` = 'AvailableEndtest'", mySQLParameterArray);
                    if (dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            Omni_Model_Machine_Endtest_Item item = new Omni_Model_Machine_Endtest_Item();
                            item.pub_str_MachineDNSName = MachineName;
                            if (dataRow[0] != DBNull.Value)
                                item.pub_int_ItemID = Convert.ToInt32(dataRow[0].ToString());
                            lst_Endtest_Items.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler 0301: " + ex.Message);
            }

            return lst_Endtest_Items;
        }

        /// <summary>
        /// Takes distinct Item_IDs over the whole table, with no machine filter and no
        /// 'AvailableEndtest' filter. The machine name is set to "" because one ID may belong to
        /// several machines.
        /// </summary>
        public List<Omni_Model_Machine_Endtest_Item> GetAllMachineItemData()
        {
            List<Omni_Model_Machine_Endtest_Item> lst_Endtest_Items = new List<Omni_Model_Machine_Endtest_Item>();
            try
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    MySQLParameterArray mySQLParameterArray = new MySQLParameterArray();
                    DataTable dataTable = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT DISTINCT `Item_ID` FROM `o_machine_endtest_relation`", mySQLParameterArray);
                    if (dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            Omni_Model_Machine_Endtest_Item item = new Omni_Model_Machine_Endtest_Item();
                            item.pub_str_MachineDNSName = "";
                            if (dataRow[0] != DBNull.Value)
                                item.pub_int_ItemID = Convert.ToInt32(dataRow[0].ToString());
                            lst_Endtest_Items.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler 0301: " + ex.Message);
            }

            return lst_Endtest_Items;
        }

        /// <summary>
        /// Returns one item per stored row for the machine and item, carrying its type,
        /// description, value and choice. An empty MachineName means this computer. On error an
        /// empty list is returned, or the rows read before the failure.
        /// </summary>
        public List<Omni_Model_Machine_Endtest_Item> GetMachineItemAdditionalDatas(int ItemID, string MachineName = "")
        {
            List<Omni_Model_Machine_Endtest_Item> lst_Endtest_Items = new List<Omni_Model_Machine_Endtest_Item>();
            if (MachineName == "")
                MachineName = Environment.MachineName;

            try
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    MySQLParameterArray mySQLParameterArray = new MySQLParameterArray();
                    mySQLParameterArray.Add(new MySQLParameter
                    {
                        ParameterName = "@Machine",
                        ParameterValue = MachineName
                    });
                    mySQLParameterArray.Add(new MySQLParameter
                    {
                        ParameterName = "@Item_ID",
                        ParameterValue = ItemID
                    });
                    DataTable dataTable = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `AdditionalDataType`, `AdditionalDataDescription`, `AdditionalDataValue`, `AdditionalDataChoice` FROM `o_machine_endtest_relation` where (`Machine`= @Machine) AND (`Item_ID` = @Item_ID)", mySQLParameterArray);
                    if (dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            Omni_Model_Machine_Endtest_Item item = new Omni_Model_Machine_Endtest_Item();
                            item.pub_str_MachineDNSName = MachineName;
                            item.pub_int_ItemID = ItemID;
                            // The choice defaults to 1 only when the column is NULL. TryParse
                            // overwrites result, so "2" gives 2, but text that does not parse,
                            // such as "x", gives 0, not 1.
                            item.pub_int_AdditionalDataChoice = 1;
                            if (dataRow[0] != DBNull.Value)
                                item.pub_str_AdditionalDataType = dataRow[0].ToString();
                            if (dataRow[1] != DBNull.Value)
                                item.pub_str_AdditionalDataDescription = dataRow[1].ToString();
                            if (dataRow[2] != DBNull.Value)
                                item.pub_str_AdditionalDataValue = dataRow[2].ToString();
                            if (dataRow[3] != DBNull.Value)
                            {
                                int result = 1;
                                int.TryParse(dataRow[3].ToString(), out result);
                                item.pub_int_AdditionalDataChoice = result;
                            }

                            lst_Endtest_Items.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler 0301: " + ex.Message);
            }

            return lst_Endtest_Items;
        }

        /// <summary>
        /// Loads all rows through GetMachineItemAdditionalDatas and returns the value of the first
        /// row in query order whose type and description match ignoring case and whose choice
        /// equals AdditionalDataChoice. Returns "" when nothing matches. For example, type "port"
        /// and description "com" match a stored "PORT"/"COM" row with choice 1 under the default
        /// choice.
        /// </summary>
        public string GetMachineItemAdditionalData(int ItemID, string AdditionalDataType, string AdditionalDataDescription, string MachineName = "", int AdditionalDataChoice = 1)
        {
            string result = "";
            if (MachineName == "")
                MachineName = Environment.MachineName;
            foreach (Omni_Model_Machine_Endtest_Item machineItemAdditionalData in this.GetMachineItemAdditionalDatas(ItemID, MachineName))
            {
                // The single & does not short-circuit, so all three comparisons are evaluated for
                // every row.
                if (machineItemAdditionalData.pub_str_AdditionalDataType.ToLower() == AdditionalDataType.ToLower() & machineItemAdditionalData.pub_str_AdditionalDataDescription.ToLower() == AdditionalDataDescription.ToLower() & machineItemAdditionalData.pub_int_AdditionalDataChoice == AdditionalDataChoice)
                {
                    result = machineItemAdditionalData.pub_str_AdditionalDataValue;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Like the overload above but without a description filter. The first row in query order
        /// with a matching type (ignoring case) and an equal choice wins, so rows that differ only
        /// in description yield whichever the database returns first.
        /// </summary>
        public string GetMachineItemAdditionalData(int ItemID, string AdditionalDataType, string MachineName = "", int AdditionalDataChoice = 1)
        {
            string result = "";
            if (MachineName == "")
                MachineName = Environment.MachineName;
            foreach (Omni_Model_Machine_Endtest_Item machineItemAdditionalData in this.GetMachineItemAdditionalDatas(ItemID, MachineName))
            {
                if (machineItemAdditionalData.pub_str_AdditionalDataType.ToLower() == AdditionalDataType.ToLower() & machineItemAdditionalData.pub_int_AdditionalDataChoice == AdditionalDataChoice)
                {
                    result = machineItemAdditionalData.pub_str_AdditionalDataValue;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// An empty MachineName means this computer. The result is whatever ExecuteReader returns
        /// for the DisplayName query. An exception is printed as "Fehler 0301", and the method then
        /// returns "".
        /// </summary>
        public string GetMachineDisplayName(string MachineName = "")
        {
            string result = "";
            if (MachineName == "")
                MachineName = Environment.MachineName;
            try
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@Machine",
                        ParameterValue = MachineName
                    });
                    result = omni_Class_MySQL.ExecuteReader("Dorlefen", lst_MySQLParameters, "SELECT `DisplayName` FROM `o_machine` where `Machine`= @Machine");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler 0301: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Same column mapping and NULL handling as the name-based overload, but the row is
        /// selected by ID. Both SELECT lists must stay identical for the shared indexes to mean the
        /// same fields.
        /// </summary>
        public MachineConnectionData GetMachineConnectionData(int int_ID)
        {
            MachineConnectionData machineConnectionData = new MachineConnectionData();
            try
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    MySQLParameterArray mySQLParameterArray = new MySQLParameterArray();
                    mySQLParameterArray.Add(new MySQLParameter
                    {
                        ParameterName = "@ID",
                        ParameterValue = int_ID
                    });
                    DataTable dataTable = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `ID`, `Machine`, `DisplayName`, `IPAddressV4`, `Alive`, `InternetAccessPermanent`, `VNCEnable`, `ActionEnable`, `OIPVersion` FROM `o_machine` where `ID`= @ID", mySQLParameterArray);
                    if (dataTable.Rows.Count > 0)
                    {
                        DataRow dataRow = dataTable.Rows[0];
                        if (dataRow[0] != DBNull.Value)
                            machineConnectionData.pub_int_ID = Convert.ToInt32(dataRow[0].ToString());
                        if (dataRow[1] != DBNull.Value)
                            machineConnectionData.pub_str_MachineDNSName = dataRow[1].ToString();
                        if (dataRow[2] != DBNull.Value)
                            machineConnectionData.pub_str_MachineDisplayName = dataRow[2].ToString();
                        if (dataRow[3] != DBNull.Value)
                            machineConnectionData.pub_str_MachineIPAddress = dataRow[3].ToString();
                        if (dataRow[4] != DBNull.Value)
                            machineConnectionData.pub_dt_AliveTime = Convert.ToDateTime(dataRow[4]);
                        if (dataRow[5] != DBNull.Value)
                            machineConnectionData.pub_bool_PermanentInternet = dataRow[5].ToString() == "1";
                        if (dataRow[6] != DBNull.Value)
                            machineConnectionData.pub_bool_VNCEnable = dataRow[6].ToString() == "1";
                        if (dataRow[7] != DBNull.Value)
                            machineConnectionData.pub_bool_ActionEnable = dataRow[7].ToString() == "1";
                        if (dataRow[8] != DBNull.Value)
                            machineConnectionData.pub_str_Version = dataRow[8].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler 0301: " + ex.Message);
            }

            return machineConnectionData;
        }

        /// <summary>
        /// Writes the editable fields of the row selected by pub_int_ID: DisplayName,
        /// InternetAccessPermanent, VNCEnable, ActionEnable and OIPVersion. The machine name,
        /// IPAddressV4 and Alive are not written. True only when exactly one row is affected, so an
        /// ID of 0 or an unknown ID gives false. Exceptions are printed as "Fehler 0302" and give
        /// false.
        /// </summary>
        public bool SetMachineConnectionData(MachineConnectionData machineConnectionData)
        {
            bool result = false;
            try
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@ID",
                        ParameterValue = machineConnectionData.pub_int_ID
                    });
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@DisplayName",
                        ParameterValue = machineConnectionData.pub_str_MachineDisplayName
                    });
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@InternetAccessPermanent",
                        ParameterValue = machineConnectionData.pub_bool_PermanentInternet
                    });
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@ActionEnable",
                        ParameterValue = machineConnectionData.pub_bool_ActionEnable
                    });
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@VNCEnable",
                        ParameterValue = machineConnectionData.pub_bool_VNCEnable
                    });
                    lst_MySQLParameters.Add(new MySQLParameter
                    {
                        ParameterName = "@OIPVersion",
                        ParameterValue = machineConnectionData.pub_str_Version
                    });
                    result = (omni_Class_MySQL.ExecuteNonQuery("Dorlefen", lst_MySQLParameters, "UPDATE `o_machine` SET `DisplayName` = @DisplayName, `InternetAccessPermanent` = @InternetAccessPermanent, `VNCEnable` = @VNCEnable, `ActionEnable` = @ActionEnable, `OIPVersion` = @OIPVersion WHERE `ID`= @ID") == 1);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler 0302: " + ex.Message);
            }

            return result;
        }
    }
}
