/*
 * Wraps one S7.Net Plc connection to a Siemens controller and works on a single data block. An
 * SPS_Init overload sets the block number and opens the connection. The read and write methods
 * then address that block by byte offset, and they act only while the connection is open.
 * SPS_Init(int) reads the connection settings from the item's additional machine data; SPS_Read()
 * without arguments reads its byte range from the item ID that SPS_Init(int) stored. The read and
 * write methods catch their errors and return 0, false or an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using S7.Net;
using S7.Net.Types;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_SiemensSPS
    {
        /// <summary>
        /// Item ID stored by the last SPS_Init(int); SPS_Read() uses it to look up its byte range.
        /// </summary>
        int pri_int_ItemID = 0;
        /// <summary>
        /// Data block number that every address string and ReadBytes call in this class targets.
        /// </summary>
        int pri_int_DB = 0;
        /// <summary>
        /// Stays null until an SPS_Init call creates it.
        /// </summary>
        Plc pri_plc_SiemensSPS = null;

        /// <summary>
        /// Returns true once the connection is open, and false on any lookup, conversion or
        /// connection error. The item ID is stored before the try, so it is kept even when init
        /// fails.
        /// </summary>
        public bool SPS_Init(int ItemID)
        {
            bool blRC = false;

            pri_int_ItemID = ItemID;

            try
            {
                string str_SiemensSPS_IP_Address = new Omni_Class_MachineData().GetMachineItemAdditionalData(pri_int_ItemID, "Siemens_SPS_IP");
                string str_SiemensSPS_CPU = new Omni_Class_MachineData().GetMachineItemAdditionalData(pri_int_ItemID, "Siemens_SPS_CPU");
                string str_SiemensSPS_Rack = new Omni_Class_MachineData().GetMachineItemAdditionalData(pri_int_ItemID, "Siemens_SPS_Rack");
                string str_SiemensSPS_Slot = new Omni_Class_MachineData().GetMachineItemAdditionalData(pri_int_ItemID, "Siemens_SPS_Slot");
                string str_SiemensSPS_DataBlock_Number = new Omni_Class_MachineData().GetMachineItemAdditionalData(pri_int_ItemID, "Siemens_SPS_DataBlock_Number");

                // Parsed as a 16-bit number, so empty or non-numeric text makes init return false.
                pri_int_DB = Convert.ToInt16(str_SiemensSPS_DataBlock_Number);

                // Only the exact text "1200", after trimming, selects the S7-1200. Every other CPU
                // value, empty included, falls back to the S7-200.
                CpuType myCPU = CpuType.S7200;

                if (str_SiemensSPS_CPU.Trim() == "1200")
                {
                    myCPU = CpuType.S71200;
                }

                pri_plc_SiemensSPS = new Plc(myCPU, str_SiemensSPS_IP_Address, Convert.ToInt16(str_SiemensSPS_Rack), Convert.ToInt16(str_SiemensSPS_Slot));
                pri_plc_SiemensSPS.Open();

                blRC = true;
            }
            catch
            {
                blRC = false;
            }

            return blRC;
        }

        /// <summary>
        /// Overload with fixed settings: S7-1200 at rack 0, slot 1, data block 7. It leaves the
        /// stored item ID unchanged, so a later SPS_Read() still looks up its byte range under the
        /// item from an earlier SPS_Init(int), or under item 0.
        /// </summary>
        public bool SPS_Init(string str_SiemensSPS_IP_Address)
        {
            bool blRC = false;

            try
            {
                pri_int_DB = 7;

                pri_plc_SiemensSPS = new Plc(CpuType.S71200, str_SiemensSPS_IP_Address, 0, 1);
                pri_plc_SiemensSPS.Open();

                blRC = true;
            }
            catch
            {
                blRC = false;
            }

            return blRC;
        }

        /// <summary>
        /// Needs an SPS_Init call first, because the Plc field is read here with no null check and
        /// no try.
        /// </summary>
        public void SPS_Close()
        {
            if (pri_plc_SiemensSPS.IsConnected)
            {
                pri_plc_SiemensSPS.Close();
            }
        }

        /// <summary>
        /// Works before init: a Plc field that is still null counts as not connected.
        /// </summary>
        public bool SPS_Connected()
        {
            if (pri_plc_SiemensSPS != null)
            {
                if (pri_plc_SiemensSPS.IsConnected)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the start byte and the byte count in machine data on every call. It returns an
        /// empty array when the connection is closed, when a setting is not a 16-bit number, or
        /// when the read fails.
        /// </summary>
        public byte[] SPS_Read()
        {
            try
            {
                if (pri_plc_SiemensSPS.IsConnected)
                {
                    string str_SiemensSPS_DataBlock_Byte_Start = new Omni_Class_MachineData().GetMachineItemAdditionalData(pri_int_ItemID, "Siemens_SPS_DataBlock_Byte_Start");
                    string str_SiemensSPS_DataBlock_Byte_Count = new Omni_Class_MachineData().GetMachineItemAdditionalData(pri_int_ItemID, "Siemens_SPS_DataBlock_Byte_Count");

                    return pri_plc_SiemensSPS.ReadBytes(DataType.DataBlock, pri_int_DB, Convert.ToInt16(str_SiemensSPS_DataBlock_Byte_Start), Convert.ToInt16(str_SiemensSPS_DataBlock_Byte_Count));
                }
            }
            catch
            {
            }

            return new byte[0];
        }
        /// <summary>
        /// Same block read, but the caller gives the byte range; it returns an empty array when the
        /// connection is closed or the read fails.
        /// </summary>
        public byte[] SPS_Read(Int16 int_SiemensSPS_DataBlock_Byte_Start, Int16 int_SiemensSPS_DataBlock_Byte_Count)
        {
            try
            {
                if (pri_plc_SiemensSPS.IsConnected)
                {
                    return pri_plc_SiemensSPS.ReadBytes(DataType.DataBlock, pri_int_DB, int_SiemensSPS_DataBlock_Byte_Start, int_SiemensSPS_DataBlock_Byte_Count);
                }
            }
            catch
            {
            }

            return new byte[0];
        }

        /// <summary>
        /// ByteCount is the number of 16-bit values, and each one takes two bytes starting at
        /// ByteStart, so the buffer must hold ByteStart + 2 * ByteCount bytes.
        /// </summary>
        public Dictionary<int, Int16> SPS_Read_ShortIntoDictionary(int ByteStart, int ByteCount)
        {
            Dictionary<int, Int16> dict_Shorts = new Dictionary<int, Int16>();

            try
            {
                if (pri_plc_SiemensSPS.IsConnected)
                {
                    byte[] myBytes = new byte[0];

                    myBytes = SPS_Read();

                    // Example: with ByteStart 0, ByteCount 4 and 6 bytes read, value 3 would need
                    // bytes 6 and 7, so nothing is read and the dictionary stays empty.
                    if (myBytes.Length >= (ByteStart + 2 * ByteCount))
                    {
                        for (int i = 0; i < ByteCount; i++)
                        {
                            // Keys run from 0 to ByteCount − 1. Example: with ByteStart 2, value 1
                            // takes bytes 4 and 5, and Int.FromByteArray joins them with the high
                            // byte first, as S7 stores them.
                            dict_Shorts.Add(i, S7.Net.Types.Int.FromByteArray(myBytes.Skip(ByteStart + (i * 2)).Take(2).ToArray()));
                        }
                    }

                }
            }
            catch
            {
                // Any error drops the values added so far, so the caller gets all the values or
                // none.
                dict_Shorts = new Dictionary<int, Int16>();
            }

            return dict_Shorts;
        }
        /// <summary>
        /// Decodes values as the overload above does, but the block range comes from the
        /// parameters, and ByteStart counts from the first byte read, not from the start of the
        /// block. Example: a range starting at block byte 10 with ByteStart 2 decodes block bytes
        /// 12 and 13 as value 0.
        /// </summary>
        public Dictionary<int, Int16> SPS_Read_ShortIntoDictionary(Int16 int_SiemensSPS_DataBlock_Byte_Start, Int16 int_SiemensSPS_DataBlock_Byte_Count, int ByteStart, int ByteCount)
        {
            Dictionary<int, Int16> dict_Shorts = new Dictionary<int, Int16>();

            try
            {
                if (pri_plc_SiemensSPS.IsConnected)
                {
                    byte[] myBytes = new byte[0];

                    myBytes = SPS_Read(int_SiemensSPS_DataBlock_Byte_Start, int_SiemensSPS_DataBlock_Byte_Count);

                    if (myBytes.Length >= (ByteStart + 2 * ByteCount))
                    {
                        for (int i = 0; i < ByteCount; i++)
                        {
                            dict_Shorts.Add(i, S7.Net.Types.Int.FromByteArray(myBytes.Skip(ByteStart + (i * 2)).Take(2).ToArray()));
                        }
                    }

                }
            }
            catch
            {
                dict_Shorts = new Dictionary<int, Int16>();
            }

            return dict_Shorts;
        }

        public ushort SPS_Read_Word(int ReadByte)
        {
            ushort Val = 0;

            try
            {
                if (pri_plc_SiemensSPS.IsConnected)
                {
                    // Builds an address such as "DB7.DBW4.0" for the word at byte 4. A result of 0
                    // can also mean a failed read or a closed connection.
                    Val = (ushort)pri_plc_SiemensSPS.Read(@"DB" + pri_int_DB.ToString() + @".DBW" + ReadByte.ToString() + ".0");
                }
            }
            catch
            {
                Val = 0;
            }

            return Val;
        }

        public uint SPS_Read_DWord(int ReadByte)
        {
            uint Val = 0;

            try
            {
                if (pri_plc_SiemensSPS.IsConnected)
                {
                    // Uses a DBD address such as "DB7.DBD8.0" for a double word. A result of 0 can
                    // also mean failure, as in SPS_Read_Word.
                    Val = (uint)pri_plc_SiemensSPS.Read(@"DB" + pri_int_DB.ToString() + @".DBD" + ReadByte.ToString() + ".0");
                }
            }
            catch
            {
                Val = 0;
            }

            return Val;
        }

        public bool SPS_Read_Bit(int ReadByte = 0, int ReadBit = 0)
        {
            bool Val = false;

            try
            {
                if (pri_plc_SiemensSPS.IsConnected)
                {
                    // Example: byte 3 and bit 5 give "DB7.DBX3.5". The default arguments read bit
                    // 0 of byte 0.
                    Val = (bool)pri_plc_SiemensSPS.Read(@"DB" + pri_int_DB.ToString() + @".DBX" + ReadByte.ToString() + @"." + ReadBit.ToString());
                }
            }
            catch
            {
                Val = false;
            }

            return Val;
        }

        /// <summary>
        /// Returns true only when Write ran without an exception while the connection was open. The
        /// signed int goes to a DBD double word address.
        /// </summary>
        public bool SPS_Write_DWord(int WriteByte, int WriteValue)
        {
            bool blReturn = false;

            try
            {
                if (pri_plc_SiemensSPS.IsConnected)
                {
                    pri_plc_SiemensSPS.Write(@"DB" + pri_int_DB.ToString() + @".DBD" + WriteByte.ToString() + ".0", WriteValue);
                    blReturn = true;
                }
            }
            catch
            {
                blReturn = false;
            }

            return blReturn;
        }

        /// <summary>
        /// Writes the short to a DBW word address and reports the result as SPS_Write_DWord does.
        /// </summary>
        public bool SPS_Write_Short(int WriteByte, short WriteValue)
        {
            bool blReturn = false;

            try
            {
                if (pri_plc_SiemensSPS.IsConnected)
                {
                    pri_plc_SiemensSPS.Write(@"DB" + pri_int_DB.ToString() + @".DBW" + WriteByte.ToString() + ".0", WriteValue);
                    blReturn = true;
                }
            }
            catch
            {
                blReturn = false;
            }

            return blReturn;
        }

        /// <summary>
        /// Uses the same "DBx.DBXbyte.bit" form as SPS_Read_Bit, so byte 3 and bit 5 set or clear
        /// "DB7.DBX3.5".
        /// </summary>
        public bool SPS_Write_Bit(int WriteByte, int WriteBit, bool WriteValue)
        {
            bool blReturn = false;

            try
            {
                if (pri_plc_SiemensSPS.IsConnected)
                {
                    pri_plc_SiemensSPS.Write(@"DB" + pri_int_DB.ToString() + @".DBX" + WriteByte.ToString() + "." + WriteBit.ToString(), WriteValue);
                    blReturn = true;
                }
            }
            catch
            {
                blReturn = false;
            }

            return blReturn;
        }

    }
}
