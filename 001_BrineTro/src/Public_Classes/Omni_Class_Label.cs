/*
 * Prepares label printers and sends label jobs to them through LabelPrint, and keeps the label
 * data those jobs need in MySQL tables. Label_Init fills a model from settings stored for this
 * machine and item: printer address and type, heat, speed and label content. When no content is
 * stored it asks the operator for a file, then sends an init request. Label_Print and Label_Design
 * take that same model back with a serial number, a production time and an optional MAC ID, add
 * item-specific dynamic fields, and send a print or design request. Printer errors come back as
 * text in the model's message field. The other methods read or write the label relation, content,
 * heat, speed and per-machine printer rows that Label_Init reads.
 */
namespace BrineTro.Public_Classes {
    using BrineTro.Models;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using NSLabelPrint;

    /// <summary>
    /// Holds no fields; every method builds its own database and helper objects, so instances carry
    /// no state between calls and all state travels in the Omni_Model_Label passed in and returned.
    /// </summary>
    public class Omni_Class_Label  {
        /// <summary>
        /// Returns a model whose pub_str_Message is empty when nothing went wrong. Any non-empty
        /// message is a German text for the operator. The model must come from here before
        /// Label_Print or Label_Design, which reuse its address, type, heat, speed, content and
        /// item ID without reading the database again. This method has no try block, so database,
        /// dialog or interop exceptions reach the caller.
        /// </summary>
        public Omni_Model_Label Label_Init(int UserID, int ItemID, int Choice, int PrinterChoice = 1) {
            // Content and DataMatrix start as empty strings. The later checks compare Content with
            // "" and call Trim on it, which needs a non-null value.
            Omni_Model_Label Omni_Model_Label = new Omni_Model_Label();
            Omni_Model_Label.pub_str_Message = "";
            Omni_Model_Label.pub_str_Content = "";
            Omni_Model_Label.pub_str_DataMatrix = "";
            // Address and type are looked up by item, by the current computer name and by
            // PrinterChoice. They use the same "Printer" and "PrinterType" type strings that
            // SetPrinterIP and SetPrinterType write with Environment.MachineName.
            Omni_Model_Label.pub_str_IPAddress = new Omni_Class_MachineData().GetMachineItemAdditionalData(ItemID, "Printer", Environment.MachineName, PrinterChoice);
            Omni_Model_Label.pub_str_LabelPrinterType = new Omni_Class_MachineData().GetMachineItemAdditionalData(ItemID, "PrinterType", Environment.MachineName, PrinterChoice);
            // Heat and speed are stored as strings, because each parameter value below is a string
            // even when its type is Integer. When no label row exists, both come back as 0, giving
            // "0".
            Omni_Model_Label.pub_str_HeatSetting = GetLabelHeat(ItemID, Choice).ToString();
            Omni_Model_Label.pub_str_PrintSpeed = GetLabelSpeed(ItemID, Choice).ToString();
            Omni_Model_Label.pub_int_ItemID = ItemID;
            // An empty printer address stops the whole method. No content lookup, no dialog and no
            // printer call happens, and only the missing-IP message is returned.
            if (Omni_Model_Label.pub_str_IPAddress != "") {
                // Content is read through the item/choice relation. An empty result means either
                // that no relation exists or that the linked label row has no content.
                Omni_Model_Label.pub_str_Content = GetLabel(ItemID, Choice);
                // With no stored content, the operator picks a file once. Its text is then saved
                // through InsertLabel, so later calls for the same item and choice find it in the
                // database.
                if (Omni_Model_Label.pub_str_Content.Trim() == "") {
                    // The dialog is modal Windows Forms UI, so this path needs a thread and
                    // context where Windows Forms dialogs can be shown.
                    var openFileDialog = new System.Windows.Forms.OpenFileDialog
                    {
                        Title = "File for ContentLabel"
                    };
                    // If the operator cancels, Content stays empty. This leads to the "could not
                    // be read" message below, but the printer parameters are still built and sent
                    // with empty content.
                    if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        // The buffer is sized to the whole file length and decoded with
                        // Encoding.Default, the system's default code page. For example, a
                        // 1200-byte file gives a 1200-byte buffer that is decoded in one step.
                        using (FileStream SourceStream = File.OpenRead(openFileDialog.FileName)) {
                            byte[] buffer = new byte[SourceStream.Length];
                            while (SourceStream.Read(buffer, 0, buffer.Length) > 0) {
                                Omni_Model_Label.pub_str_Content += System.Text.Encoding.Default.GetString(buffer);
                            }
                        }
                    }
                    openFileDialog.Dispose();
                    // The save is attempted only when the file gave non-blank text. A failed save
                    // sets a message but does not stop the printer init that follows.
                    if (Omni_Model_Label.pub_str_Content.Trim() != "") {
                        // InsertLabel first creates or finds the relation row, then inserts or
                        // updates the label row. A false result covers both failures and swallowed
                        // exceptions.
                        if (!InsertLabel(UserID, ItemID, Choice, Omni_Model_Label.pub_str_Content)) {
                            Omni_Model_Label.pub_str_Message = "Das Label konnte in der Datenbank nicht angelegt werden!\r\nBitte wenden Sie Sich an die Fertigungsleitung.";
                        }
                    }
                    else {
                        Omni_Model_Label.pub_str_Message = "Das Label konnte nicht eingelesen werden!\r\nBitte wenden Sie Sich an die Fertigungsleitung.";
                    }
                }
                // Printer parameters are collected as named, typed entries. ToStringArray2Dim
                // turns them into the string table that LabelPrint.Init takes.
                Omni_Class_VI_Parameter_StringArray2Dim omni_Class_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();
                omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter {
                    Name = "IPLabelPrinter",
                    Type = ParameterTyp.String,
                    Value = Omni_Model_Label.pub_str_IPAddress
                });
                omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter {
                    Name = "LabelPrinterType",
                    Type = ParameterTyp.String,
                    Value = Omni_Model_Label.pub_str_LabelPrinterType
                });
                omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter {
                    Name = "HeatSetting",
                    Type = ParameterTyp.Integer,
                    Value = Omni_Model_Label.pub_str_HeatSetting
                });
                omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter {
                    Name = "PrintSpeed",
                    Type = ParameterTyp.Integer,
                    Value = Omni_Model_Label.pub_str_PrintSpeed
                });
                // ContentLabel carries the label template text. The dynamic fields added after it
                // supply the named values for this job.
                omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter {
                    Name = "ContentLabel",
                    Type = ParameterTyp.String,
                    Value = Omni_Model_Label.pub_str_Content
                });
                // The list starts empty, so item IDs missing from the switch send only the five
                // fixed parameters above.
                List<Omni_Model_Label_Dynamic_Field> dynamicFields = new List<Omni_Model_Label_Dynamic_Field>();
                // Items 1–4, 6–9 and 13–15 fetch dynamic fields with a fixed placeholder serial
                // "K0000000", the current time and an empty MAC ID. Init needs field names and
                // values of the right shape but has no real serial yet.
                switch (Omni_Model_Label.pub_int_ItemID) {
                    case 1:
                    case 2:
                    case 14:
                    case 15:
                        dynamicFields = new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(Omni_Model_Label.pub_int_ItemID, 1, System.DateTime.Now, "K0000000", "");
                        break;
                    case 13:
                        dynamicFields = new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(Omni_Model_Label.pub_int_ItemID, 1, System.DateTime.Now, "K0000000", "");
                        break;
                    case 3:
                    case 4:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        dynamicFields = new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(Omni_Model_Label.pub_int_ItemID, 1, System.DateTime.Now, "K0000000", "");
                        break;
                }
                // Each dynamic field is passed as a String parameter under its own name. Names
                // come from Get_Label_Dynamic_Fields, so the set sent depends on the item.
                foreach (Omni_Model_Label_Dynamic_Field item in dynamicFields) {
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter {
                        Name = item.pub_str_Label_Dynamic_Field_Name,
                        Type = ParameterTyp.String,
                        Value = item.pub_str_Label_Dynamic_Field_Value
                    });
                }
                NationalInstruments.LabVIEW.Interop.ErrorCluster error_out;
                string[,] return_response;
                // The error cluster reports interop-level failure. return_response is a table
                // whose rows this method reads at columns 0 to 3.
                error_out = LabelPrint.Init(omni_Class_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out return_response);
               
                // A status of true marks an error. The message is set from code and source, but
                // the response-table scan below may overwrite it.
                if (error_out.status == true) {
                    Omni_Model_Label.pub_str_Message = "Der Drucker hat folgenden Fehler zurück gesendet:\r\n" + error_out.code.ToString() + " " + error_out.source;
                }
                // Each response row is written to the console as four semicolon-separated columns,
                // so every row must have at least four columns.
                if (return_response.GetLength(0) > 0) {
                    for (int i = 0; i < return_response.GetLength(0); i++) {
                        System.Console.WriteLine(return_response[i, 0] + ";" + return_response[i, 1] + ";" + return_response[i, 2] + ";" + return_response[i, 3]);
                    }
                    // Column 0 holds a key compared without regard to case, and column 2 holds its
                    // value. Rows whose key is not "errorcode", or whose value is "0", change
                    // nothing.
                    for (int j = 0; j < return_response.GetUpperBound(0) + 1; j++) {
                        // Error value 56 gets its own not-connected text and ends the scan. Any
                        // later rows are ignored even if they carry other error codes.
                        if (return_response[j, 0].ToLower() == "errorcode" & return_response[j, 2].ToString() == "56") {
                            Omni_Model_Label.pub_str_Message = "Der Drucker hat folgende Meldung zurück gesendet:\r\n";
                            Omni_Model_Label.pub_str_Message += "Der Drucker ist nicht eingeschaltet oder hat keine Verbindung zum Netzwerk!\r\n";
                            break;
                        }
                        else if (return_response[j, 0].ToLower() == "errorcode" & return_response[j, 2].ToString() != "0") {
                            // Each non-zero error code replaces the message instead of adding to
                            // it. For example, rows with codes "12" then "34" leave only
                            // "Fehler-Code: 34".
                            Omni_Model_Label.pub_str_Message = "Der Drucker hat folgende Meldung zurück gesendet:\r\n";
                            switch (return_response[j, 0].ToLower()) {
                                case "errorcode":
                                    Omni_Model_Label.pub_str_Message += "Fehler-Code: " + return_response[j, 2].ToString() + "\r\n";
                                    break;
                                case "errordescription":
                                    Omni_Model_Label.pub_str_Message += "Fehler-Beschreibung: " + return_response[j, 2].ToString() + "\r\n";
                                    break;
                            }
                        }
                    }
                }
            }
            else {
                // This German text is the only result when no printer address is stored for this
                // machine, item and PrinterChoice.
                Omni_Model_Label.pub_str_Message = "Die IP für den Drucker fehlt!\r\nBitte wenden Sie Sich an die Fertigungsleitung.";
            }
            // The same model instance is handed on to Label_Print or Label_Design, which change it
            // in place and return it.
            return Omni_Model_Label;
        }

        /// <summary>
        /// Sends one print job for a model prepared by Label_Init. pub_str_DataMatrix ends up
        /// holding the code value sent to the printer, and any error this method detects clears it.
        /// If this call's fields contain no such value, the field keeps whatever it held before,
        /// because only the message is reset at the start.
        /// </summary>
        public Omni_Model_Label Label_Print(Omni_Model_Label omni_Model_Label, string SerienNumber, System.DateTime ProduceDateTime, string MACID = "")
        {
            // Only the message is cleared here. A message left over from Label_Init or an earlier
            // print does not carry into this result.
            omni_Model_Label.pub_str_Message = "";
            try
            {
                // An empty serial number or empty content makes the call do nothing and return the
                // model with an empty message. Callers cannot tell this from a successful print by
                // the message alone.
                if (SerienNumber != "" & omni_Model_Label.pub_str_Content != "")
                {
                    // The five fixed parameters are rebuilt from the model exactly as Label_Init
                    // sent them. Any change in heat, speed or content made after Label_Init takes
                    // effect only after a new Label_Init.
                    Omni_Class_VI_Parameter_StringArray2Dim omni_Class_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                    {
                        Name = "IPLabelPrinter",
                        Type = ParameterTyp.String,
                        Value = omni_Model_Label.pub_str_IPAddress
                    });
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                    {
                        Name = "LabelPrinterType",
                        Type = ParameterTyp.String,
                        Value = omni_Model_Label.pub_str_LabelPrinterType
                    });
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                    {
                        Name = "HeatSetting",
                        Type = ParameterTyp.Integer,
                        Value = omni_Model_Label.pub_str_HeatSetting
                    });
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                    {
                        Name = "PrintSpeed",
                        Type = ParameterTyp.Integer,
                        Value = omni_Model_Label.pub_str_PrintSpeed
                    });
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                    {
                        Name = "ContentLabel",
                        Type = ParameterTyp.String,
                        Value = omni_Model_Label.pub_str_Content
                    });
                    List<Omni_Model_Label_Dynamic_Field> dynamicFields = new List<Omni_Model_Label_Dynamic_Field>();
                    // The real serial number and production time replace the placeholders used at
                    // init. Items 6 and 7 always get an empty MAC ID whatever was passed. Item IDs
                    // not listed send no dynamic fields, and with no fields no DataMatrix value is
                    // captured.
                    switch (omni_Model_Label.pub_int_ItemID)
                    {
                        case 1:
                        case 2:
                        case 14:
                        case 15:
                            dynamicFields = new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(omni_Model_Label.pub_int_ItemID, 1, ProduceDateTime, SerienNumber, MACID);
                            break;
                        case 13:
                            dynamicFields = new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(omni_Model_Label.pub_int_ItemID, 1, ProduceDateTime, SerienNumber, MACID);
                            break;
                        case 3:
                        case 4:
                        case 8:
                        case 9:
                            dynamicFields = new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(omni_Model_Label.pub_int_ItemID, 1, ProduceDateTime, SerienNumber, MACID);
                            break;
                        case 6:
                        case 7:
                            dynamicFields = new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(omni_Model_Label.pub_int_ItemID, 1, ProduceDateTime, SerienNumber, "");
                            break;
                    }
                    // While the fields are added, the value of a field named "gs1datamatrix" or
                    // "barcode" (any case) is copied into pub_str_DataMatrix. If both are present,
                    // the one later in the list wins.
                    foreach (Omni_Model_Label_Dynamic_Field item in dynamicFields)
                    {
                        omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                        {
                            Name = item.pub_str_Label_Dynamic_Field_Name,
                            Type = ParameterTyp.String,
                            Value = item.pub_str_Label_Dynamic_Field_Value
                        });
                        if (item.pub_str_Label_Dynamic_Field_Name.ToLower() == "gs1datamatrix")
                        {
                            omni_Model_Label.pub_str_DataMatrix = item.pub_str_Label_Dynamic_Field_Value;
                        }
                        if (item.pub_str_Label_Dynamic_Field_Name.ToLower() == "barcode")
                        {
                            omni_Model_Label.pub_str_DataMatrix = item.pub_str_Label_Dynamic_Field_Value;
                        }
                    }
                    NationalInstruments.LabVIEW.Interop.ErrorCluster error_out;
                    string[,] return_response;
                    // Sends the same table layout as Label_Init but through LabelPrint.Print. The
                    // response is read in the same way.
                    error_out = LabelPrint.Print(omni_Class_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out return_response);
                    // A cluster error sets the message and clears DataMatrix. The response scan
                    // below can still replace that message.
                    if (error_out.status == true)
                    {
                        omni_Model_Label.pub_str_Message = "Der Drucker hat folgenden Fehler zurück gesendet:\r\n" + error_out.code.ToString() + " " + error_out.source;
                        omni_Model_Label.pub_str_DataMatrix = "";
                    }
                    // The response rows are logged to the console, four columns each, before they
                    // are checked for error codes.
                    if (return_response.GetLength(0) > 0)
                    {
                        for (int i = 0; i < return_response.GetLength(0); i++)
                        {
                            System.Console.WriteLine(return_response[i, 0] + ";" + return_response[i, 1] + ";" + return_response[i, 2] + ";" + return_response[i, 3]);
                        }
                        for (int j = 0; j < return_response.GetUpperBound(0) + 1; j++)
                        {
                            // Code 56 clears DataMatrix, sets the not-connected text and stops the
                            // scan. Other non-zero codes also clear DataMatrix, and the last one
                            // wins.
                            if (return_response[j, 0].ToLower() == "errorcode" & return_response[j, 2].ToString() == "56")
                            {
                                omni_Model_Label.pub_str_DataMatrix = "";
                                omni_Model_Label.pub_str_Message = "Der Drucker hat folgende Meldung zurück gesendet:\r\n";
                                omni_Model_Label.pub_str_Message += "Der Drucker ist nicht eingeschaltet oder hat keine Verbindung zum Netzwerk!\r\n";
                                break;
                            }
                            else if (return_response[j, 0].ToLower() == "errorcode" & return_response[j, 2].ToString() != "0")
                            {
                                omni_Model_Label.pub_str_DataMatrix = "";
                                omni_Model_Label.pub_str_Message = "Der Drucker hat folgende Meldung zurück gesendet:\r\n";
                                switch (return_response[j, 0].ToLower())
                                {
                                    case "errorcode":
                                        omni_Model_Label.pub_str_Message += "Fehler-Code: " + return_response[j, 2].ToString() + "\r\n";
                                        break;
                                    case "errordescription":
                                        omni_Model_Label.pub_str_Message += "Fehler-Beschreibung: " + return_response[j, 2].ToString() + "\r\n";
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Any exception thrown inside the try, from the database field lookup or the
                // interop call, becomes the model's message, and the DataMatrix value is dropped.
                // The method never throws to the caller.
                omni_Model_Label.pub_str_DataMatrix = "";
                omni_Model_Label.pub_str_Message = ex.Message;
            }
            return omni_Model_Label;
        }

        /// <summary>
        /// Same flow as Label_Print but sends through LabelPrint.Desgin, under the same
        /// serial/content guard and with the same message, DataMatrix and exception handling.
        /// </summary>
        public Omni_Model_Label Label_Design(Omni_Model_Label omni_Model_Label, string SerienNumber, System.DateTime ProduceDateTime, string MACID = "") {
            omni_Model_Label.pub_str_Message = "";
            try
            {
                // An empty serial number or empty content skips the design call and returns the
                // model with only its message cleared.
                if (SerienNumber != "" & omni_Model_Label.pub_str_Content != "")
                {
                    Omni_Class_VI_Parameter_StringArray2Dim omni_Class_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                    {
                        Name = "IPLabelPrinter",
                        Type = ParameterTyp.String,
                        Value = omni_Model_Label.pub_str_IPAddress
                    });
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                    {
                        Name = "LabelPrinterType",
                        Type = ParameterTyp.String,
                        Value = omni_Model_Label.pub_str_LabelPrinterType
                    });
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                    {
                        Name = "HeatSetting",
                        Type = ParameterTyp.Integer,
                        Value = omni_Model_Label.pub_str_HeatSetting
                    });
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                    {
                        Name = "PrintSpeed",
                        Type = ParameterTyp.Integer,
                        Value = omni_Model_Label.pub_str_PrintSpeed
                    });
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                    {
                        Name = "ContentLabel",
                        Type = ParameterTyp.String,
                        Value = omni_Model_Label.pub_str_Content
                    });
                    List<Omni_Model_Label_Dynamic_Field> dynamicFields = new List<Omni_Model_Label_Dynamic_Field>();
                    // Only items 1–4, 14 and 15 receive dynamic fields here, all with the given
                    // MAC ID. Items that Label_Print handles, such as 6–9 and 13, send only the
                    // five fixed parameters to the design call.
                    switch (omni_Model_Label.pub_int_ItemID)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 14:
                        case 15:
                            dynamicFields = new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(omni_Model_Label.pub_int_ItemID, 1, ProduceDateTime, SerienNumber, MACID);
                            break;
                    }
                    // As in Label_Print, a field named "gs1datamatrix" or "barcode" (any case)
                    // sets pub_str_DataMatrix, and the last matching field in the list wins.
                    foreach (Omni_Model_Label_Dynamic_Field item in dynamicFields)
                    {
                        omni_Class_VI_Parameter_StringArray2Dim.Add(new Omni_Class_VI_Parameter
                        {
                            Name = item.pub_str_Label_Dynamic_Field_Name,
                            Type = ParameterTyp.String,
                            Value = item.pub_str_Label_Dynamic_Field_Value
                        });
                        if (item.pub_str_Label_Dynamic_Field_Name.ToLower() == "gs1datamatrix")
                        {
                            omni_Model_Label.pub_str_DataMatrix = item.pub_str_Label_Dynamic_Field_Value;
                        }
                        if (item.pub_str_Label_Dynamic_Field_Name.ToLower() == "barcode")
                        {
                            omni_Model_Label.pub_str_DataMatrix = item.pub_str_Label_Dynamic_Field_Value;
                        }
                    }
                    NationalInstruments.LabVIEW.Interop.ErrorCluster error_out;
                    string[,] return_response;
                    // As in Label_Print, an error in the cluster gives a message and clears the
                    // DataMatrix value; the response table below can still replace the message.
                    error_out = LabelPrint.Desgin(omni_Class_VI_Parameter_StringArray2Dim.ToStringArray2Dim(), out return_response);
                    if (error_out.status == true)
                    {
                        omni_Model_Label.pub_str_Message = "Der Drucker hat folgenden Fehler zurück gesendet:\r\n" + error_out.code.ToString() + " " + error_out.source;
                        omni_Model_Label.pub_str_DataMatrix = "";
                    }
                    if (return_response.GetLength(0) > 0)
                    {
                        for (int i = 0; i < return_response.GetLength(0); i++)
                        {
                            System.Console.WriteLine(return_response[i, 0] + ";" + return_response[i, 1] + ";" + return_response[i, 2] + ";" + return_response[i, 3]);
                        }
                        for (int j = 0; j < return_response.GetUpperBound(0) + 1; j++)
                        {
                            // The response scan matches Label_Print: code 56 stops with the
                            // not-connected text, other non-zero codes overwrite the message, and
                            // both clear DataMatrix.
                            if (return_response[j, 0].ToLower() == "errorcode" & return_response[j, 2].ToString() == "56")
                            {
                                omni_Model_Label.pub_str_DataMatrix = "";
                                omni_Model_Label.pub_str_Message = "Der Drucker hat folgende Meldung zurück gesendet:\r\n";
                                omni_Model_Label.pub_str_Message += "Der Drucker ist nicht eingeschaltet oder hat keine Verbindung zum Netzwerk!\r\n";
                                break;
                            }
                            else if (return_response[j, 0].ToLower() == "errorcode" & return_response[j, 2].ToString() != "0")
                            {
                                omni_Model_Label.pub_str_DataMatrix = "";
                                omni_Model_Label.pub_str_Message = "Der Drucker hat folgende Meldung zurück gesendet:\r\n";
                                switch (return_response[j, 0].ToLower())
                                {
                                    case "errorcode":
                                        omni_Model_Label.pub_str_Message += "Fehler-Code: " + return_response[j, 2].ToString() + "\r\n";
                                        break;
                                    case "errordescription":
                                        omni_Model_Label.pub_str_Message += "Fehler-Beschreibung: " + return_response[j, 2].ToString() + "\r\n";
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Exceptions are turned into the message text here too, so callers check
                // pub_str_Message rather than catch.
                omni_Model_Label.pub_str_DataMatrix = "";
                omni_Model_Label.pub_str_Message = ex.Message;
            }
            return omni_Model_Label;
        }

        /// <summary>
        /// Returns the LabelID that the active, undeleted relation row links to this item and
        /// choice. It returns 0 when no row is found or the result is not an integer.
        /// </summary>
        public int GetLabelID(int ItemID, int Choice) {
            int result = 0;
            List<MySQLParameter> paras = new List<MySQLParameter> {
                new MySQLParameter {
                    ParameterName = "@ItemID",
                    ParameterValue = ItemID
                },
                new MySQLParameter {
                    ParameterName = "@Choice",
                    ParameterValue = Choice
                }
            };
            // int.TryParse leaves result at 0 on an empty or non-numeric reader result, so 0 is
            // the "no label" value here.
            int.TryParse(new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `LabelID` FROM `o_production_item_label_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @ItemID) AND (`Choice` = @Choice)"), out result);
            return result;
        }

        /// <summary>
        /// Two-step lookup: the relation table maps item and choice to a LabelID, and the label
        /// table stores content under that LabelID in its ItemID column. Returns "" when there is
        /// no relation or no active label row.
        /// </summary>
        public string GetLabel(int ItemID, int Choice) {
            string result = "";
            List<MySQLParameter> paras = new List<MySQLParameter> {
                new MySQLParameter {
                    ParameterName = "@ItemID",
                    ParameterValue = ItemID
                },
                new MySQLParameter {
                    ParameterName = "@Choice",
                    ParameterValue = Choice
                }
            };
            string labelID = new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `LabelID` FROM `o_production_item_label_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @ItemID) AND (`Choice` = @Choice)");
            // Guards the Convert.ToInt32 below against an empty result. A non-blank, non-numeric
            // LabelID would still make Convert.ToInt32 throw, and this method has no catch.
            if (labelID.Trim() != "") {
                paras = new List<MySQLParameter> {
                    new MySQLParameter {
                        ParameterName = "@LabelID",
                        ParameterValue = System.Convert.ToInt32(labelID.Trim())
                    }
                };
                // In o_production_item_label, the ItemID column holds the LabelID from the
                // relation table, not the production item ID. For example, item 5 with choice 1
                // linked to LabelID 42 reads the row whose ItemID is 42.
                result = new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `Content` FROM `o_production_item_label` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @LabelID)");
            }
            return result;
        }

        /// <summary>
        /// Returns the stored Heat for the item's linked label. Both "no relation" and a
        /// non-integer Heat give 0, which Label_Init then sends as "0".
        /// </summary>
        public int GetLabelHeat(int ItemID, int Choice) {
            int result = 0;
            List<MySQLParameter> paras = new List<MySQLParameter> {
                new MySQLParameter {
                    ParameterName = "@ItemID",
                    ParameterValue = ItemID
                },
                new MySQLParameter {
                    ParameterName = "@Choice",
                    ParameterValue = Choice
                }
            };
            // Same relation lookup as GetLabel. A non-numeric LabelID would throw from
            // Convert.ToInt32, since nothing here catches.
            string labelID = new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `LabelID` FROM `o_production_item_label_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @ItemID) AND (`Choice` = @Choice)");
            if (labelID.Trim() != "") {
                paras = new List<MySQLParameter> {
                    new MySQLParameter {
                        ParameterName = "@LabelID",
                        ParameterValue = System.Convert.ToInt32(labelID.Trim())
                    }
                };
                // Heat is read from the label row keyed by the LabelID. TryParse keeps result at 0
                // when the value is missing or not an integer.
                int.TryParse(new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `Heat` FROM `o_production_item_label` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @LabelID)"), out result);
            }
            return result;
        }

        /// <summary>
        /// Returns the stored Speed for the item's linked label, in the same way as GetLabelHeat. A
        /// missing relation, label row or value gives 0.
        /// </summary>
        public int GetLabelSpeed(int ItemID, int Choice) {
            int result = 0;
            List<MySQLParameter> paras = new List<MySQLParameter> {
                new MySQLParameter {
                    ParameterName = "@ItemID",
                    ParameterValue = ItemID
                },
                new MySQLParameter {
                    ParameterName = "@Choice",
                    ParameterValue = Choice
                }
            };
            string labelID = new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `LabelID` FROM `o_production_item_label_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @ItemID) AND (`Choice` = @Choice)");
            if (labelID.Trim() != "") {
                paras = new List<MySQLParameter> {
                    new MySQLParameter {
                        ParameterName = "@LabelID",
                        ParameterValue = System.Convert.ToInt32(labelID.Trim())
                    }
                };
                // Speed is read from the label row whose ItemID column equals the LabelID found
                // above.
                int.TryParse(new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `Speed` FROM `o_production_item_label` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @LabelID)"), out result);
            }
            return result;
        }

        /// <summary>
        /// Saves the printer address for this item on the current computer as an upsert. It updates
        /// when a matching row exists and inserts otherwise, and returns true only when the chosen
        /// statement reports at least one affected row.
        /// </summary>
        public bool SetPrinterIP(int ItemID, int AdditionalDataChoice, string PrinterIPAddress) {
            bool result = false;
            List<MySQLParameter> paras = new List<MySQLParameter> {
                new MySQLParameter {
                    ParameterName = "@Item_ID",
                    ParameterValue = ItemID
                },
                new MySQLParameter {
                    ParameterName = "@Machine",
                    ParameterValue = Environment.MachineName
                },
                new MySQLParameter {
                    ParameterName = "@AdditionalDataType",
                    ParameterValue = "Printer"
                },
                new MySQLParameter {
                    ParameterName = "@AdditionalDataChoice",
                    ParameterValue = AdditionalDataChoice
                },
                new MySQLParameter {
                    ParameterName = "@AdditionalDataValue",
                    ParameterValue = PrinterIPAddress
                },
                new MySQLParameter {
                    ParameterName = "@AdditionalDataDescription",
                    ParameterValue = "PrinterIPAddress"
                }
            };
            // outValue stays 0 when the scalar result cannot be parsed, which sends the method
            // down the insert branch.
            int outValue = 0;
            // The existence check matches on machine, item, type "Printer" and choice, the same
            // key the UPDATE uses. Description and value are not part of the key.
            int.TryParse(new Omni_Class_MySQL().ExecuteScalar("Dorlefen", paras, "SELECT Count(ID) FROM `o_machine_endtest_relation` WHERE (`Machine`= @Machine) AND (`Item_ID` = @Item_ID) AND (`AdditionalDataType` = @AdditionalDataType) AND (`AdditionalDataChoice` = @AdditionalDataChoice)").ToString(), out outValue);
            // A count above 1 means duplicate rows. The UPDATE then changes all of them, since it
            // uses the same WHERE clause.
            if (outValue > 0) {
                if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", paras, "UPDATE `o_machine_endtest_relation` SET `AdditionalDataValue` = @AdditionalDataValue WHERE (`Machine`= @Machine) AND (`Item_ID` = @Item_ID) AND (`AdditionalDataType` = @AdditionalDataType) AND (`AdditionalDataChoice` = @AdditionalDataChoice)") > 0) {
                    result = true;
                }
            }
            else {
                // A new row gets the fixed description "PrinterIPAddress" together with the given
                // address.
                if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", paras, "INSERT INTO `o_machine_endtest_relation` (`Machine`, `Item_ID`, `AdditionalDataType`, `AdditionalDataChoice`, `AdditionalDataDescription`, `AdditionalDataValue`) VALUES (@Machine, @Item_ID, @AdditionalDataType, @AdditionalDataChoice, @AdditionalDataDescription, @AdditionalDataValue )") > 0) {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Same upsert as SetPrinterIP but for type "PrinterType", the row that Label_Init reads
        /// back as pub_str_LabelPrinterType.
        /// </summary>
        public bool SetPrinterType(int ItemID, int AdditionalDataChoice, string PrinterType) {
            bool result = false;
            List<MySQLParameter> paras = new List<MySQLParameter> {
                new MySQLParameter {
                    ParameterName = "@Item_ID",
                    ParameterValue = ItemID
                },
                new MySQLParameter {
                    ParameterName = "@Machine",
                    ParameterValue = Environment.MachineName
                },
                new MySQLParameter {
                    ParameterName = "@AdditionalDataType",
                    ParameterValue = "PrinterType"
                },
                new MySQLParameter {
                    ParameterName = "@AdditionalDataChoice",
                    ParameterValue = AdditionalDataChoice
                },
                new MySQLParameter {
                    ParameterName = "@AdditionalDataValue",
                    ParameterValue = PrinterType
                },
                new MySQLParameter {
                    ParameterName = "@AdditionalDataDescription",
                    ParameterValue = "PrinterType"
                }
            };
            int outValue = 0;
            // The row is keyed by machine, item, "PrinterType" and choice. For example, a second
            // call with the same key and choice updates the value instead of adding a row.
            int.TryParse(new Omni_Class_MySQL().ExecuteScalar("Dorlefen", paras, "SELECT Count(ID) FROM `o_machine_endtest_relation` WHERE (`Machine`= @Machine) AND (`Item_ID` = @Item_ID) AND (`AdditionalDataType` = @AdditionalDataType) AND (`AdditionalDataChoice` = @AdditionalDataChoice)").ToString(), out outValue);
            if (outValue > 0) {
                if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", paras, "UPDATE `o_machine_endtest_relation` SET `AdditionalDataValue` = @AdditionalDataValue WHERE (`Machine`= @Machine) AND (`Item_ID` = @Item_ID) AND (`AdditionalDataType` = @AdditionalDataType) AND (`AdditionalDataChoice` = @AdditionalDataChoice)") > 0) {
                    result = true;
                }
            }
            else {
                if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", paras, "INSERT INTO `o_machine_endtest_relation` (`Machine`, `Item_ID`, `AdditionalDataType`, `AdditionalDataChoice`, `AdditionalDataDescription`, `AdditionalDataValue`) VALUES (@Machine, @Item_ID, @AdditionalDataType, @AdditionalDataChoice, @AdditionalDataDescription, @AdditionalDataValue )") > 0) {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Changes the Heat of the label linked to this item and choice. Returns false when no
        /// relation exists, when UpdateOneValue reports failure, or when any exception occurs.
        /// </summary>
        public bool UpdateHeat(int UserID, int ItemID, int ChoiceID, int Heat) {
            bool result = false;
            try {
                List<MySQLParameter> paras = new List<MySQLParameter> {
                    new MySQLParameter {
                        ParameterName = "@ItemID",
                        ParameterValue = ItemID
                    },
                    new MySQLParameter {
                        ParameterName = "@Choice",
                        ParameterValue = ChoiceID
                    }
                };
                // Resolves the LabelID first, because Heat lives on the label row keyed by
                // LabelID, not on the item.
                string labelID = new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `LabelID` FROM `o_production_item_label_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @ItemID) AND (`Choice` = @Choice)");
                if (labelID.Trim() != "") {
                    // UpdateOneValue receives the table, the key column "ItemID" with the LabelID
                    // value, and the column and value to set. The meaning of the false argument is
                    // defined by Omni_Class_Save.
                    result = new Omni_Class_Save().UpdateOneValue(UserID, "o_production_item_label", "ItemID", System.Convert.ToInt32(labelID.Trim()), false, "Heat", Heat);
                }
            }
            catch {
                // Every exception, including a non-numeric LabelID in Convert.ToInt32, becomes a
                // false result.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Mirrors UpdateHeat for the Speed column. The change reaches the printer only through the
        /// next Label_Init, which reads it with GetLabelSpeed.
        /// </summary>
        public bool UpdateSpeed(int UserID, int ItemID, int ChoiceID, int Speed) {
            bool result = false;
            try {
                List<MySQLParameter> paras = new List<MySQLParameter> {
                    new MySQLParameter {
                        ParameterName = "@ItemID",
                        ParameterValue = ItemID
                    },
                    new MySQLParameter {
                        ParameterName = "@Choice",
                        ParameterValue = ChoiceID
                    }
                };
                string labelID = new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `LabelID` FROM `o_production_item_label_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @ItemID) AND (`Choice` = @Choice)");
                if (labelID.Trim() != "") {
                    // Writes Speed to the label row whose ItemID column equals the resolved
                    // LabelID.
                    result = new Omni_Class_Save().UpdateOneValue(UserID, "o_production_item_label", "ItemID", System.Convert.ToInt32(labelID.Trim()), false, "Speed", Speed);
                }
            }
            catch {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Stores label content for an item and choice. It ensures that a relation row exists, then
        /// inserts or updates the label row for that LabelID. Returns true only on a reported
        /// write, and false on any exception.
        /// </summary>
        public bool InsertLabel(int UserID, int ItemID, int Choice, string Content) {
            bool result = false;
            try {
                List<MySQLParameter> paras = new List<MySQLParameter> {
                    new MySQLParameter {
                        ParameterName = "@ItemID",
                        ParameterValue = ItemID
                    },
                    new MySQLParameter {
                        ParameterName = "@Choice",
                        ParameterValue = Choice
                    },
                    new MySQLParameter {
                        ParameterName = "@Content",
                        ParameterValue = Content
                    },
                    new MySQLParameter {
                        ParameterName = "@UserID",
                        ParameterValue = UserID
                    },
                    new MySQLParameter {
                        ParameterName = "@DateTimeNow",
                        ParameterValue = DateTime.Now
                    }
                };
                // The three-argument InsertLabelRelation returns an existing LabelID or a newly
                // created one, and 0 if neither worked. In that case nothing is written and the
                // result stays false.
                int labelRelationID = InsertLabelRelation(UserID, ItemID, Choice);
                if (labelRelationID != 0) {
                    paras.Add(new MySQLParameter {
                        ParameterName = "@LabelID",
                        ParameterValue = labelRelationID
                    });
                    // An active label row with this LabelID is updated instead of inserted. The
                    // label's Choice is only set on insert, so an existing row keeps its old
                    // Choice.
                    if (new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `ItemID` FROM `o_production_item_label` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @LabelID)").Trim() == "") {
                        // The new label row uses the LabelID as its ItemID, with created and
                        // changed user and time set to the same values. For example, LabelID 42
                        // gives a row with ItemID 42, Active 1 and Delete 0.
                        if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", paras, "INSERT INTO `o_production_item_label` (`ItemID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Choice`, `Content`) VALUES (@LabelID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Choice, @Content)") > 0) {
                            result = true;
                        }
                    }
                    else if (new Omni_Class_Save().UpdateOneValue(UserID, "o_production_item_label", "ItemID", labelRelationID, false, "Content", Content)) {
                        result = true;
                    }
                }
            }
            catch {
            }
            return result;
        }

        /// <summary>
        /// Returns the LabelID linked to this item and choice. If none exists, it creates a
        /// relation with a new ID and returns that ID. Returns 0 when the insert reports no rows or
        /// any exception occurs.
        /// </summary>
        public int InsertLabelRelation(int UserID, int ItemID, int Choice) {
            int result = 0;
            try {
                List<MySQLParameter> paras = new List<MySQLParameter> {
                    new MySQLParameter {
                        ParameterName = "@ItemID",
                        ParameterValue = ItemID
                    },
                    new MySQLParameter {
                        ParameterName = "@Choice",
                        ParameterValue = Choice
                    },
                    new MySQLParameter {
                        ParameterName = "@UserID",
                        ParameterValue = UserID
                    },
                    new MySQLParameter {
                        ParameterName = "@DateTimeNow",
                        ParameterValue = DateTime.Now
                    }
                };
                // An existing active relation is reused, so repeated calls for the same item and
                // choice return the same LabelID.
                int.TryParse(new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `LabelID` FROM `o_production_item_label_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @ItemID) AND (`Choice` = @Choice)").Trim(), out result);
                if (result == 0) {
                    // The new LabelID is drawn from the ID source for "o_production_item_label".
                    // The relation row and the later label row in InsertLabel therefore share the
                    // same number.
                    int newID = new Omni_Class_NewID().GetNewID("o_production_item_label");
                    paras.Add(new MySQLParameter {
                        ParameterName = "@LabelID",
                        ParameterValue = newID
                    });
                    // result becomes the new ID only when the insert affected a row. Otherwise it
                    // stays 0, which InsertLabel treats as failure.
                    if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", paras, "INSERT INTO `o_production_item_label_relation` (`LabelID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `ItemID`, `Choice`) VALUES (@LabelID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @ItemID, @Choice)") > 0) {
                        result = newID;
                    }
                }
            }
            catch {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Overload that links an already known LabelID to an item and choice. It returns true when
        /// an active relation with all three values exists or when a new one is inserted.
        /// </summary>
        public bool InsertLabelRelation(int UserID, int ItemID, int LabelID, int Choice) {
            bool result = false;
            try {
                List<MySQLParameter> paras = new List<MySQLParameter> {
                    new MySQLParameter {
                        ParameterName = "@ItemID",
                        ParameterValue = ItemID
                    },
                    new MySQLParameter {
                        ParameterName = "@Choice",
                        ParameterValue = Choice
                    },
                    new MySQLParameter {
                        ParameterName = "@UserID",
                        ParameterValue = UserID
                    },
                    new MySQLParameter {
                        ParameterName = "@DateTimeNow",
                        ParameterValue = DateTime.Now
                    },
                    new MySQLParameter {
                        ParameterName = "@LabelID",
                        ParameterValue = LabelID
                    }
                };
                int outValue = 0;
                // The lookup also matches LabelID, so a relation for the same item and choice with
                // a different LabelID does not count. A second relation row for that pair is
                // inserted in that case.
                int.TryParse(new Omni_Class_MySQL().ExecuteReader("Dorlefen", paras, "SELECT `LabelID` FROM `o_production_item_label_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemID`= @ItemID) AND (`Choice` = @Choice) AND (`LabelID` = @LabelID)").Trim(), out outValue);
                // TryParse leaves outValue at 0 when nothing is found, which leads to the insert.
                if (outValue == 0) {
                    if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", paras, "INSERT INTO `o_production_item_label_relation` (`LabelID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `ItemID`, `Choice`) VALUES (@LabelID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @ItemID, @Choice)") > 0) {
                        result = true;
                    }
                }
                else {
                    // An existing identical relation counts as success without writing anything.
                    result = true;
                }
            }
            catch {
                result = false;
            }
            return result;
        }
    }

}
