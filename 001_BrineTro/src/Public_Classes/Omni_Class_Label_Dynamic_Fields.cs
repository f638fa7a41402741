/*
 * Reads the active, undeleted label field rows for an item and choice from MySQL and turns each
 * row into a name/value model. The value can have its ~~token~~ placeholders expanded. Both public
 * overloads store the serial number, the MAC text and the date in the instance fields before
 * reading any row, and Interpreter reads only those fields, so placeholders always reflect the
 * latest call on the instance. Tokens cover parts of the passed date, the serial number, and the
 * MAC text either whole or split into two-character pairs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
	public class Omni_Class_Label_Dynamic_Fields
	{
		/// <summary>
		/// These three fields are the only input Interpreter has besides the text itself; each
		/// Get_Label_Dynamic_Fields call overwrites all three, so values from an earlier call never
		/// reach later placeholders.
		/// </summary>
		private string pri_str_SPSN = "";

		private string pri_str_MACID = "";

		private DateTime pri_dt_DateTime;

		/// <summary>
		/// Always expands placeholders. Each query row gives one entry, in the order the reader
		/// returns them; a row with one column or none still yields an entry, with empty name and
		/// value.
		/// </summary>
		public List<Omni_Model_Label_Dynamic_Field> Get_Label_Dynamic_Fields(int ItemID, int ChoiceID, DateTime dateTime, string SPSN = "", string MACID = "")
		{
			List<Omni_Model_Label_Dynamic_Field> dynamicFields = new List<Omni_Model_Label_Dynamic_Field>();
			pri_str_SPSN = SPSN;
			pri_str_MACID = MACID;
			pri_dt_DateTime = dateTime;
			List<MySQLParameter> paras = new List<MySQLParameter>();
			paras.Add(new MySQLParameter
			{
				ParameterName = "@Active",
				ParameterValue = 1
			});
			paras.Add(new MySQLParameter
			{
				ParameterName = "@Delete",
				ParameterValue = 0
			});
			paras.Add(new MySQLParameter
			{
				ParameterName = "@ItemID",
				ParameterValue = ItemID
			});
			paras.Add(new MySQLParameter
			{
				ParameterName = "@ChoiceID",
				ParameterValue = ChoiceID
			});
			// Active = 1 and Delete = 0 keep only live rows, and both ItemID and ChoiceID must
			// match.
			List<Dictionary<string, string>> rows = new Omni_Class_MySQL().ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", paras, "SELECT `Dynamic_Field_Name`, `Dynamic_Field_Value` FROM `o_production_item_label_dynamic_field` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`ItemID` = @ItemID) AND (`ChoiceID` = @ChoiceID)");
			foreach (Dictionary<string, string> item in rows)
			{
				Omni_Model_Label_Dynamic_Field omni_Model_Label_Dynamic_Field = new Omni_Model_Label_Dynamic_Field();
				omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Name = "";
				omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Value = "";
				if (item != null && item.Count > 1)
				{
					omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Name = item["Dynamic_Field_Name"];
					omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Value = Interpreter(item["Dynamic_Field_Value"]);
				}
				dynamicFields.Add(omni_Model_Label_Dynamic_Field);
			}
			return dynamicFields;
		}

		/// <summary>
		/// Runs the same query as the overload above. With ConvertDynField false the stored values
		/// come back with their ~~ markers untouched; with true it behaves exactly like that
		/// overload.
		/// </summary>
		public List<Omni_Model_Label_Dynamic_Field> Get_Label_Dynamic_Fields(int ItemID, int ChoiceID, DateTime dateTime, bool ConvertDynField, string SPSN = "", string MACID = "")
		{
			List<Omni_Model_Label_Dynamic_Field> dynamicFields = new List<Omni_Model_Label_Dynamic_Field>();
			pri_str_SPSN = SPSN;
			pri_str_MACID = MACID;
			pri_dt_DateTime = dateTime;
			List<MySQLParameter> paras = new List<MySQLParameter>();
			paras.Add(new MySQLParameter
			{
				ParameterName = "@Active",
				ParameterValue = 1
			});
			paras.Add(new MySQLParameter
			{
				ParameterName = "@Delete",
				ParameterValue = 0
			});
			paras.Add(new MySQLParameter
			{
				ParameterName = "@ItemID",
				ParameterValue = ItemID
			});
			paras.Add(new MySQLParameter
			{
				ParameterName = "@ChoiceID",
				ParameterValue = ChoiceID
			});
			List<Dictionary<string, string>> rows = new Omni_Class_MySQL().ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", paras, "SELECT `Dynamic_Field_Name`, `Dynamic_Field_Value` FROM `o_production_item_label_dynamic_field` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`ItemID` = @ItemID) AND (`ChoiceID` = @ChoiceID)");
			foreach (Dictionary<string, string> item in rows)
			{
				Omni_Model_Label_Dynamic_Field omni_Model_Label_Dynamic_Field = new Omni_Model_Label_Dynamic_Field();
				omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Name = "";
				omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Value = "";
				if (item != null && item.Count > 1)
				{
					omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Name = item["Dynamic_Field_Name"];
					omni_Model_Label_Dynamic_Field.pub_str_Label_Dynamic_Field_Value = ((!ConvertDynField) ? item["Dynamic_Field_Value"] : Interpreter(item["Dynamic_Field_Value"]));
				}
				dynamicFields.Add(omni_Model_Label_Dynamic_Field);
			}
			return dynamicFields;
		}

		/// <summary>
		/// Walks the text from one ~~ pair to the next: text before an opening ~~ is kept, and the
		/// token up to the closing ~~ is replaced by its value, with unknown tokens becoming empty.
		/// With SPSN "123", "X~~spsn~~Y" keeps "X", turns the token into "X123", then appends the
		/// tail "Y" to give "X123Y".
		/// </summary>
		private string Interpreter(string SourceString)
		{
			string result = "";
			// Text without any ~~ is returned as is, trailing whitespace included, unlike the loop
			// path below.
			if (SourceString.IndexOf("~~") > -1)
			{
				string rest = SourceString;
				string value;
				// The iterator appends value and moves rest past the closing ~~. It also runs on
				// every continue, so each token path only has to leave its text in value; the
				// break below skips the iterator.
				for (; rest.IndexOf("~~") > -1; result += value, rest = rest.Substring(rest.IndexOf("~~") + 2))
				{
					result += rest.Substring(0, rest.IndexOf("~~"));
					rest = rest.Substring(rest.IndexOf("~~") + 2);
					// An opening ~~ with no closing ~~ is no placeholder: it stays in the text with
					// the rest.
					if (rest.IndexOf("~~") < 0)
					{
						rest = "~~" + rest;
						break;
					}
					// token is the text between the two markers. Dotted tokens are read as
					// group.part and others by plain name, both case-insensitively.
					string token = rest.Substring(0, rest.IndexOf("~~"));
					value = "";
					if (token.IndexOf(".") > -1)
					{
						string[] tokenParts = token.Split('.');
						if (tokenParts.Length <= 1)
						{
							continue;
						}
						// Only the first two parts are read, so "now.yyyy.x" acts as "now.yyyy";
						// an unknown group or part leaves value empty.
						switch (tokenParts[0].ToLower())
						{
						case "now":
						{
							switch (tokenParts[1].ToLower())
							{
							case "yyyy":
								value = pri_dt_DateTime.Year.ToString();
								break;
							// yy, mm and dd give two zero-padded digits each, e.g. month 3 gives
							// "03".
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
								value = calendar.GetWeekOfYear(pri_dt_DateTime, calendarWeekRule, firstDayOfWeek).ToString();
								break;
							}
							}
							break;
						}
						case "macid":
						{
							// Without a MAC text the token is replaced by nothing.
							if (pri_str_MACID == "")
							{
								continue;
							}
							string[] macParts = new string[0];
							// A MAC text with dashes is split at them; otherwise it is cut into
							// two-character pairs, dropping an odd last character, so
							// "AABBCCDDEEF" gives the five pairs AA to EE.
							if (pri_str_MACID.IndexOf("-") > -1)
							{
								macParts = pri_str_MACID.Split('-');
							}
							else if (pri_str_MACID.Length > 1)
							{
								macParts = new string[pri_str_MACID.Length / 2];
								for (int i = 0; i < pri_str_MACID.Length / 2; i++)
								{
									macParts[i] = pri_str_MACID[i * 2].ToString() + pri_str_MACID[i * 2 + 1].ToString();
								}
							}
							// macid.1 to macid.6 pick one part, counting from 1, so "macid.2" on
							// "AABBCC" gives "BB"; a part past the end or any other number leaves
							// value empty.
							switch (tokenParts[1].ToLower())
							{
							case "1":
								if (macParts.Length != 0)
								{
									value = macParts[0];
								}
								break;
							case "2":
								if (macParts.Length > 1)
								{
									value = macParts[1];
								}
								break;
							case "3":
								if (macParts.Length > 2)
								{
									value = macParts[2];
								}
								break;
							case "4":
								if (macParts.Length > 3)
								{
									value = macParts[3];
								}
								break;
							case "5":
								if (macParts.Length > 4)
								{
									value = macParts[4];
								}
								break;
							case "6":
								if (macParts.Length > 5)
								{
									value = macParts[5];
								}
								break;
							}
							break;
						}
						}
						continue;
					}
					switch (token.ToLower())
					{
					case "spsn":
						value = pri_str_SPSN;
						break;
					// cpsn yields the same serial number as spsn.
					case "cpsn":
						value = pri_str_SPSN;
						break;
					// Plain macid returns dashed text as stored. Otherwise it joins the first six
					// two-character pairs with dashes, so "AABBCCDDEEFF" gives
					// "AA-BB-CC-DD-EE-FF"; a single character gives no pair and an empty value.
					case "macid":
						if (pri_str_MACID == "")
						{
							break;
						}
						if (pri_str_MACID.IndexOf("-") > -1)
						{
							value = pri_str_MACID;
							break;
						}
						{
							string[] macParts = new string[pri_str_MACID.Length / 2];
							for (int j = 0; j < pri_str_MACID.Length / 2; j++)
							{
								macParts[j] = pri_str_MACID[j * 2].ToString() + pri_str_MACID[j * 2 + 1].ToString();
							}
							if (macParts.Length != 0)
							{
								value = macParts[0];
							}
							if (macParts.Length > 1)
							{
								value = value + "-" + macParts[1];
							}
							if (macParts.Length > 2)
							{
								value = value + "-" + macParts[2];
							}
							if (macParts.Length > 3)
							{
								value = value + "-" + macParts[3];
							}
							if (macParts.Length > 4)
							{
								value = value + "-" + macParts[4];
							}
							if (macParts.Length > 5)
							{
								value = value + "-" + macParts[5];
							}
							break;
						}
					}
				}
				// Whitespace at the end of the text after the last placeholder is trimmed, while the
				// text before and between the placeholders keeps its whitespace.
				if (rest.Trim().Length > 0)
				{
					result += rest.TrimEnd();
				}
			}
			else
			{
				result = SourceString;
			}
			return result;
		}
	}
}
