/*
 * Drives four kinds of test instruments through their driver interfaces and stores end-of-line
 * test results in MySQL. Each instrument is used in two steps. An init method searches for the
 * device and returns a model holding its connection and serial number. The caller hands that model
 * to a measure method, which builds a typed parameter list from one row of the end-test
 * specification, calls the driver and copies values from the returned string[,] rows (key in
 * column 0, value in column 2). Driver errors come back as German text in pub_str_Message. The
 * SetResult_Measure methods write the result XML to result_eol_test and link it from pack_ids, and
 * GetResult_Measure reads it back.
 */
using System;
using System.Collections.Generic;
using System.Data;



using NSMultimeterInterface;
using NSElectronicloadInterface;
using NSPowerSupplyInterface;
using NSBatterytesterInterface;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
    /// <summary>
    /// Has no fields. Each call creates its own parameter list and its own MySQL, config and TAN
    /// helper objects, and all device state travels in the model that is passed in and returned.
    /// The measure methods change and return the same model instance they receive, so a caller that
    /// keeps its reference sees the update whether or not it uses the return value.
    /// </summary>
    public class Omni_Class_Measure
    {
        /// <summary>
        /// Searches for a multimeter of type Name and returns a model with Connection, SerialNumber
        /// and Message filled from the driver's result rows. Measure and Measure_RaldaBex skip the
        /// device call while Connection or SerialNumber is still empty, so this must run first.
        /// </summary>
        public BrineTro.Models.Omni_Model_Measure Measure_Init(int UserID, int ItemID, int Choice, string Name = "Fluke8808A")
        {


            BrineTro.Models.Omni_Model_Measure omni_Model_Measure = new BrineTro.Models.Omni_Model_Measure();

            // All four strings start as "" rather than null. That way the "" tests in the measure
            // methods also work on a model whose device was never found, and reading these fields
            // never meets a null.
            omni_Model_Measure.pub_str_Message = "";
            omni_Model_Measure.pub_str_Content = "";
            omni_Model_Measure.pub_str_SerialNumber = "";
            omni_Model_Measure.pub_str_Connection = "";

            // Kept on the model so Measure and Measure_RaldaBex can send it again as
            // MultimeterDevicetype. The search and every later reading therefore use the same
            // device type string.
            omni_Model_Measure.pub_str_Name = Name;

            // Collects Name/Type/Value entries. ToStringArray2Dim below turns them into the
            // string[,] form the driver methods take. A search needs only the device type entry.
            var params_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

            params_VI_Parameter_StringArray2Dim.Add(
                  new Omni_Class_VI_Parameter
                  {
                      Name = "MultimeterDevicetype",
                      Type = ParameterTyp.String,
                      Value = Name
                  });

            string[,] str_Array2Dim;

            // The driver returns an error object with status, code and source, and fills
            // str_Array2Dim with result rows. Both are examined below, the error object first.
            var err_Init_Data = NSMultimeterInterface.MultimeterInterface.SearchMultimeter(params_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out str_Array2Dim);

           
            // status true marks a driver error. The message set here is not final. A later
            // errorcode row with a nonzero value replaces it, and Connection and SerialNumber can
            // still be filled from the rows.
            if (err_Init_Data.status == true)
            {
                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgenden Fehler zurück gesendet:\r\n" + err_Init_Data.code.ToString() + " " + err_Init_Data.source;
                omni_Model_Measure.pub_str_Measure = "";
            }

            // GetLength(0) is the row count. With no rows, the model comes back with empty
            // Connection and SerialNumber, so the measure methods will not call the driver.
            if (str_Array2Dim.GetLength(0) > 0)
            {
                // Writes the first four columns of each row to the console, separated by
                // semicolons. A result with fewer than four columns throws
                // IndexOutOfRangeException here. The init methods have no try/catch, so that
                // exception reaches the caller.
                for (int i = 0; i < str_Array2Dim.GetLength(0); i++)
                {
                    System.Console.WriteLine(str_Array2Dim[i, 0] + ";" + str_Array2Dim[i, 1] + ";" + str_Array2Dim[i, 2] + ";" + str_Array2Dim[i, 3]);
                }

                // GetUpperBound(0) + 1 equals GetLength(0), so every row is visited. Keys are
                // compared after ToLower, so "Multimeter1Interface" and "MULTIMETER1INTERFACE"
                // both match. If a key occurs in two rows, the later row wins.
                for (int i = 0; i < str_Array2Dim.GetUpperBound(0) + 1; i++)
                {
                    // Only the exact keys multimeter1interface and multimeter1serialnumber are
                    // copied. Apart from errorcode, every other key is ignored.
                    if (str_Array2Dim[i, 0].ToLower() == "multimeter1interface")
                    {
                        omni_Model_Measure.pub_str_Connection = str_Array2Dim[i, 2].ToString();
                    }
                    if (str_Array2Dim[i, 0].ToLower() == "multimeter1serialnumber")
                    {
                        omni_Model_Measure.pub_str_SerialNumber = str_Array2Dim[i, 2].ToString();
                    }
                    // & evaluates both sides, so ToString is called on column 2 of every row, not
                    // just errorcode rows. Example: a row ("ErrorCode", _, "0", _) leaves Message
                    // as it is. A row ("ErrorCode", _, "12", _) makes it "Das Multimeter hat
                    // folgende Meldung zurück gesendet: Fehler-Code: 12".
                    if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() != "0")
                    {
                        // Assigned with =, so each nonzero errorcode row replaces any earlier
                        // message, including the one built from the error object. Only the last
                        // such row is visible to the caller.
                        omni_Model_Measure.pub_str_Message = "Das Multimeter hat folgende Meldung zurück gesendet: ";
                        switch (str_Array2Dim[i, 0].ToLower())
                        {
                            case "errorcode":
                                omni_Model_Measure.pub_str_Message += "Fehler-Code: " + str_Array2Dim[i, 2].ToString();
                                break;

                            case "errordescription":
                                omni_Model_Measure.pub_str_Message += "Fehler-Beschreibung: " + str_Array2Dim[i, 2].ToString();
                                break;

                            default:
                                break;
                        }
                    }
                }
            }

            // A new model is returned on each call. An absent device raises no exception here; it
            // only leaves Connection and SerialNumber empty.
            return omni_Model_Measure;
        }



        /// <summary>
        /// Electronic-load counterpart of Measure_Init, returning an Omni_Model_Measure1. Name
        /// defaults to "" and is sent unchanged as ElectronicLoadDevicetype; it is also stored so
        /// that Load sends it again. Unlike Measure_Init, this method does not examine the error
        /// object from the search, so Message is set only by a nonzero errorcode row.
        /// </summary>
        public BrineTro.Models.Omni_Model_Measure1 Load_Init(int UserID, int ItemID, int Choice, string Name ="")
        {
            BrineTro.Models.Omni_Model_Measure1 omni_Model_Measure = new BrineTro.Models.Omni_Model_Measure1();

            // Load checks these empty strings before calling the driver. A load that was not found
            // therefore makes Load return without doing a discharge.
            omni_Model_Measure.pub_str_Message = "";
            omni_Model_Measure.pub_str_Content = "";
            omni_Model_Measure.pub_str_SerialNumber = "";
            omni_Model_Measure.pub_str_Connection = "";

            omni_Model_Measure.pub_str_Name = Name;

            var params_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

            params_VI_Parameter_StringArray2Dim.Add(
                  new Omni_Class_VI_Parameter
                  {
                      Name = "ElectronicLoadDevicetype",
                      Type = ParameterTyp.String,
                      Value = Name
                  });

            string[,] str_Array2Dim;

            // Only the returned rows are evaluated. A driver error that produces no errorcode row
            // leaves Message empty.
            var err_Init_Data = NSElectronicloadInterface.ElectronicloadInterface.SearchElectronicLoad(params_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out str_Array2Dim);

            if (str_Array2Dim.GetLength(0) > 0)
            {
                for (int i = 0; i < str_Array2Dim.GetLength(0); i++)
                {
                    // The console dump needs at least four columns per row. With fewer it throws,
                    // and nothing in this method catches it.
                    System.Console.WriteLine(str_Array2Dim[i, 0] + ";" + str_Array2Dim[i, 1] + ";" + str_Array2Dim[i, 2] + ";" + str_Array2Dim[i, 3]);
                }

                for (int i = 0; i < str_Array2Dim.GetUpperBound(0) + 1; i++)
                {
                    // The keys here are electronicload1interface and electronicload1serialnumber.
                    // As for every device in this class, the value is taken from column 2.
                    if (str_Array2Dim[i, 0].ToLower() == "electronicload1interface")
                    {
                        omni_Model_Measure.pub_str_Connection = str_Array2Dim[i, 2].ToString();
                    }
                    if (str_Array2Dim[i, 0].ToLower() == "electronicload1serialnumber")
                    {
                        omni_Model_Measure.pub_str_SerialNumber = str_Array2Dim[i, 2].ToString();
                    }
                    // Any errorcode row whose value is not "0" rewrites Message. The text here
                    // names "Das Gerät" generically rather than the device kind.
                    if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() != "0")
                    {
                        omni_Model_Measure.pub_str_Message = "Das Gerät hat folgende Meldung zurück gesendet: ";
                        switch (str_Array2Dim[i, 0].ToLower())
                        {
                            case "errorcode":
                                omni_Model_Measure.pub_str_Message += "Fehler-Code: " + str_Array2Dim[i, 2].ToString();
                                break;

                            case "errordescription":
                                omni_Model_Measure.pub_str_Message += "Fehler-Beschreibung: " + str_Array2Dim[i, 2].ToString();
                                break;

                            default:
                                break;
                        }
                    }
                }
            }

            // Returned even when no rows matched. Callers tell a found device by non-empty
            // Connection and SerialNumber.
            return omni_Model_Measure;
        }


        /// <summary>
        /// Power-supply counterpart of Load_Init, returning the Omni_Model_Measure2 that
        /// Powersupply expects. The device type Name, default "", goes out as PowerSupplyDevicetype
        /// and is stored on the model. As in Load_Init, the error object from the search is not
        /// examined.
        /// </summary>
        public BrineTro.Models.Omni_Model_Measure2 Powersupply_Init(int UserID, int ItemID, int Choice, string Name = "")
        {
            BrineTro.Models.Omni_Model_Measure2 omni_Model_Measure = new BrineTro.Models.Omni_Model_Measure2();

            omni_Model_Measure.pub_str_Message = "";
            omni_Model_Measure.pub_str_Content = "";
            omni_Model_Measure.pub_str_SerialNumber = "";
            omni_Model_Measure.pub_str_Connection = "";

            omni_Model_Measure.pub_str_Name = Name;

            var params_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

            params_VI_Parameter_StringArray2Dim.Add(
                  new Omni_Class_VI_Parameter
                  {
                      Name = "PowerSupplyDevicetype",
                      Type = ParameterTyp.String,
                      Value = Name
                  });

            string[,] str_Array2Dim;

            // Of the rows SearchPowerSupply fills, only those keyed powersupply1interface,
            // powersupply1serialnumber and errorcode are used.
            var err_Init_Data = NSPowerSupplyInterface.PowerSupplyInterface.SearchPowerSupply(params_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out str_Array2Dim);

            if (str_Array2Dim.GetLength(0) > 0)
            {
                for (int i = 0; i < str_Array2Dim.GetLength(0); i++)
                {
                    // As in the other init methods, a row with fewer than four columns throws
                    // here, uncaught.
                    System.Console.WriteLine(str_Array2Dim[i, 0] + ";" + str_Array2Dim[i, 1] + ";" + str_Array2Dim[i, 2] + ";" + str_Array2Dim[i, 3]);
                }

                for (int i = 0; i < str_Array2Dim.GetUpperBound(0) + 1; i++)
                {
                    if (str_Array2Dim[i, 0].ToLower() == "powersupply1interface")
                    {
                        omni_Model_Measure.pub_str_Connection = str_Array2Dim[i, 2].ToString();
                    }

                    if (str_Array2Dim[i, 0].ToLower() == "powersupply1serialnumber")
                    {
                        omni_Model_Measure.pub_str_SerialNumber = str_Array2Dim[i, 2].ToString();
                    }
                    // A nonzero errorcode row replaces Message, but Connection and SerialNumber
                    // taken from other rows are kept. An error message and a usable device can
                    // therefore come back together.
                    if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() != "0")
                    {
                        omni_Model_Measure.pub_str_Message = "Das Gerät hat folgende Meldung zurück gesendet: ";
                        switch (str_Array2Dim[i, 0].ToLower())
                        {
                            case "errorcode":
                                omni_Model_Measure.pub_str_Message += "Fehler-Code: " + str_Array2Dim[i, 2].ToString();
                                break;

                            case "errordescription":
                                omni_Model_Measure.pub_str_Message += "Fehler-Beschreibung: " + str_Array2Dim[i, 2].ToString();
                                break;

                            default:
                                break;
                        }
                    }
                }
            }

            return omni_Model_Measure;
        }


        /// <summary>
        /// Searches for a battery tester using the fixed device type "ST2523A" rather than a Name
        /// argument, so pub_str_Name is never assigned on the returned model. Measure_Qualavel
        /// later sends the same fixed string, not the model's name. The error object from the
        /// search is not examined.
        /// </summary>
        public BrineTro.Models.Omni_Model_Measure Measure_Init_Qualavel(int UserID, int ItemID, int Choice, int PrinterChoice = 1)
        {


            BrineTro.Models.Omni_Model_Measure omni_Model_Measure = new BrineTro.Models.Omni_Model_Measure();

            omni_Model_Measure.pub_str_Message = "";
            omni_Model_Measure.pub_str_Content = "";
            omni_Model_Measure.pub_str_SerialNumber = "";
            omni_Model_Measure.pub_str_Connection = "";

            // Only the device type goes into the search. The interface and serial number come back
            // in the rows.
            var params_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

            params_VI_Parameter_StringArray2Dim.Add(
                  new Omni_Class_VI_Parameter
                  {
                      Name = "BatterytesterDevicetype",
                      Type = ParameterTyp.String,
                      Value = "ST2523A"
                  });

            string[,] str_Array2Dim;

            // Rows are matched on batterytester1interface and batterytester1serialnumber, with the
            // value taken from column 2.
            var err_Init_Data = NSBatterytesterInterface.BatterytesterInterface.SearchBatterytester(params_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out str_Array2Dim);

            if (str_Array2Dim.GetLength(0) > 0)
            {
                for (int i = 0; i < str_Array2Dim.GetLength(0); i++)
                {
                    System.Console.WriteLine(str_Array2Dim[i, 0] + ";" + str_Array2Dim[i, 1] + ";" + str_Array2Dim[i, 2] + ";" + str_Array2Dim[i, 3]);
                }

                for (int i = 0; i < str_Array2Dim.GetUpperBound(0) + 1; i++)
                {
                    // Lowercasing the key makes the match independent of the driver's
                    // capitalization. The later of two rows with the same key wins.
                    if (str_Array2Dim[i, 0].ToLower() == "batterytester1interface")
                    {
                        omni_Model_Measure.pub_str_Connection = str_Array2Dim[i, 2].ToString();
                    }
                    if (str_Array2Dim[i, 0].ToLower() == "batterytester1serialnumber")
                    {
                        omni_Model_Measure.pub_str_SerialNumber = str_Array2Dim[i, 2].ToString();
                    }
                    if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() != "0")
                    {
                        // This header ends in \r\n and the code line appends another. The message
                        // is therefore two lines, for example the header and then "Fehler-Code:
                        // 12".
                        omni_Model_Measure.pub_str_Message = "Der Batterie-Tester hat folgende Meldung zurück gesendet:\r\n";
                        switch (str_Array2Dim[i, 0].ToLower())
                        {
                            case "errorcode":
                                omni_Model_Measure.pub_str_Message += "Fehler-Code: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                break;

                            case "errordescription":
                                omni_Model_Measure.pub_str_Message += "Fehler-Beschreibung: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                break;

                            default:
                                break;
                        }
                    }
                }
            }

            return omni_Model_Measure;
        }


        /// <summary>
        /// Same as Measure_Init_Qualavel: same fixed device type, same result handling.
        /// </summary>
        public BrineTro.Models.Omni_Model_Measure Measure_Init_Corvus(int UserID, int ItemID, int Choice, int PrinterChoice = 1)
        {


            // Measure_Corvus checks the same two fields of this model before it calls the driver.
            // An unfound tester therefore makes Measure_Corvus a no-op.
            BrineTro.Models.Omni_Model_Measure omni_Model_Measure = new BrineTro.Models.Omni_Model_Measure();

            omni_Model_Measure.pub_str_Message = "";
            omni_Model_Measure.pub_str_Content = "";
            omni_Model_Measure.pub_str_SerialNumber = "";
            omni_Model_Measure.pub_str_Connection = "";

            var params_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

            params_VI_Parameter_StringArray2Dim.Add(
                  new Omni_Class_VI_Parameter
                  {
                      Name = "BatterytesterDevicetype",
                      Type = ParameterTyp.String,
                      Value = "ST2523A"
                  });

            string[,] str_Array2Dim;

            var err_Init_Data = NSBatterytesterInterface.BatterytesterInterface.SearchBatterytester(params_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out str_Array2Dim);

            if (str_Array2Dim.GetLength(0) > 0)
            {
                for (int i = 0; i < str_Array2Dim.GetLength(0); i++)
                {
                    System.Console.WriteLine(str_Array2Dim[i, 0] + ";" + str_Array2Dim[i, 1] + ";" + str_Array2Dim[i, 2] + ";" + str_Array2Dim[i, 3]);
                }

                for (int i = 0; i < str_Array2Dim.GetUpperBound(0) + 1; i++)
                {
                    if (str_Array2Dim[i, 0].ToLower() == "batterytester1interface")
                    {
                        omni_Model_Measure.pub_str_Connection = str_Array2Dim[i, 2].ToString();
                    }
                    if (str_Array2Dim[i, 0].ToLower() == "batterytester1serialnumber")
                    {
                        omni_Model_Measure.pub_str_SerialNumber = str_Array2Dim[i, 2].ToString();
                    }
                    // Each nonzero errorcode row overwrites Message. With several such rows, only
                    // the last code remains.
                    if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() != "0")
                    {
                        omni_Model_Measure.pub_str_Message = "Der Batterie-Tester hat folgende Meldung zurück gesendet:\r\n";
                        switch (str_Array2Dim[i, 0].ToLower())
                        {
                            case "errorcode":
                                omni_Model_Measure.pub_str_Message += "Fehler-Code: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                break;

                            case "errordescription":
                                omni_Model_Measure.pub_str_Message += "Fehler-Beschreibung: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                break;

                            default:
                                break;
                        }
                    }
                }
            }

            return omni_Model_Measure;
        }

        /// <summary>
        /// Takes a model from Measure_Init and runs one multimeter reading configured by
        /// specification row m + 1. It writes pub_str_Measure and pub_str_Message on that same
        /// model and returns it. Any exception, including a missing specification key, is caught
        /// and becomes an empty reading with ex.Message as the message.
        /// </summary>
        public BrineTro.Models.Omni_Model_Measure Measure(BrineTro.Models.Omni_Model_Measure omni_Model_Measure, int m, Dictionary<int, Dictionary<string, string>> dic_EndtestSpecification)
        {

            // Message is cleared first so that text from an earlier call does not survive a
            // successful reading. pub_str_Measure is not cleared here.
            omni_Model_Measure.pub_str_Message = "";
            // The specification is read one row ahead: a caller passing m = 0 reads
            // dic_EndtestSpecification[1], and m = 4 reads row 5. A missing row or key throws
            // KeyNotFoundException, which is caught below.
            m += 1;

            try
            {
                // Both fields must be non-empty, as Measure_Init fills them. If either is empty,
                // nothing is sent. The model then comes back with Message "" and pub_str_Measure
                // still holding its previous value.
                if (omni_Model_Measure.pub_str_Connection != "" & omni_Model_Measure.pub_str_SerialNumber != "")
                {


                    // Seven parameters are sent. The device type and interface come from the
                    // model, the measuring function and expected value from the specification, and
                    // autorange, count and delay are fixed.
                    var params_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MultimeterDevicetype",
                              Type = ParameterTyp.String,
                              Value = omni_Model_Measure.pub_str_Name
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MultimeterInterface",
                              Type = ParameterTyp.String,
                              Value = omni_Model_Measure.pub_str_Connection
                          });

                    // The spec's "Unit" string is passed unchanged as the measuring function; no
                    // mapping happens here.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MeasuringFunction",
                              Type = ParameterTyp.String,
                              Value = dic_EndtestSpecification[m]["Unit"]
                          });

                    // Autorange goes out as bit 0. The spec's ExpectedMeasuredValue string follows
                    // as a Double parameter and is not parsed or checked in this method.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "Autorange?",
                              Type = ParameterTyp.Bits,
                              Value = "0"
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "ExpectedMeasuredValue",
                              Type = ParameterTyp.Double,
                              Value = dic_EndtestSpecification[m]["ExpectedMeasuredValue"]
                          });

                    // Fixed at one measurement with 0 between measurements. The specification has
                    // no say in either for this method.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "NumberOfMeasurements",
                              Type = ParameterTyp.Integer,
                              Value = "1"
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "TimeBetweenMeasurements",
                              Type = ParameterTyp.Integer,
                              Value = "0"
                          });

                    string[,] str_Array2Dim;

                    // The driver returns an error object and fills the result rows that the loop
                    // below reads.
                    var err_Measure_1 = NSMultimeterInterface.MultimeterInterface.ConfigureAndReadMeasuredValues(params_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out str_Array2Dim);

                    // A driver error clears the reading and sets Message. The row loop below still
                    // runs and can replace both.
                    if (err_Measure_1.status == true)
                    {
                        omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgenden Fehler zurück gesendet:\r\n" + err_Measure_1.code.ToString() + " " + err_Measure_1.source;
                        omni_Model_Measure.pub_str_Measure = "";
                    }

                    // With an empty result, the message from the error check (if any) stands, and
                    // the reading keeps whatever value it had.
                    if (str_Array2Dim.GetLength(0) > 0)
                    {
                        for (int i = 0; i < str_Array2Dim.GetLength(0); i++)
                        {
                            System.Console.WriteLine(str_Array2Dim[i, 0] + ";" + str_Array2Dim[i, 1] + ";" + str_Array2Dim[i, 2] + ";" + str_Array2Dim[i, 3]);
                        }

                        for (int i = 0; i < str_Array2Dim.GetUpperBound(0) + 1; i++)
                        {
                            // An errorcode of "56" gets its own fixed message, and break ends the
                            // scan. No later row can then change Measure or Message.
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() == "56")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                omni_Model_Measure.pub_str_Message += "Das Messgerät ist nicht eingeschaltet oder hat keine Verbindung zum Netzwerk!\r\n";
                                break;
                            }

                            // Any other nonzero errorcode clears the reading and sets the generic
                            // header plus "Fehler-Code: n". The continue in each case jumps to the
                            // next row, so the reading assignment below is skipped for this row.
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() != "0")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                switch (str_Array2Dim[i, 0].ToLower())
                                {
                                    case "errorcode":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Code: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        continue;

                                    case "errordescription":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Beschreibung: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        continue;

                                    default:
                                        continue;
                                }
                            }

                            omni_Model_Measure.pub_str_Measure = str_Array2Dim[1, 2].ToString();


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the spec lookup, the parameter list, the driver call or the
                // console dump all end here. The model is still returned, with an empty reading
                // and the exception text as Message.
                omni_Model_Measure.pub_str_Measure = "";
                omni_Model_Measure.pub_str_Message = ex.Message;
            }

            return omni_Model_Measure;
        }



        /// <summary>
        /// Variant of Measure that sends four parameters: device type, interface, the "Unit" of
        /// spec row m + 1, and autorange bit 1. No expected value, count or delay is sent, so
        /// "Unit" is the only specification key this method needs. Result rows are handled as in
        /// Measure.
        /// </summary>
        public BrineTro.Models.Omni_Model_Measure Measure_RaldaBex(BrineTro.Models.Omni_Model_Measure omni_Model_Measure, int m, Dictionary<int, Dictionary<string, string>> dic_EndtestSpecification)
        {

            omni_Model_Measure.pub_str_Message = "";
            // Same one-row offset as Measure: m = 2 reads dic_EndtestSpecification[3].
            m += 1;

            try
            {
                // Without the Connection and SerialNumber from Measure_Init, the method returns
                // with an empty Message and the old reading.
                if (omni_Model_Measure.pub_str_Connection != "" & omni_Model_Measure.pub_str_SerialNumber != "")
                {


                    var params_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MultimeterDevicetype",
                              Type = ParameterTyp.String,
                              Value = omni_Model_Measure.pub_str_Name
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MultimeterInterface",
                              Type = ParameterTyp.String,
                              Value = omni_Model_Measure.pub_str_Connection
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MeasuringFunction",
                              Type = ParameterTyp.String,
                              Value = dic_EndtestSpecification[m]["Unit"]
                          });

                    // Autorange is on here (bit 1), whereas Measure sends 0 together with an
                    // expected value.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "Autorange?",
                              Type = ParameterTyp.Bits,
                              Value = "1"
                          });


                    string[,] str_Array2Dim;

                    // The same driver entry point as Measure, but with the shorter parameter list.
                    var err_Measure_1 = NSMultimeterInterface.MultimeterInterface.ConfigureAndReadMeasuredValues(params_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out str_Array2Dim);

                    if (err_Measure_1.status == true)
                    {
                        omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgenden Fehler zurück gesendet:\r\n" + err_Measure_1.code.ToString() + " " + err_Measure_1.source;
                        omni_Model_Measure.pub_str_Measure = "";
                    }

                    if (str_Array2Dim.GetLength(0) > 0)
                    {
                        for (int i = 0; i < str_Array2Dim.GetLength(0); i++)
                        {
                            System.Console.WriteLine(str_Array2Dim[i, 0] + ";" + str_Array2Dim[i, 1] + ";" + str_Array2Dim[i, 2] + ";" + str_Array2Dim[i, 3]);
                        }

                        for (int i = 0; i < str_Array2Dim.GetUpperBound(0) + 1; i++)
                        {
                            // Errorcode "56" ends the scan with its fixed message, exactly as in
                            // Measure.
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() == "56")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                omni_Model_Measure.pub_str_Message += "Das Messgerät ist nicht eingeschaltet oder hat keine Verbindung zum Netzwerk!\r\n";
                                break;
                            }

                            // Other nonzero codes clear the reading and set the generic message.
                            // continue then skips the rest of the loop body for that row.
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() != "0")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                switch (str_Array2Dim[i, 0].ToLower())
                                {
                                    case "errorcode":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Code: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        continue;

                                    case "errordescription":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Beschreibung: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        continue;

                                    default:
                                        continue;
                                }
                            }

                            omni_Model_Measure.pub_str_Measure = str_Array2Dim[1, 2].ToString();


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in Measure, any exception leaves an empty reading and the exception text in
                // Message.
                omni_Model_Measure.pub_str_Measure = "";
                omni_Model_Measure.pub_str_Message = ex.Message;
            }

            return omni_Model_Measure;
        }

        /// <summary>
        /// Runs a discharge on the electronic load found by Load_Init. Spec row m + 1 supplies the
        /// current ("1_Value") and duration ("TimeSpan_s"). The result rows fill pub_str_Measure,
        /// pub_str_Measure1, pub_str_Fail_Value_1 and pub_str_Fail_Value_2. Exceptions are caught
        /// and reported in Message as in Measure.
        /// </summary>
        public BrineTro.Models.Omni_Model_Measure1 Load(BrineTro.Models.Omni_Model_Measure1 omni_Model_Measure, int m, Dictionary<int, Dictionary<string, string>> dic_EndtestSpecification)
        {

            // Only Message is reset. pub_str_Measure1 and the two Fail values keep their values
            // from an earlier call unless a row of this call replaces them.
            omni_Model_Measure.pub_str_Message = "";
            // Spec row is m + 1: with m = 0, the current and time come from
            // dic_EndtestSpecification[1].
            m += 1;

            try
            {
                // Requires the Connection and SerialNumber that Load_Init filled; otherwise no
                // discharge is started.
                if (omni_Model_Measure.pub_str_Connection != "" & omni_Model_Measure.pub_str_SerialNumber != "")
                {


                    var params_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "ElectronicLoadDevicetype",
                              Type = ParameterTyp.String,
                              Value = omni_Model_Measure.pub_str_Name
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "ElectronicLoadInterface",
                              Type = ParameterTyp.String,
                              Value = omni_Model_Measure.pub_str_Connection
                          });

                    // Both values are passed as the spec strings, typed Double. Nothing here
                    // checks that they parse as numbers.
                    params_VI_Parameter_StringArray2Dim.Add(
                         new Omni_Class_VI_Parameter
                         {
                             Name = "DischargingCurrent",
                             Type = ParameterTyp.Double,
                             Value = dic_EndtestSpecification[m]["1_Value"]
                         });

                    params_VI_Parameter_StringArray2Dim.Add(
                    new Omni_Class_VI_Parameter
                    {
                        Name = "DischargingTime",
                        Type = ParameterTyp.Double,
                        Value = dic_EndtestSpecification[m]["TimeSpan_s"]
                    });


                    string[,] str_Array2Dim;

                    // The four parameters go to the electronic-load driver. The returned rows are
                    // then scanned for the error and result keys.
                    var err_Measure_1 = NSElectronicloadInterface.ElectronicloadInterface.DischarchingTest(params_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out str_Array2Dim);

                    if (err_Measure_1.status == true)
                    {
                        omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgenden Fehler zurück gesendet:\r\n" + err_Measure_1.code.ToString() + " " + err_Measure_1.source;
                        omni_Model_Measure.pub_str_Measure = "";
                    }

                    if (str_Array2Dim.GetLength(0) > 0)
                    {
                        for (int i = 0; i < str_Array2Dim.GetLength(0); i++)
                        {
                            System.Console.WriteLine(str_Array2Dim[i, 0] + ";" + str_Array2Dim[i, 1] + ";" + str_Array2Dim[i, 2] + ";" + str_Array2Dim[i, 3]);
                        }

                        for (int i = 0; i < str_Array2Dim.GetUpperBound(0) + 1; i++)
                        {
                            // Errorcode "56" ends the scan. Result rows after it are not read, so
                            // Measure1 and the Fail fields keep older values.
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() == "56")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                omni_Model_Measure.pub_str_Message += "Das Messgerät ist nicht eingeschaltet oder hat keine Verbindung zum Netzwerk!\r\n";
                                break;
                            }

                            // The switch cases here use break, which leaves only the switch, so
                            // the same row still passes through the value checks below. A nonzero
                            // errorcode clears pub_str_Measure, but a later measuredvalue1 row
                            // sets it again, so the outcome depends on row order. Rows [ErrorCode
                            // "7", MeasuredValue1 "3.2"] end with both the error message and
                            // Measure "3.2".
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() != "0")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                switch (str_Array2Dim[i, 0].ToLower())
                                {
                                    case "errorcode":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Code: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        break;

                                    case "errordescription":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Beschreibung: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        break;

                                    default:
                                        break;
                                }
                            }

                            // Each result key is matched on its own. A result without
                            // measuredvalue2 leaves pub_str_Measure1 untouched.
                            if (str_Array2Dim[i, 0].ToLower() == "measuredvalue1")
                            {
                                omni_Model_Measure.pub_str_Measure = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "measuredvalue2")
                            {
                                omni_Model_Measure.pub_str_Measure1 = str_Array2Dim[i, 2].ToString();
                            }

                            // The meanokvalue1? and meanokvalue2? values are stored unchanged as
                            // text in the Fail fields. This method makes no pass/fail decision.
                            if (str_Array2Dim[i, 0].ToLower() == "meanokvalue1?")
                            {
                                omni_Model_Measure.pub_str_Fail_Value_1 = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "meanokvalue2?")
                            {
                                omni_Model_Measure.pub_str_Fail_Value_2 = str_Array2Dim[i, 2].ToString();
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch sets only Measure and Message; Measure1 and the Fail fields keep
                // whatever the loop had written before the exception.
                omni_Model_Measure.pub_str_Measure = "";
                omni_Model_Measure.pub_str_Message = ex.Message;
            }

            return omni_Model_Measure;
        }


        /// <summary>
        /// Reads the same spec keys as Load and the same result keys. The device call is the power
        /// supply driver, with the power supply's own parameter names: it supplies the current
        /// "1_Value" for "TimeSpan_s" seconds.
        /// </summary>
        public BrineTro.Models.Omni_Model_Measure2 Powersupply(BrineTro.Models.Omni_Model_Measure2 omni_Model_Measure, int m, Dictionary<int, Dictionary<string, string>> dic_EndtestSpecification)
        {

            // Message is reset. Measure1 and the Fail fields carry over from an earlier call when
            // no row replaces them.
            omni_Model_Measure.pub_str_Message = "";
            // One row ahead again: m = 1 reads dic_EndtestSpecification[2].
            m += 1;

            try
            {
                // Requires the Connection and SerialNumber from Powersupply_Init. Otherwise the
                // model comes back unchanged apart from an empty Message.
                if (omni_Model_Measure.pub_str_Connection != "" & omni_Model_Measure.pub_str_SerialNumber != "")
                {


                    var params_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "PowerSupplyDevicetype",
                              Type = ParameterTyp.String,
                              Value = omni_Model_Measure.pub_str_Name
                          });

                    // The interface string that Powersupply_Init stored is sent back unchanged.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "PowerSupplyInterface",
                              Type = ParameterTyp.String,
                              Value = omni_Model_Measure.pub_str_Connection
                          });

                    // The spec keys "1_Value" and "TimeSpan_s" are the same ones Load reads;
                    // missing keys throw and end in the catch.
                    params_VI_Parameter_StringArray2Dim.Add(
                         new Omni_Class_VI_Parameter
                         {
                             Name = "DischarchingCurrent",
                             Type = ParameterTyp.Double,
                             Value = dic_EndtestSpecification[m]["1_Value"]
                         });

                    params_VI_Parameter_StringArray2Dim.Add(
                    new Omni_Class_VI_Parameter
                    {
                        Name = "DischarchingTime",
                        Type = ParameterTyp.Double,
                        Value = dic_EndtestSpecification[m]["TimeSpan_s"]
                    });


                    string[,] str_Array2Dim;

                    var err_Measure_1 = NSPowerSupplyInterface.PowerSupplyInterface.SearchPowerSupply(params_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out str_Array2Dim);

                    if (err_Measure_1.status == true)
                    {
                        omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgenden Fehler zurück gesendet:\r\n" + err_Measure_1.code.ToString() + " " + err_Measure_1.source;
                        omni_Model_Measure.pub_str_Measure = "";
                    }

                    if (str_Array2Dim.GetLength(0) > 0)
                    {
                        for (int i = 0; i < str_Array2Dim.GetLength(0); i++)
                        {
                            System.Console.WriteLine(str_Array2Dim[i, 0] + ";" + str_Array2Dim[i, 1] + ";" + str_Array2Dim[i, 2] + ";" + str_Array2Dim[i, 3]);
                        }

                        for (int i = 0; i < str_Array2Dim.GetUpperBound(0) + 1; i++)
                        {
                            // Errorcode "56" stops the scan with its fixed message; no result row
                            // after it is read.
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() == "56")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                omni_Model_Measure.pub_str_Message += "Das Messgerät ist nicht eingeschaltet oder hat keine Verbindung zum Netzwerk!\r\n";
                                break;
                            }

                            // Other nonzero codes clear the reading and set the generic message.
                            // break leaves only the switch, so later value rows can still fill the
                            // fields.
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() != "0")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                switch (str_Array2Dim[i, 0].ToLower())
                                {
                                    case "errorcode":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Code: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        break;

                                    case "errordescription":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Beschreibung: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        break;

                                    default:
                                        break;
                                }
                            }

                            // Result keys and target fields are the same as in Load. A later
                            // matching row overwrites an earlier one.
                            if (str_Array2Dim[i, 0].ToLower() == "measuredvalue1")
                            {
                                omni_Model_Measure.pub_str_Measure = str_Array2Dim[i, 2].ToString();

                            }

                            if (str_Array2Dim[i, 0].ToLower() == "measuredvalue2")
                            {
                                omni_Model_Measure.pub_str_Measure1 = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "meanokvalue1?")
                            {
                                omni_Model_Measure.pub_str_Fail_Value_1 = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "meanokvalue2?")
                            {
                                omni_Model_Measure.pub_str_Fail_Value_2 = str_Array2Dim[i, 2].ToString();
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception leaves an empty reading and the exception text in Message; the
                // other fields stay as they were.
                omni_Model_Measure.pub_str_Measure = "";
                omni_Model_Measure.pub_str_Message = ex.Message;
            }

            return omni_Model_Measure;
        }

        /// <summary>
        /// Reads impedance and voltage from the battery tester found by Measure_Init_Qualavel,
        /// configured from specification row m itself. The row must hold Unit,
        /// ImpedanceExpectedMeasuredValue, VoltageExpectedMeasuredValue, Measurements, TimeSpan_ms,
        /// NumberOfTries and both "MaxDeviationFromMeanValueN in %" keys. A missing key throws
        /// before the driver call and ends in Message. Results fill Measure, Measure1, both
        /// deviation values and both Fail values.
        /// </summary>
        public BrineTro.Models.Omni_Model_Measure Measure_Qualavel(BrineTro.Models.Omni_Model_Measure omni_Model_Measure, int m, Dictionary<int, Dictionary<string, string>> dic_EndtestSpecification)
        {

            // There is no m += 1 here. The same m passed to Measure would address a different
            // specification row in this method.
            omni_Model_Measure.pub_str_Message = "";

            try
            {
                // Needs Connection and SerialNumber from Measure_Init_Qualavel; without them
                // nothing is sent.
                if (omni_Model_Measure.pub_str_Connection != "" & omni_Model_Measure.pub_str_SerialNumber != "")
                {


                    var params_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

                    // The device type is the fixed string, not pub_str_Name, and matches the
                    // search in Measure_Init_Qualavel.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "BatterytesterDevicetype",
                              Type = ParameterTyp.String,
                              Value = "ST2523A"
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "BatterytesterInterface",
                              Type = ParameterTyp.String,
                              Value = omni_Model_Measure.pub_str_Connection
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MeasuringFunction",
                              Type = ParameterTyp.String,
                              Value = dic_EndtestSpecification[m]["Unit"]
                          });

                    // Both autorange bits are 0, and each quantity gets its own expected value
                    // from the specification.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "ImpedanceAutorange?",
                              Type = ParameterTyp.Bits,
                              Value = "0"
                          });
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "ImpedanceExpectedMeasuredValue",
                              Type = ParameterTyp.Double,
                              Value = dic_EndtestSpecification[m]["ImpedanceExpectedMeasuredValue"]
                          });
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "VoltageAutorange?",
                              Type = ParameterTyp.Bits,
                              Value = "0"
                          });
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "VoltageExpectedMeasuredValue",
                              Type = ParameterTyp.Double,
                              Value = dic_EndtestSpecification[m]["VoltageExpectedMeasuredValue"]
                          });

                    // Count, delay and number of tries come from the specification as strings
                    // typed Integer. "TimeSpan_ms" feeds TimeBetweenMeasurements.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "NumberOfMeasurements",
                              Type = ParameterTyp.Integer,
                              Value = dic_EndtestSpecification[m]["Measurements"]
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "TimeBetweenMeasurements",
                              Type = ParameterTyp.Integer,
                              Value = dic_EndtestSpecification[m]["TimeSpan_ms"]
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "NumberOfTries",
                              Type = ParameterTyp.Integer,
                              Value = dic_EndtestSpecification[m]["NumberOfTries"]
                          });

                    // The specification keys include the " in %" suffix while the parameter names
                    // sent do not. The lookup needs the exact key text, suffix included.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MaxDeviationFromMeanValue1",
                              Type = ParameterTyp.Double,
                              Value = dic_EndtestSpecification[m]["MaxDeviationFromMeanValue1 in %"]
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MaxDeviationFromMeanValue2",
                              Type = ParameterTyp.Double,
                              Value = dic_EndtestSpecification[m]["MaxDeviationFromMeanValue2 in %"]
                          });

                    // Rate is fixed to "fast" here; Measure_Corvus sends "slow".
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MeasuringRate",
                              Type = ParameterTyp.String,
                              Value = "fast"
                          });

                    string[,] str_Array2Dim;

                    // The battery-tester driver gets all thirteen parameters in one call. Its rows
                    // are then scanned below.
                    var err_Measure_1 = NSBatterytesterInterface.BatterytesterInterface.ConfigureAndReadMeasuredValuesBatterytester(params_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out str_Array2Dim);

                    if (err_Measure_1.status == true)
                    {
                        omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgenden Fehler zurück gesendet:\r\n" + err_Measure_1.code.ToString() + " " + err_Measure_1.source;
                        omni_Model_Measure.pub_str_Measure = "";
                    }

                    if (str_Array2Dim.GetLength(0) > 0)
                    {
                        for (int i = 0; i < str_Array2Dim.GetLength(0); i++)
                        {
                            System.Console.WriteLine(str_Array2Dim[i, 0] + ";" + str_Array2Dim[i, 1] + ";" + str_Array2Dim[i, 2] + ";" + str_Array2Dim[i, 3]);
                        }

                        for (int i = 0; i < str_Array2Dim.GetUpperBound(0) + 1; i++)
                        {
                            // Errorcode "56" ends the scan, so later deviation and Fail rows are
                            // not read.
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() == "56")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                omni_Model_Measure.pub_str_Message += "Das Messgerät ist nicht eingeschaltet oder hat keine Verbindung zum Netzwerk!\r\n";
                                break;
                            }

                            // A nonzero code clears the reading and sets the generic message. As
                            // in Load, a measuredvalue1 row after it sets the reading again.
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() != "0")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                switch (str_Array2Dim[i, 0].ToLower())
                                {
                                    case "errorcode":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Code: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        break;

                                    case "errordescription":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Beschreibung: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        break;

                                    default:
                                        break;
                                }
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "measuredvalue1")
                            {
                                omni_Model_Measure.pub_str_Measure = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "measuredvalue2")
                            {
                                omni_Model_Measure.pub_str_Measure1 = str_Array2Dim[i, 2].ToString();
                            }

                            // The driver's calculated maximum deviations are stored as text in
                            // pub_str_deviation_Value_1 and _2. Nothing here compares them with
                            // the limits sent above.
                            if (str_Array2Dim[i, 0].ToLower() == "maxcalculateddeviationfrommeanvalue1")
                            {
                                omni_Model_Measure.pub_str_deviation_Value_1 = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "maxcalculateddeviationfrommeanvalue2")
                            {
                                omni_Model_Measure.pub_str_deviation_Value_2 = str_Array2Dim[i, 2].ToString();
                            }

                            // The Fail fields take the meanokvalue rows unchanged. Interpreting
                            // them is left to the caller.
                            if (str_Array2Dim[i, 0].ToLower() == "meanokvalue1?")
                            {
                                omni_Model_Measure.pub_str_Fail_Value_1 = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "meanokvalue2?")
                            {
                                omni_Model_Measure.pub_str_Fail_Value_2 = str_Array2Dim[i, 2].ToString();
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including a missing specification key, end here with an empty
                // reading and the exception text as Message.
                omni_Model_Measure.pub_str_Measure = "";
                omni_Model_Measure.pub_str_Message = ex.Message;
            }

            return omni_Model_Measure;
        }


        /// <summary>
        /// Fixed single-shot variant of Measure_Qualavel. m is again used unshifted. Only Unit and
        /// the two expected values come from the spec.
        /// </summary>
        public BrineTro.Models.Omni_Model_Measure Measure_Corvus(BrineTro.Models.Omni_Model_Measure omni_Model_Measure, int m, Dictionary<int, Dictionary<string, string>> dic_EndtestSpecification)
        {

            // Only Message is reset. Earlier Measure1, deviation and Fail values remain until rows
            // replace them.
            omni_Model_Measure.pub_str_Message = "";

            try
            {
                // Needs the Connection and SerialNumber from Measure_Init_Corvus.
                if (omni_Model_Measure.pub_str_Connection != "" & omni_Model_Measure.pub_str_SerialNumber != "")
                {


                    var params_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "BatterytesterDevicetype",
                              Type = ParameterTyp.String,
                              Value = "ST2523"
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "BatterytesterInterface",
                              Type = ParameterTyp.String,
                              Value = omni_Model_Measure.pub_str_Connection
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MeasuringFunction",
                              Type = ParameterTyp.String,
                              Value = dic_EndtestSpecification[m]["Unit"]
                          });

                    // Impedance autorange stays 0 with an expected value from the specification.
                    // Voltage autorange is 1, yet the voltage expected value is still sent.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "ImpedanceAutorange?",
                              Type = ParameterTyp.Bits,
                              Value = "0"
                          });
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "ImpedanceExpectedMeasuredValue",
                              Type = ParameterTyp.Double,
                              Value = dic_EndtestSpecification[m]["ImpedanceExpectedMeasuredValue"]
                          });
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "VoltageAutorange?",
                              Type = ParameterTyp.Bits,
                              Value = "1"
                          });
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "VoltageExpectedMeasuredValue",
                              Type = ParameterTyp.Double,
                              Value = dic_EndtestSpecification[m]["VoltageExpectedMeasuredValue"]
                          });

                    // One measurement with no delay. The count and delay are constants here, where
                    // Measure_Qualavel reads them from the specification.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "NumberOfMeasurements",
                              Type = ParameterTyp.Integer,
                              Value = "1"
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "TimeBetweenMeasurements",
                              Type = ParameterTyp.Integer,
                              Value = "0"
                          });

                    // NumberOfTries is fixed at 1 and both deviation limits at "100", instead of
                    // specification entries.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "NumberOfTries",
                              Type = ParameterTyp.Integer,
                              Value = "1"
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MaxDeviationFromMeanValue1",
                              Type = ParameterTyp.Double,
                              Value = "100"
                          });

                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MaxDeviationFromMeanValue2",
                              Type = ParameterTyp.Double,
                              Value = "100"
                          });

                    // Rate "slow", in contrast to the "fast" of Measure_Qualavel.
                    params_VI_Parameter_StringArray2Dim.Add(
                          new Omni_Class_VI_Parameter
                          {
                              Name = "MeasuringRate",
                              Type = ParameterTyp.String,
                              Value = "slow"
                          });

                    string[,] str_Array2Dim;

                    var err_Measure_1 = NSBatterytesterInterface.BatterytesterInterface.ConfigureAndReadMeasuredValuesBatterytester(params_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out str_Array2Dim);

                    if (err_Measure_1.status == true)
                    {
                        omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgenden Fehler zurück gesendet:\r\n" + err_Measure_1.code.ToString() + " " + err_Measure_1.source;
                        omni_Model_Measure.pub_str_Measure = "";
                    }

                    if (str_Array2Dim.GetLength(0) > 0)
                    {
                        for (int i = 0; i < str_Array2Dim.GetLength(0); i++)
                        {
                            System.Console.WriteLine(str_Array2Dim[i, 0] + ";" + str_Array2Dim[i, 1] + ";" + str_Array2Dim[i, 2] + ";" + str_Array2Dim[i, 3]);
                        }

                        for (int i = 0; i < str_Array2Dim.GetUpperBound(0) + 1; i++)
                        {
                            // Errorcode "56" stops the scan with its fixed message.
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() == "56")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                omni_Model_Measure.pub_str_Message += "Das Messgerät ist nicht eingeschaltet oder hat keine Verbindung zum Netzwerk!\r\n";
                                break;
                            }

                            // Other nonzero codes clear the reading. break leaves only the switch,
                            // so later value rows can still fill fields.
                            if (str_Array2Dim[i, 0].ToLower() == "errorcode" & str_Array2Dim[i, 2].ToString() != "0")
                            {
                                omni_Model_Measure.pub_str_Measure = "";
                                omni_Model_Measure.pub_str_Message = "Das Messgerät hat folgende Meldung zurück gesendet:\r\n";
                                switch (str_Array2Dim[i, 0].ToLower())
                                {
                                    case "errorcode":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Code: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        break;

                                    case "errordescription":
                                        omni_Model_Measure.pub_str_Message += "Fehler-Beschreibung: " + str_Array2Dim[i, 2].ToString() + "\r\n";
                                        break;

                                    default:
                                        break;
                                }
                            }

                            // The same result keys and target fields as Measure_Qualavel,
                            // including both calculated deviations.
                            if (str_Array2Dim[i, 0].ToLower() == "measuredvalue1")
                            {
                                omni_Model_Measure.pub_str_Measure = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "measuredvalue2")
                            {
                                omni_Model_Measure.pub_str_Measure1 = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "maxcalculateddeviationfrommeanvalue1")
                            {
                                omni_Model_Measure.pub_str_deviation_Value_1 = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "maxcalculateddeviationfrommeanvalue2")
                            {
                                omni_Model_Measure.pub_str_deviation_Value_2 = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "meanokvalue1?")
                            {
                                omni_Model_Measure.pub_str_Fail_Value_1 = str_Array2Dim[i, 2].ToString();
                            }

                            if (str_Array2Dim[i, 0].ToLower() == "meanokvalue2?")
                            {
                                omni_Model_Measure.pub_str_Fail_Value_2 = str_Array2Dim[i, 2].ToString();
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception leaves an empty reading and the exception text in Message.
                omni_Model_Measure.pub_str_Measure = "";
                omni_Model_Measure.pub_str_Message = ex.Message;
            }

            return omni_Model_Measure;
        }

        /// <summary>
        /// Stores the XML end-test result for the pack whose SPSN is SerialNumber. It returns true
        /// only when the database reports exactly one changed row for each statement it runs. The
        /// pack is looked up on server 1. If the pack already points to a result, that row is
        /// updated in place. Otherwise a new result row is inserted on the configured result server
        /// and pack_ids is pointed at it. Exceptions are printed and give false.
        /// </summary>
        public bool SetResult_Measure(int OrderItemID,  string SerialNumber, int UserID, string str_XML_Endtest_Result)
        {
            bool bool_out = false;
            try
            {
                Dictionary<int, Omni_Model_MySQLServer> dic_Server = new Dictionary<int, Omni_Model_MySQLServer>();
                dic_Server.Clear();
                dic_Server = new Omni_Class_MySQL().Get_SQLServers();
                // Server 1 must be configured, since both the pack lookup and the link update go
                // there. Without it, the method returns false without touching any database.
                if (dic_Server.ContainsKey(1))
                {
                    // One parameter list is shared by every statement and only grows. @Result_ID
                    // is added in just one of the two branches, so no name is added twice.
                    List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });

                    // Both stay 0 when no pack row is found, when either column is NULL, or when a
                    // value does not parse as an int. Data_ID_Out 0 then selects the insert path.
                    int Data_Server_Out = 0;
                    int Data_ID_Out = 0;

                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@SPSN", ParameterValue = SerialNumber });

                    // Only rows with Delete = 0 count. If several match, Rows[0] is used, and
                    // without ORDER BY the query does not fix which row that is.
                    DataTable dat_Result = new Omni_Class_MySQL().ExecuteReader(dic_Server[1], lst_MySQLParameters, "Select `Result_Server`, `Result_ID` FROM `pack_ids` WHERE (`SPSN` = @SPSN) AND (`Delete` = @Delete)");
                    if (dat_Result != null && dat_Result.Rows.Count > 0)
                    {
                        DataRow dr_Result = dat_Result.Rows[0];
                        // Both columns must be non-NULL before either is parsed, so a half-filled
                        // link is treated like no link.
                        if (dr_Result[0] != DBNull.Value && dr_Result[1] != DBNull.Value)
                        {
                            int.TryParse(dr_Result[0].ToString(), out Data_Server_Out);
                            int.TryParse(dr_Result[1].ToString(), out Data_ID_Out);
                        }
                    }

                    // These are added after the lookup because only the write statements use them.
                    // DateTime.Now is local time and goes into both the Created and the Changed
                    // columns on insert.
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_CP", ParameterValue = str_XML_Endtest_Result });

                    if (Data_ID_Out == 0)
                    {
                        // The server for new results is read from config key
                        // Current_Item_Result_Server. Convert.ToInt32 throws on non-numeric text,
                        // which lands in the catch and returns false.
                        int Result_Server = Convert.ToInt32(new Omni_Class_Config().GetConfigValue("Current_Item_Result_Server", 1, "3"));

                        // If the configured number is not among the SQL servers, nothing is
                        // written and the method returns false.
                        if (dic_Server.ContainsKey(Result_Server))
                        {
                            // GetSetTan yields the new Result_ID for result_eol_test on that
                            // server. The insert writes it, and the pack row is then pointed at
                            // it.
                            int Result_ID = new Omni_Class_TAN().GetSetTan("result_eol_test", dic_Server[Result_Server]);

                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_Server", ParameterValue = Result_Server });
                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Result_ID });


                            // The new row is inserted as active and not deleted, with Passed_CP 1
                            // and the XML in Result_CP. Created and changed user and time are
                            // identical.
                            int int_1 = new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[Result_Server], lst_MySQLParameters, @"INSERT INTO `result_eol_test` (`Result_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Result_CP`, `Passed_CP`) VALUES (@Result_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Result_CP, 1)");

                            // && runs the pack_ids update only when the insert affected exactly
                            // one row. The two are separate calls. If the update does not report 1
                            // (for example, because no pack row with this SPSN exists), the result
                            // row stays inserted and the method returns false.
                            if (int_1 == 1 && new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[1], lst_MySQLParameters, @"UPDATE `pack_ids` SET `Result_Server` = @Result_Server, `Result_ID` = @Result_ID WHERE (`SPSN` = @SPSN) AND (`Delete` = @Delete)") == 1)
                            {
                                bool_out = true;
                            }
                        }
                    }
                    else
                    {
                        // A pack with a Result_ID but Result_Server 0 falls through here and
                        // returns false without writing anything.
                        if (Data_Server_Out != 0 && Data_ID_Out != 0)
                        {

                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Data_ID_Out });



                            // Updates the existing row on the server stored in the pack, not on
                            // the configured result server. @Active supplies both the value 1 for
                            // Passed_CP and the Active filter, so only an active, non-deleted row
                            // changes. If Data_Server_Out is not a configured server, the
                            // dictionary lookup throws and the method returns false.
                            int int_1 = new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[Data_Server_Out], lst_MySQLParameters, @"UPDATE `result_eol_test` SET `Result_CP` = @Result_CP, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow, `Passed_CP` = @Active WHERE (`Result_ID` = @Result_ID) AND (`Delete` = @Delete) AND (`Active` = @Active)");

                            if (int_1 == 1)
                            {
                                bool_out = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { System.Console.WriteLine(ex.Message); }

            return bool_out;
        }

        public bool SetResult_Measure_New(int OrderItemID, string SerialNumber, int UserID,  int Production_Server, string str_XML_Endtest_Result)
        {
            bool bool_out = false;
            try
            {
                Dictionary<int, Omni_Model_MySQLServer> dic_Server = new Dictionary<int, Omni_Model_MySQLServer>();
                dic_Server.Clear();
                dic_Server = new Omni_Class_MySQL().Get_SQLServers();
                // Production_Server must be a configured server; otherwise nothing happens and
                // false is returned.
                if (dic_Server.ContainsKey(Production_Server))
                {
                    List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });


                    int Data_Server_Out = 0;
                    int Data_ID_Out = 0;

                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@SN", ParameterValue = SerialNumber });

                    // The lookup uses the SN column on Production_Server. Only the first
                    // non-deleted match is used.
                    DataTable dat_Result = new Omni_Class_MySQL().ExecuteReader(dic_Server[Production_Server], lst_MySQLParameters, "Select `Result_Server`, `Result_ID` FROM `pack_ids` WHERE (`SN` = @SN) AND (`Delete` = @Delete)");
                    if (dat_Result != null && dat_Result.Rows.Count > 0)
                    {
                        DataRow dr_Result = dat_Result.Rows[0];
                        // A NULL in either link column leaves both values 0, which leads to a new
                        // result row.
                        if (dr_Result[0] != DBNull.Value && dr_Result[1] != DBNull.Value)
                        {
                            int.TryParse(dr_Result[0].ToString(), out Data_Server_Out);
                            int.TryParse(dr_Result[1].ToString(), out Data_ID_Out);
                        }
                    }

                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_CP", ParameterValue = str_XML_Endtest_Result });

                    if (Data_ID_Out == 0)
                    {
                        // The config lookup is scoped by Production_Server rather than by a fixed
                        // server number.
                        int Result_Server = Convert.ToInt32(new Omni_Class_Config().GetConfigValue("Current_Item_Result_Server", Production_Server, "3"));

                        if (dic_Server.ContainsKey(Result_Server))
                        {
                            int Result_ID = new Omni_Class_TAN().GetSetTan("result_eol_test", dic_Server[Result_Server]);

                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_Server", ParameterValue = Result_Server });
                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Result_ID });

                            // New rows set Result_SN and Passed_SN 1. The _CP columns are not
                            // written by this insert.
                            int int_1 = new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[Result_Server], lst_MySQLParameters, @"INSERT INTO `result_eol_test` (`Result_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Result_SN`, `Passed_SN`) VALUES (@Result_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Result_CP, 1)");

                            // The link update goes back to Production_Server, matching the lookup,
                            // and runs only after a one-row insert.
                            if (int_1 == 1 && new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[Production_Server], lst_MySQLParameters, @"UPDATE `pack_ids` SET `Result_Server` = @Result_Server, `Result_ID` = @Result_ID WHERE (`SN` = @SN) AND (`Delete` = @Delete)") == 1)
                            {
                                bool_out = true;
                            }
                        }
                    }
                    else
                    {
                        if (Data_Server_Out != 0 && Data_ID_Out != 0)
                        {

                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Data_ID_Out });



                            // Overwrites Result_SN and Passed_SN on the existing result row. An
                            // inactive or deleted row is not matched, so the call returns false.
                            int int_1 = new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[Data_Server_Out], lst_MySQLParameters, @"UPDATE `result_eol_test` SET `Result_SN` = @Result_CP, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow, `Passed_SN` = @Active WHERE (`Result_ID` = @Result_ID) AND (`Delete` = @Delete) AND (`Active` = @Active)");

                            if (int_1 == 1)
                            {
                                bool_out = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { System.Console.WriteLine(ex.Message); }

            return bool_out;
        }


        /// <summary>
        /// Overload that keys the pack by SN on Data_Server, as SetResult_Measure_New does, but
        /// writes the _CP columns like the first overload. Data_Server also scopes the config
        /// lookup and receives the pack_ids link update.
        /// </summary>
        public bool SetResult_Measure(int OrderItemID, string SerialNumber, int UserID, string str_XML_Endtest_Result, int Data_Server)
        {
            bool bool_out = false;
            try
            {
                Dictionary<int, Omni_Model_MySQLServer> dic_Server = new Dictionary<int, Omni_Model_MySQLServer>();
                dic_Server.Clear();
                dic_Server = new Omni_Class_MySQL().Get_SQLServers();
                // An unconfigured Data_Server makes the method return false without any query.
                if (dic_Server.ContainsKey(Data_Server))
                {
                    List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });


                    int Data_Server_Out = 0;
                    int Data_ID_Out = 0;

                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@SN", ParameterValue = SerialNumber });

                    // The lookup matches SN, not SPSN, on Data_Server.
                    DataTable dat_Result = new Omni_Class_MySQL().ExecuteReader(dic_Server[Data_Server], lst_MySQLParameters, "Select `Result_Server`, `Result_ID` FROM `pack_ids` WHERE (`SN` = @SN) AND (`Delete` = @Delete)");
                    if (dat_Result != null && dat_Result.Rows.Count > 0)
                    {
                        DataRow dr_Result = dat_Result.Rows[0];
                        if (dr_Result[0] != DBNull.Value && dr_Result[1] != DBNull.Value)
                        {
                            int.TryParse(dr_Result[0].ToString(), out Data_Server_Out);
                            int.TryParse(dr_Result[1].ToString(), out Data_ID_Out);
                        }
                    }

                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_CP", ParameterValue = str_XML_Endtest_Result });

                    if (Data_ID_Out == 0)
                    {
                        // Config scope is Data_Server; a non-numeric value throws and ends as
                        // false.
                        int Result_Server = Convert.ToInt32(new Omni_Class_Config().GetConfigValue("Current_Item_Result_Server", Data_Server, "3"));

                        if (dic_Server.ContainsKey(Result_Server))
                        {
                            int Result_ID = new Omni_Class_TAN().GetSetTan("result_eol_test", dic_Server[Result_Server]);

                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_Server", ParameterValue = Result_Server });
                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Result_ID });

                            // Inserts with Result_CP and Passed_CP, like the first overload.
                            int int_1 = new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[Result_Server], lst_MySQLParameters, @"INSERT INTO `result_eol_test` (`Result_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Result_CP`, `Passed_CP`) VALUES (@Result_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Result_CP, 1)");

                            // The link update goes to Data_Server and counts only if it reports
                            // one row.
                            if (int_1 == 1 && new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[Data_Server], lst_MySQLParameters, @"UPDATE `pack_ids` SET `Result_Server` = @Result_Server, `Result_ID` = @Result_ID WHERE (`SN` = @SN) AND (`Delete` = @Delete)") == 1)
                            {
                                bool_out = true;
                            }
                        }
                    }
                    else
                    {
                        if (Data_Server_Out != 0 && Data_ID_Out != 0)
                        {

                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Data_ID_Out });



                            // The existing result is updated on the server stored in the pack,
                            // which may differ from Data_Server.
                            int int_1 = new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[Data_Server_Out], lst_MySQLParameters, @"UPDATE `result_eol_test` SET `Result_CP` = @Result_CP, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow, `Passed_CP` = @Active WHERE (`Result_ID` = @Result_ID) AND (`Delete` = @Delete) AND (`Active` = @Active)");

                            if (int_1 == 1)
                            {
                                bool_out = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { System.Console.WriteLine(ex.Message); }

            return bool_out;
        }


        /// <summary>
        /// Overload keyed by SPSN. The pack lookup and the link-back update go to server 1, and the
        /// config scope is server 3. bool_Space_2 only selects this overload.
        /// </summary>
        public bool SetResult_Measure(int OrderItemID, string SerialNumber,  int UserID,string str_XML_Endtest_Result,  bool bool_Space_2)
        {
            bool bool_out = false;
            try
            {
                Dictionary<int, Omni_Model_MySQLServer> dic_Server = new Dictionary<int, Omni_Model_MySQLServer>();
                dic_Server.Clear();
                dic_Server = new Omni_Class_MySQL().Get_SQLServers();
                if (dic_Server.ContainsKey(1))
                {
                    List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });

                    int Data_Server_Out = 0;
                    int Data_ID_Out = 0;

                    // The lookup key is the SPSN column on server 1, as in the first overload.
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@SPSN", ParameterValue = SerialNumber });

                    DataTable dat_Result = new Omni_Class_MySQL().ExecuteReader(dic_Server[1], lst_MySQLParameters, "Select `Result_Server`, `Result_ID` FROM `pack_ids` WHERE (`SPSN` = @SPSN) AND (`Delete` = @Delete)");
                    if (dat_Result != null && dat_Result.Rows.Count > 0)
                    {
                        DataRow dr_Result = dat_Result.Rows[0];
                        if (dr_Result[0] != DBNull.Value && dr_Result[1] != DBNull.Value)
                        {
                            int.TryParse(dr_Result[0].ToString(), out Data_Server_Out);
                            int.TryParse(dr_Result[1].ToString(), out Data_ID_Out);
                        }
                    }

                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_CP", ParameterValue = str_XML_Endtest_Result });

                    // A missing or half-filled link on the pack leads to a fresh result row.
                    if (Data_ID_Out == 0)
                    {
                        int Result_Server = Convert.ToInt32(new Omni_Class_Config().GetConfigValue("Current_Item_Result_Server", 3, "3"));

                        if (dic_Server.ContainsKey(Result_Server))
                        {
                            int Result_ID = new Omni_Class_TAN().GetSetTan("result_eol_test", dic_Server[Result_Server]);

                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_Server", ParameterValue = Result_Server });
                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Result_ID });

                            // New rows carry the XML in Result_CP with Passed_CP 1.
                            int int_1 = new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[Result_Server], lst_MySQLParameters, @"INSERT INTO `result_eol_test` (`Result_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Result_CP`, `Passed_CP`) VALUES (@Result_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Result_CP, 1)");

                            // The link update runs on server 1 only after a one-row insert; the
                            // method reports true only if it also changes one row.
                            if (int_1 == 1 && new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[1], lst_MySQLParameters, @"UPDATE `pack_ids` SET `Result_Server` = @Result_Server, `Result_ID` = @Result_ID WHERE (`SPSN` = @SPSN) AND (`Delete` = @Delete)") == 1)
                            {
                                bool_out = true;
                            }
                        }
                    }
                    else
                    {
                        if (Data_Server_Out != 0 && Data_ID_Out != 0)
                        {

                            lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Data_ID_Out });



                            // An existing link updates the result in place on its stored server,
                            // filtered to active, non-deleted rows.
                            int int_1 = new Omni_Class_MySQL().ExecuteNonQuery(dic_Server[Data_Server_Out], lst_MySQLParameters, @"UPDATE `result_eol_test` SET `Result_CP` = @Result_CP, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow, `Passed_CP` = @Active WHERE (`Result_ID` = @Result_ID) AND (`Delete` = @Delete) AND (`Active` = @Active)");

                            if (int_1 == 1)
                            {
                                bool_out = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { System.Console.WriteLine(ex.Message); }

            return bool_out;
        }


        /// <summary>
        /// Returns the stored Result_CP XML for the pack with this SPSN, or "" when anything is
        /// missing or throws (its message is written out). It runs only when server key 1, where the
        /// pack lookup goes, is configured.
        /// </summary>
        public string GetResult_Measure(int OrderItemID, string   SerialNumber)
        {
            string str_Buffer = "";
            try
            {
                Dictionary<int, Omni_Model_MySQLServer> dic_Server = new Dictionary<int, Omni_Model_MySQLServer>();
                dic_Server.Clear();
                dic_Server = new Omni_Class_MySQL().Get_SQLServers();
                if (dic_Server.ContainsKey(1))
                {
                    List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });

                    // These stay 0 unless the pack row has both link columns filled with integers.
                    // In that case no second query runs and "" is returned.
                    int Data_Server_Out = 0;
                    int Data_ID_Out = 0;

                    lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@SPSN", ParameterValue = SerialNumber });

                    DataTable dat_Result = new Omni_Class_MySQL().ExecuteReader(dic_Server[1], lst_MySQLParameters, "Select `Result_Server`, `Result_ID` FROM `pack_ids` WHERE (`SPSN` = @SPSN) AND (`Delete` = @Delete)");
                    if (dat_Result != null && dat_Result.Rows.Count > 0)
                    {
                        DataRow dr_Result = dat_Result.Rows[0];
                        if (dr_Result[0] != DBNull.Value && dr_Result[1] != DBNull.Value)
                        {
                            int.TryParse(dr_Result[0].ToString(), out Data_Server_Out);
                            int.TryParse(dr_Result[1].ToString(), out Data_ID_Out);
                        }
                    }

                    // Both values must be nonzero. The result row is then read from the server
                    // stored in the pack.
                    if (Data_Server_Out != 0 && Data_ID_Out != 0)
                    {
                        lst_MySQLParameters.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Data_ID_Out });

                        // Only active, non-deleted result rows match. The helper returns the first
                        // column of the first row as a string. An unconfigured Data_Server_Out
                        // throws, and the catch leaves "".
                        str_Buffer = new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(dic_Server[Data_Server_Out], lst_MySQLParameters, "SELECT `Result_CP` FROM `result_eol_test` WHERE (`Result_ID` = @Result_ID) AND (`Delete` = @Delete) AND (`Active` = @Active)");

                    }
                }
            }
            catch (Exception ex)
            { System.Console.WriteLine(ex.Message); }

            return str_Buffer;
        }
    }
}
