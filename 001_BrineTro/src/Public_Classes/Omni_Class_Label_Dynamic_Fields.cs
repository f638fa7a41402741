using System;
using System.Collections.Generic;
using System.Globalization;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
	/// <summary>
	/// Fills label placeholders written as ~~token~~ using the serial, MAC address and date of the
	/// last call. Each call overwrites that state, so one instance should not be shared across
	/// threads.
	/// </summary>
	public class Omni_Class_Label_Dynamic_Fields
	{
		private string pri_str_SPSN = "";

		private string pri_str_MACID = "";

		private DateTime pri_dt_DateTime;

		public List<Omni_Model_Label_Dynamic_Field> Get_Label_Dynamic_Fields(int ItemID, int ChoiceID, DateTime dateTime, string SPSN = "", string MACID = "")
		{
			List<Omni_Model_Label_Dynamic_Field> list = new List<Omni_Model_Label_Dynamic_Field>();
			pri_str_SPSN = SPSN;
			pri_str_MACID = MACID;
			pri_dt_DateTime = dateTime;
			List<MySQLParameter> list2 = new List<MySQLParameter>();
			list2.Add(new MySQLParameter
			{
				ParameterName = "@Active",
				ParameterValue = 1
			});
			list2.Add(new MySQLParameter
			{
				ParameterName = "@Delete",
				ParameterValue = 0
			});
			list2.Add(new MySQLParameter
			{
				ParameterName = "@ItemID",
				ParameterValue = ItemID
			});
			list2.Add(new MySQLParameter
			{
				ParameterName = "@ChoiceID",
				ParameterValue = ChoiceID
			});
			List<Dictionary<string, string>> list4 = new Omni_Class_MySQL().ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", list2, "SELECT `Dynamic_Field_Name`, `Dynamic_Field_Value` FROM `o_production_item_label_dynamic_field` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`ItemID` = @ItemID) AND (`ChoiceID` = @ChoiceID)");
			foreach (Dictionary<string, string> item in list4)
			{
				Omni_Model_Label_Dynamic_Field omni_Model_Label_Dynamic_Field = new Omni_Model_Label_Dynamic_Field();
				omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Name = "";
				omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Value = "";
				// Rows with fewer than two columns are added with an empty name and value.
				if (item != null && item.Count > 1)
				{
					omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Name = item["Dynamic_Field_Name"];
					omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Value = Interpreter(item["Dynamic_Field_Value"]);
				}
				list.Add(omni_Model_Label_Dynamic_Field);
			}
			return list;
		}

		public List<Omni_Model_Label_Dynamic_Field> Get_Label_Dynamic_Fields(int ItemID, int ChoiceID, DateTime dateTime, bool ConvertDynField, string SPSN = "", string MACID = "")
		{
			List<Omni_Model_Label_Dynamic_Field> list = new List<Omni_Model_Label_Dynamic_Field>();
			pri_str_SPSN = SPSN;
			pri_str_MACID = MACID;
			pri_dt_DateTime = dateTime;
			List<MySQLParameter> list2 = new List<MySQLParameter>();
			list2.Add(new MySQLParameter
			{
				ParameterName = "@Active",
				ParameterValue = 1
			});
			list2.Add(new MySQLParameter
			{
				ParameterName = "@Delete",
				ParameterValue = 0
			});
			list2.Add(new MySQLParameter
			{
				ParameterName = "@ItemID",
				ParameterValue = ItemID
			});
			list2.Add(new MySQLParameter
			{
				ParameterName = "@ChoiceID",
				ParameterValue = ChoiceID
			});
			List<Dictionary<string, string>> list4 = new Omni_Class_MySQL().ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", list2, "SELECT `Dynamic_Field_Name`, `Dynamic_Field_Value` FROM `o_production_item_label_dynamic_field` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`ItemID` = @ItemID) AND (`ChoiceID` = @ChoiceID)");
			foreach (Dictionary<string, string> item in list4)
			{
				Omni_Model_Label_Dynamic_Field omni_Model_Label_Dynamic_Field = new Omni_Model_Label_Dynamic_Field();
				omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Name = "";
				omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Value = "";
				if (item != null && item.Count > 1)
				{
					omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Name = item["Dynamic_Field_Name"];
					// With ConvertDynField false the raw template is returned with its
					// placeholders still in it.
					omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Value = ((!ConvertDynField) ? item["Dynamic_Field_Value"] : Interpreter(item["Dynamic_Field_Value"]));
				}
				list.Add(omni_Model_Label_Dynamic_Field);
			}
			return list;
		}

		/// <summary>
		/// Replaces each ~~token~~ with its value. For example "KW~~now.kw~~/~~now.yy~~" gives
		/// "KW12/24". An unknown token becomes an empty string.
		/// </summary>
		private string Interpreter(string SourceString)
		{
			string text = "";
			if (SourceString.IndexOf("~~") > -1)
			{
				string text2 = SourceString;
				string value;
				for (; text2.IndexOf("~~") > -1; text += value, text2 = text2.Substring(text2.IndexOf("~~") + 2))
				{
					text += text2.Substring(0, text2.IndexOf("~~"));
					text2 = text2.Substring(text2.IndexOf("~~") + 2);
					// An opening ~~ with no closing ~~ is no placeholder: it stays in the text with
					// the rest.
					if (text2.IndexOf("~~") < 0)
					{
						text2 = "~~" + text2;
						break;
					}
					string text3 = text2.Substring(0, text2.IndexOf("~~"));
					value = "";
					if (text3.IndexOf(".") > -1)
					{
						string[] array = text3.Split('.');
						if (array.Length <= 1)
						{
							continue;
						}
						string text4;
						switch (text4 = array[0].ToLower())
						{
						case "now":
						{
							DateTime dateTime;
							int num;
							switch (array[1].ToLower())
							{
							case "yyyy":
								dateTime = pri_dt_DateTime;
								num = dateTime.Year;
								value = num.ToString();
								break;
							case "yy":
								value = $"{pri_dt_DateTime:yy}";
								break;
							case "mm":
								value = $"{pri_dt_DateTime:MM}";
								break;
							case "dd":
								value = $"{pri_dt_DateTime:dd}";
								break;
							case "kw":
							{
								CultureInfo cultureInfo = new CultureInfo("de-DE");
								Calendar calendar = cultureInfo.Calendar;
								CalendarWeekRule calendarWeekRule = cultureInfo.DateTimeFormat.CalendarWeekRule;
								DayOfWeek firstDayOfWeek = cultureInfo.DateTimeFormat.FirstDayOfWeek;
								// The week number of the date passed in, like the other now.*
								// tokens, by the de-DE calendar rules.
								dateTime = pri_dt_DateTime;
								num = calendar.GetWeekOfYear(dateTime, calendarWeekRule, firstDayOfWeek);
								value = num.ToString();
								break;
							}
							}
							break;
						}
						case "macid":
						{
							if (!(pri_str_MACID != ""))
							{
								continue;
							}
							string[] array2 = new string[0];
							if (pri_str_MACID.IndexOf("-") > -1)
							{
								array2 = pri_str_MACID.Split('-');
							}
							else if (pri_str_MACID.Length > 1)
							{
								// A MAC address without dashes is cut into two-character pairs.
								// For example "A1B2C3" gives A1, B2, C3. An odd trailing character
								// is dropped.
								array2 = new string[pri_str_MACID.Length / 2];
								for (int i = 0; i < pri_str_MACID.Length / 2; i++)
								{
									array2[i] = pri_str_MACID[i * 2].ToString() + pri_str_MACID[i * 2 + 1].ToString();
								}
							}
							switch (array[1].ToLower())
							{
							case "1":
								if (array2.Length != 0)
								{
									value = array2[0];
								}
								break;
							case "2":
								if (array2.Length > 1)
								{
									value = array2[1];
								}
								break;
							case "3":
								if (array2.Length > 2)
								{
									value = array2[2];
								}
								break;
							case "4":
								if (array2.Length > 3)
								{
									value = array2[3];
								}
								break;
							case "5":
								if (array2.Length > 4)
								{
									value = array2[4];
								}
								break;
							case "6":
								if (array2.Length > 5)
								{
									value = array2[5];
								}
								break;
							}
							break;
						}
						}
						// This continue still runs the loop step, so the value is appended and the
						// closing ~~ is skipped. An early continue for a missing MAC address
						// appends an empty value.
						continue;
					}
					switch (text3.ToLower())
					{
					case "spsn":
						value = pri_str_SPSN;
						break;
					case "cpsn":
						value = pri_str_SPSN;
						break;
					case "macid":
						if (!(pri_str_MACID != ""))
						{
							break;
						}
						if (pri_str_MACID.IndexOf("-") > -1)
						{
							value = pri_str_MACID;
							break;
						}
						{
							string[] array3 = new string[pri_str_MACID.Length / 2];
							for (int j = 0; j < pri_str_MACID.Length / 2; j++)
							{
								array3[j] = pri_str_MACID[j * 2].ToString() + pri_str_MACID[j * 2 + 1].ToString();
							}
							if (array3.Length != 0)
							{
								value = array3[0];
							}
							if (array3.Length > 1)
							{
								value = value + "-" + array3[1];
							}
							if (array3.Length > 2)
							{
								value = value + "-" + array3[2];
							}
							if (array3.Length > 3)
							{
								value = value + "-" + array3[3];
							}
							if (array3.Length > 4)
							{
								value = value + "-" + array3[4];
							}
							if (array3.Length > 5)
							{
								value = value + "-" + array3[5];
							}
							break;
						}
					}
				}
				// Whitespace at the end of the text after the last placeholder is trimmed, while the
				// text before and between the placeholders keeps its whitespace.
				if (text2.Trim().Length > 0)
				{
					text += text2.TrimEnd();
				}
			}
			else
			{
				text = SourceString;
			}
			return text;
		}
	}
}
