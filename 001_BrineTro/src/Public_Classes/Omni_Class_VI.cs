/*
 * Passes printer, label and dynamic-field reads and writes on to the label, machine-data and save
 * classes, for a numeric item ID or for an item number. Each item-number overload first resolves
 * the number with GetItemID. When the result is 0 it does nothing and returns "", 0, false, an
 * empty array or an empty matrix. Printer settings are looked up by item, by this computer's name
 * and by a choice number. Dynamic fields come back as a string matrix built by
 * Omni_Class_VI_Parameter_StringArray2Dim.
 */
using System;
using System.IO;
using System.Text;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_VI
    {
        #region Get Data

        /// <summary>
        /// Looks up the "Printer" entry for the item and for Environment.MachineName, so the same
        /// item can keep a different printer address on each computer. AdditionalDataChoice picks
        /// among entries and defaults to 1.
        /// </summary>
        public string GetPrinterIP(int ItemID, int AdditionalDataChoice = 1)
        {
            string strMachineName = Environment.MachineName;

            return new Omni_Class_MachineData().GetMachineItemAdditionalData(ItemID, @"Printer", strMachineName, AdditionalDataChoice);
        }
        /// <summary>
        /// Returns "" when the item number resolves to 0; otherwise it gives the same result as the
        /// ItemID overload.
        /// </summary>
        public string GetPrinterIP(string ItemNumber, int AdditionalDataChoice = 1)
        {
            string str_Return = "";

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                str_Return = GetPrinterIP(ItemID, AdditionalDataChoice);
            }

            return str_Return;
        }


        /// <summary>
        /// Works like GetPrinterIP, but reads the "PrinterType" entry for this computer.
        /// </summary>
        public string GetPrinterType(int ItemID, int AdditionalDataChoice = 1)
        {
            string strMachineName = Environment.MachineName;

            return new Omni_Class_MachineData().GetMachineItemAdditionalData(ItemID, @"PrinterType", strMachineName, AdditionalDataChoice);
        }
        /// <summary>
        /// Returns "" when the item number resolves to 0.
        /// </summary>
        public string GetPrinterType(string ItemNumber, int AdditionalDataChoice = 1)
        {
            string str_Return = "";

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                str_Return = GetPrinterType(ItemID, AdditionalDataChoice);
            }

            return str_Return;
        }


        /// <summary>
        /// Passes the call straight to Omni_Class_Label.
        /// </summary>
        public int GetLabelID(int ItemID, int ChoiceID)
        {
            return new Omni_Class_Label().GetLabelID(ItemID, ChoiceID);
        }
        /// <summary>
        /// Returns 0 when the item number resolves to 0.
        /// </summary>
        public int GetLabelID(string ItemNumber, int ChoiceID)
        {
            int int_Return = 0;

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                int_Return = new Omni_Class_Label().GetLabelID(ItemID, ChoiceID);
            }

            return int_Return;
        }


        /// <summary>
        /// Returns the label content as a string, straight from Omni_Class_Label.
        /// </summary>
        public string GetLabel(int ItemID, int ChoiceID)
        {
            return new Omni_Class_Label().GetLabel(ItemID, ChoiceID);
        }
        /// <summary>
        /// Unlike the ItemID overload, returns the label as bytes encoded with Encoding.Default,
        /// the same encoding SetLabel uses to decode label files. An unknown item number gives an
        /// empty array.
        /// </summary>
        public byte[] GetLabel(string ItemNumber, int ChoiceID)
        {
            string strLabel = "";

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                strLabel = GetLabel(ItemID, ChoiceID);
            }

            return Encoding.Default.GetBytes(strLabel);
        }


        public int GetLabelSpeed(int ItemID, int ChoiceID)
        {
            return new Omni_Class_Label().GetLabelSpeed(ItemID, ChoiceID);
        }
        /// <summary>
        /// Returns 0 when the item number resolves to 0.
        /// </summary>
        public int GetLabelSpeed(string ItemNumber, int ChoiceID)
        {
            int int_Return = 0;

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                int_Return = GetLabelSpeed(ItemID, ChoiceID);
            }

            return int_Return;
        }


        public int GetLabelHeat(int ItemID, int ChoiceID)
        {
            return new Omni_Class_Label().GetLabelHeat(ItemID, ChoiceID);
        }
        /// <summary>
        /// Returns 0 when the item number resolves to 0.
        /// </summary>
        public int GetLabelHeat(string ItemNumber, int ChoiceID)
        {
            int int_Return = 0;

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                int_Return = GetLabelHeat(ItemID, ChoiceID);
            }

            return int_Return;
        }

        /// <summary>
        /// Turns each dynamic field of the item and choice into one matrix row: name, the type text
        /// "String", the value and the value's length. SPSN and MACID are only passed on to the
        /// field lookup.
        /// </summary>
        public string[,] GetDynamicFields(int ItemID, int ChoiceID, DateTime dateTime, string SPSN = "", string MACID = "")
        {
            Omni_Class_VI_Parameter_StringArray2Dim omni_Class_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

            foreach (BrineTro.Models.Omni_Model_Label_Dynamic_Field Omni_Model_Label_Dynamic_Field in new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(ItemID, ChoiceID, dateTime, SPSN, MACID))
            {
                omni_Class_VI_Parameter_StringArray2Dim.Add(new BrineTro.Models.Omni_Class_VI_Parameter() { Name = Omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Name, Type = BrineTro.Models.ParameterTyp.String, Value = Omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Value });
            }

            return omni_Class_VI_Parameter_StringArray2Dim.ToStringArray2Dim();
        }
        /// <summary>
        /// Builds the same matrix as the ItemID overload, or a 0 by 0 matrix when the item number
        /// resolves to 0.
        /// </summary>
        public string[,] GetDynamicFields(string ItemNumber, int ChoiceID, DateTime dateTime, string SPSN = "", string MACID = "")
        {
            string[,] str_Return = new string[0, 0];

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                Omni_Class_VI_Parameter_StringArray2Dim omni_Class_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

                foreach (BrineTro.Models.Omni_Model_Label_Dynamic_Field Omni_Model_Label_Dynamic_Field in new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(ItemID, ChoiceID, dateTime, SPSN, MACID))
                {
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new BrineTro.Models.Omni_Class_VI_Parameter() { Name = Omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Name, Type = BrineTro.Models.ParameterTyp.String, Value = Omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Value });
                }

                str_Return = omni_Class_VI_Parameter_StringArray2Dim.ToStringArray2Dim();
            }


            return str_Return;
        }
        /// <summary>
        /// Passes ConvertDynField on to the field lookup; everything else matches the overload
        /// above.
        /// </summary>
        public string[,] GetDynamicFields(string ItemNumber, int ChoiceID, DateTime dateTime, bool ConvertDynField, string SPSN = "", string MACID = "")
        {
            string[,] str_Return = new string[0, 0];

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                Omni_Class_VI_Parameter_StringArray2Dim omni_Class_VI_Parameter_StringArray2Dim = new Omni_Class_VI_Parameter_StringArray2Dim();

                foreach (BrineTro.Models.Omni_Model_Label_Dynamic_Field Omni_Model_Label_Dynamic_Field in new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(ItemID, ChoiceID, dateTime, ConvertDynField, SPSN, MACID))
                {
                    omni_Class_VI_Parameter_StringArray2Dim.Add(new BrineTro.Models.Omni_Class_VI_Parameter() { Name = Omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Name, Type = BrineTro.Models.ParameterTyp.String, Value = Omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Value });
                }

                str_Return = omni_Class_VI_Parameter_StringArray2Dim.ToStringArray2Dim();
            }


            return str_Return;
        }
        #endregion


        #region Save Data

        /// <summary>
        /// The argument order changes here: Omni_Class_Label.SetPrinterIP takes the choice before
        /// the address.
        /// </summary>
        public bool SetPrinterIP(int ItemID, string PrinterIPAddress, int AdditionalDataChoice = 1)
        {
            return new Omni_Class_Label().SetPrinterIP(ItemID, AdditionalDataChoice, PrinterIPAddress);
        }
        public bool SetPrinterIP(string ItemNumber, string PrinterIPAddress, int AdditionalDataChoice = 1)
        {
            bool blReturn = false;

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                blReturn = new Omni_Class_Label().SetPrinterIP(ItemID, AdditionalDataChoice, PrinterIPAddress);
            }

            return blReturn;
        }


        /// <summary>
        /// The choice also moves ahead of the printer type when passed to Omni_Class_Label.
        /// </summary>
        public bool SetPrinterType(int ItemID, string PrinterType, int AdditionalDataChoice = 1)
        {
            return new Omni_Class_Label().SetPrinterType(ItemID, AdditionalDataChoice, PrinterType);
        }
        public bool SetPrinterType(string ItemNumber, string PrinterType, int AdditionalDataChoice = 1)
        {
            bool blReturn = false;

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                blReturn = new Omni_Class_Label().SetPrinterType(ItemID, AdditionalDataChoice, PrinterType);
            }

            return blReturn;
        }


        /// <summary>
        /// Reads the whole file, decodes it with Encoding.Default and stores it through InsertLabel
        /// with 0 as the first argument. File errors are not caught, so a missing file throws to
        /// the caller.
        /// </summary>
        public bool SetLabel(int ItemID, int ChoiceID, string FileName)
        {
            bool blReturn = false;

            string Label = "";

            using (FileStream fsSource = File.OpenRead(FileName))
            {
                byte[] bytes = new byte[fsSource.Length];

                while (fsSource.Read(bytes, 0, bytes.Length) > 0)
                {
                    Label += Encoding.Default.GetString(bytes);
                }
            }

            // A file with only whitespace stores nothing and returns false.
            if (Label.Trim() != "")
            {
                blReturn = new Omni_Class_Label().InsertLabel(0, ItemID, ChoiceID, Label);
            }

            return blReturn;
        }

        public bool SetLabel(string ItemNumber, int ChoiceID, string FileName)
        {
            bool blReturn = false;

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                blReturn = SetLabel(ItemID, ChoiceID, FileName);
            }

            return blReturn;
        }

        /// <summary>
        /// Passes the values to InsertLabelRelation in the same order, with 0 put in front.
        /// </summary>
        public bool SetLabelRelation(int ItemID, int LabelID, int ChoiceID)
        {
            return new Omni_Class_Label().InsertLabelRelation(0, ItemID, LabelID, ChoiceID);
        }
        public bool SetLabelRelation(string ItemNumber, int LabelID, int ChoiceID)
        {
            bool blReturn = false;

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                blReturn = SetLabelRelation(ItemID, LabelID, ChoiceID);
            }

            return blReturn;
        }


        /// <summary>
        /// Passes the heat on to UpdateHeat with 0 as the first argument, as SetLabelSpeed does
        /// with UpdateSpeed.
        /// </summary>
        public bool SetLabelHeat(int ItemID, int ChoiceID, int Heat)
        {
            return new Omni_Class_Label().UpdateHeat(0, ItemID, ChoiceID, Heat);
        }
        public bool SetLabelHeat(string ItemNumber, int ChoiceID, int Heat)
        {
            bool blReturn = false;

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                blReturn = new Omni_Class_Label().UpdateHeat(0, ItemID, ChoiceID, Heat);
            }

            return blReturn;
        }


        public bool SetLabelSpeed(int ItemID, int ChoiceID, int Speed)
        {
            return new Omni_Class_Label().UpdateSpeed(0, ItemID, ChoiceID, Speed);
        }
        public bool SetLabelSpeed(string ItemNumber, int ChoiceID, int Speed)
        {
            bool blReturn = false;

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                blReturn = new Omni_Class_Label().UpdateSpeed(0, ItemID, ChoiceID, Speed);
            }

            return blReturn;
        }


        /// <summary>
        /// Saves one name and value pair for the item and choice in
        /// o_production_item_label_dynamic_field through Omni_Class_Save.InsertTwoValues, which
        /// also receives the user ID.
        /// </summary>
        public bool SetDynamicField(int UserID, int ItemID, int ChoiceID, string Dynamic_Name, string Dynamic_Value)
        {
            return new Omni_Class_Save().InsertTwoValues(UserID, "o_production_item_label_dynamic_field", "ItemID", ItemID, "ChoiceID", ChoiceID, false, "Dynamic_Field_Name", Dynamic_Name, "Dynamic_Field_Value", Dynamic_Value);
        }
        /// <summary>
        /// This overload has no user parameter and saves with user ID 0.
        /// </summary>
        public bool SetDynamicField(string ItemNumber, int ChoiceID, string Dynamic_Name, string Dynamic_Value)
        {
            bool blReturn = false;

            int ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(ItemNumber);

            if (ItemID != 0)
            {
                blReturn = SetDynamicField(0, ItemID, ChoiceID, Dynamic_Name, Dynamic_Value);
            }

            return blReturn;
        }
        #endregion
    }
}
