/*
 * Builds a three-level tree: a BQ type holds firmware keyed by firmware ID, and each firmware
 * holds file types keyed by file type ID. AddFirmware merges one flat firmware-plus-file-type
 * record into that tree, so calling it once per record, in any order, groups the file types under
 * their firmware. The public setters can swap whole dictionaries, which bypasses that merge.
 */
using System.Collections.Generic;

namespace BrineTro.Models
{
    public class Omni_Class_Programmer_BQ_Parameter
    {
        private int pri_int_BQ_Type_ID;

        public int pub_int_BQ_Type_ID { get => pri_int_BQ_Type_ID; set => pri_int_BQ_Type_ID = value; }

        private string pri_str_BQ_Type_Name = "";

        public string pub_str_BQ_Type_Name { get => pri_str_BQ_Type_Name; set => pri_str_BQ_Type_Name = value; }


        /// <summary>
        /// Starts as an empty dictionary so that AddFirmware can call ContainsKey at once;
        /// assigning null through the setter makes that call throw.
        /// </summary>
        private Dictionary<int, Omni_Class_Programmer_BQ_Firmware> pri_dic_BQ_Firmware = new Dictionary<int, Omni_Class_Programmer_BQ_Firmware>();


        public Dictionary<int, Omni_Class_Programmer_BQ_Firmware> pub_dic_BQ_Firmware { get => pri_dic_BQ_Firmware; set => pri_dic_BQ_Firmware = value; }
       
        /// <summary>
        /// Example: (5,"A",1,"x",".a") creates firmware 5 named "A" with file type 1; then
        /// (5,"B",2,"y",".b") renames it to "B" and adds file type 2; then (5,"B",2,"z",".c")
        /// replaces file type 2's entry.
        /// </summary>
        public void AddFirmware(int Firmware_ID, string Firmware_Name, int FileType_ID, string FileType_Name, string FileType_Extension)
        {
            if(!pri_dic_BQ_Firmware.ContainsKey(Firmware_ID))
            {
                Omni_Class_Programmer_BQ_Firmware firmware = new Omni_Class_Programmer_BQ_Firmware();

                firmware.pub_int_BQ_Firmware_ID = Firmware_ID;
                firmware.pub_str_BQ_Firmware_Name = Firmware_Name;
                Dictionary<int, Omni_Class_Programmer_BQ_FileType> dic_BQ_FileType = new Dictionary<int, Omni_Class_Programmer_BQ_FileType>();
                // A new firmware starts with exactly the one file type from this call.
                dic_BQ_FileType.Add(FileType_ID, new Omni_Class_Programmer_BQ_FileType
                {
                    pub_int_BQ_FileType_ID = FileType_ID,
                    pub_str_BQ_FileType_Name = FileType_Name,
                    pub_str_BQ_FileType_Extension = FileType_Extension
                });

                firmware.pub_dic_BQ_FileType = dic_BQ_FileType;
                pri_dic_BQ_Firmware.Add(Firmware_ID, firmware);
            }
            else
            {
                // For known firmware the latest name passed wins, even if it differs from the
                // stored one.
                pri_dic_BQ_Firmware[Firmware_ID].pub_str_BQ_Firmware_Name = Firmware_Name;
                Dictionary<int, Omni_Class_Programmer_BQ_FileType> dic_BQ_FileType = pri_dic_BQ_Firmware[Firmware_ID].pub_dic_BQ_FileType;
                // A matching file type ID is replaced with a new object rather than edited, so
                // references held elsewhere to the old entry keep the old name and extension.
                if(!dic_BQ_FileType.ContainsKey(FileType_ID))
                    dic_BQ_FileType.Add(FileType_ID, new Omni_Class_Programmer_BQ_FileType
                    {
                        pub_int_BQ_FileType_ID = FileType_ID,
                        pub_str_BQ_FileType_Name = FileType_Name,
                        pub_str_BQ_FileType_Extension = FileType_Extension
                    });
                else
                    dic_BQ_FileType[FileType_ID] = new Omni_Class_Programmer_BQ_FileType
                    {
                        pub_int_BQ_FileType_ID = FileType_ID,
                        pub_str_BQ_FileType_Name = FileType_Name,
                        pub_str_BQ_FileType_Extension = FileType_Extension
                    };

                // The dictionary read above is the same instance, so this assignment leaves the
                // reference unchanged.
                pri_dic_BQ_Firmware[Firmware_ID].pub_dic_BQ_FileType = dic_BQ_FileType;

            }
        }
    }

    /// <summary>
    /// Middle level of the tree: one firmware and the file types that belong to it.
    /// </summary>
    public class Omni_Class_Programmer_BQ_Firmware
    {
        private int pri_int_BQ_Firmware_ID;

        public int pub_int_BQ_Firmware_ID { get => pri_int_BQ_Firmware_ID; set => pri_int_BQ_Firmware_ID = value; }

        private string pri_str_BQ_Firmware_Name = "";
        /// <summary>
        /// AddFirmware swaps this initial empty dictionary for its own when it creates a firmware.
        /// </summary>
        private Dictionary<int, Omni_Class_Programmer_BQ_FileType> pri_dic_BQ_FileType = new Dictionary<int, Omni_Class_Programmer_BQ_FileType>();

        public string pub_str_BQ_Firmware_Name { get => pri_str_BQ_Firmware_Name; set => pri_str_BQ_Firmware_Name = value; }
        public Dictionary<int, Omni_Class_Programmer_BQ_FileType> pub_dic_BQ_FileType { get => pri_dic_BQ_FileType; set => pri_dic_BQ_FileType = value; }
    }

    /// <summary>
    /// Leaf of the tree, with name and extension reading empty instead of null until set.
    /// </summary>
    public class Omni_Class_Programmer_BQ_FileType
    {
        private int pri_int_BQ_FileType_ID;

        public int pub_int_BQ_FileType_ID { get => pri_int_BQ_FileType_ID; set => pri_int_BQ_FileType_ID = value; }

        private string pri_str_BQ_FileType_Name = "";
        private string pri_str_BQ_FileType_Extension = "";

        public string pub_str_BQ_FileType_Name { get => pri_str_BQ_FileType_Name; set => pri_str_BQ_FileType_Name = value; }
        public string pub_str_BQ_FileType_Extension { get => pri_str_BQ_FileType_Extension; set => pri_str_BQ_FileType_Extension = value; }
    }
}
