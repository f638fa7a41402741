/*
 * Builds a catalogue of BQ programmer types from four MySQL tables, each with the firmware and
 * file-type combinations allowed for it. Three small lookup tables are read first to map numeric
 * IDs to names and file extensions. Then each row of the relation table is resolved through those
 * lookups and added to one parameter object per BQ type. The result is keyed by BQ type ID, and
 * every firmware entry is added through AddFirmware.
 */
using System;
using System.Collections.Generic;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
    /// <summary>
    /// Omni Class BQ Programmer
    /// </summary>
    public class Omni_Class_Programmer_BQ
    {
        /// <summary>
        /// Constructor of the class
        /// </summary>
        public Omni_Class_Programmer_BQ()
        {
        }

        /// <summary>
        /// Get all datas from database table 'o_programmer_bq'
        /// </summary>
        /// <returns>Datas as structure of Omni_Class_Programmer_BQ_Parameter in Dictionary</returns>
        public Dictionary<int,Omni_Class_Programmer_BQ_Parameter> Get_Programmer_BQ_Datas()
        {
            Dictionary<int, Omni_Class_Programmer_BQ_Parameter> Ret = new Dictionary<int, Omni_Class_Programmer_BQ_Parameter>();
            // The using block disposes the connection once all four queries, which share it, have
            // finished.
            using (Omni_Class_MySQL omniMySQL = new Omni_Class_MySQL())
            {
                // Each lookup comes back as a dictionary keyed by the value of its ID column. Each
                // row is a map from column name to string value, so later code indexes it by
                // column name.
                Dictionary<int, Dictionary<string,string>> Dictionary_BQ_Type_Relation = omniMySQL.ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", "Select `ID`, `BQ_Type` from `o_programmer_bq_type` order by ID asc", "ID", new MySQLParameterArray());
                Dictionary<int, Dictionary<string, string>> Dictionary_BQ_Firmware_Relation = omniMySQL.ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", "Select `ID`, `BQ_Firmware` from `o_programmer_bq_firmware` order by ID asc", "ID", new MySQLParameterArray());
                Dictionary<int, Dictionary<string, string>> Dictionary_BQ_File_Type_Relation = omniMySQL.ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", "Select `ID`, `BQ_File_Type`, `BQ_File_Type_Extension` from `o_programmer_bq_file_type` order by ID asc", "ID", new MySQLParameterArray());
                // Each relation row links one type, one firmware and one file type by ID. A type
                // appears in as many rows as it has firmware entries.
                string Query_Select = "Select `ID`, `ID_BQ_Type`, `ID_BQ_Firmware`, `ID_BQ_FileType` from `o_programmer_bq_relation` order by `ID_BQ_Type`, `ID_BQ_Firmware` asc";
                Dictionary<int, Dictionary<string, string>> Dictionary_BQ_Relation = omniMySQL.ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", Query_Select, "ID", new MySQLParameterArray());
                foreach (Dictionary<string, string> Dictionary_BQ_Relation_Row in Dictionary_BQ_Relation.Values)
                {
                    // Column values arrive as strings, so they are converted here. A non-numeric
                    // value makes Convert.ToInt32 throw FormatException.
                    int Int_ID_BQ_Type = Convert.ToInt32(Dictionary_BQ_Relation_Row["ID_BQ_Type"]);
                    int Int_ID_BQ_Firmware = Convert.ToInt32(Dictionary_BQ_Relation_Row["ID_BQ_Firmware"]);
                    int Int_ID_BQ_File_Type = Convert.ToInt32(Dictionary_BQ_Relation_Row["ID_BQ_FileType"]);
                    // The first relation row seen for a type creates its parameter object, and
                    // later rows for that type only add firmware to it.
                    if (!Ret.ContainsKey(Int_ID_BQ_Type))
                    {
                        Omni_Class_Programmer_BQ_Parameter omni_Class_Programmer_BQ_Parameter = new Omni_Class_Programmer_BQ_Parameter();
                        omni_Class_Programmer_BQ_Parameter.pub_int_BQ_Type_ID = Int_ID_BQ_Type;
                        omni_Class_Programmer_BQ_Parameter.pub_str_BQ_Type_Name = Dictionary_BQ_Type_Relation[Int_ID_BQ_Type]["BQ_Type"];
                        // An ID in the relation row that is missing from its lookup table makes
                        // the indexer throw KeyNotFoundException, which aborts the whole load.
                        omni_Class_Programmer_BQ_Parameter.AddFirmware(Int_ID_BQ_Firmware, Dictionary_BQ_Firmware_Relation[Int_ID_BQ_Firmware]["BQ_Firmware"], Int_ID_BQ_File_Type, Dictionary_BQ_File_Type_Relation[Int_ID_BQ_File_Type]["BQ_File_Type"], Dictionary_BQ_File_Type_Relation[Int_ID_BQ_File_Type]["BQ_File_Type_Extension"]);
                        Ret.Add(Int_ID_BQ_Type, omni_Class_Programmer_BQ_Parameter);
                    }
                    else
                    {
                        // For example, relation rows (type 2, firmware 5, file type 3) and (type
                        // 2, firmware 7, file type 3) give one entry under key 2 holding two
                        // firmware entries.
                        Omni_Class_Programmer_BQ_Parameter omni_Class_Programmer_BQ_Parameter = Ret[Int_ID_BQ_Type];
                        omni_Class_Programmer_BQ_Parameter.pub_str_BQ_Type_Name = Dictionary_BQ_Type_Relation[Int_ID_BQ_Type]["BQ_Type"];
                        omni_Class_Programmer_BQ_Parameter.AddFirmware(Int_ID_BQ_Firmware, Dictionary_BQ_Firmware_Relation[Int_ID_BQ_Firmware]["BQ_Firmware"], Int_ID_BQ_File_Type, Dictionary_BQ_File_Type_Relation[Int_ID_BQ_File_Type]["BQ_File_Type"], Dictionary_BQ_File_Type_Relation[Int_ID_BQ_File_Type]["BQ_File_Type_Extension"]);
                        Ret[Int_ID_BQ_Type] = omni_Class_Programmer_BQ_Parameter;
                    }
                }
            }
            // An empty relation table yields an empty dictionary, even when the lookup tables hold
            // rows.
            return Ret;
        }
    }
}
