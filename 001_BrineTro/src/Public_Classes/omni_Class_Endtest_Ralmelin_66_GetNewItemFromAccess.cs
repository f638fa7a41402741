/*
 * Searches Access database files in a configurable folder for the test record of a serial number
 * and copies what it finds into a MySQL table, skipping rows that are already present.
 * GetNewItemFromAccess picks the files and query columns by item ID and lists each file's tables
 * with GetTables. It asks GetDataTable about each table, last listed first, until one returns
 * rows; those rows, tagged with status, table and file name, then go to SetDataTableToMySQL. Every
 * step reports failures by setting flag, message and code on the one shared result object instead
 * of throwing.
 */
using BrineTro.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrineTro.Public_Classes
{
	/// <summary>
	/// Looks up one end-of-line test record by serial number in the Access databases for an item
	/// and copies it into the MySQL table for line 66. Errors go into a single result object that
	/// is reused across calls on the same instance; a record found clears its fail flag and code.
	/// </summary>
	public class omni_Class_Endtest_Ralmelin_66_GetNewItemFromAccess
	{
		private Omni_Model_Result pri_omni_Model_Result = new Omni_Model_Result();

		/// <summary>
		/// An empty serial number returns the result object untouched, carrying whatever the last
		/// call on this instance left. Item IDs other than 3, 4, 11 and 12 search nothing and end
		/// in code 103.
		/// </summary>
		public Omni_Model_Result GetNewItemFromAccess(string SPSN, int ItemID)
		{
			if (SPSN != "")
			{
				pri_omni_Model_Result.pub_string_Result_Fail_Message = "";
				// Folder of the Access files: a setting of the library (o_config), by default the line-66 share.
				string databaseFilePath = new Omni_Class_Config().GetConfigValue("Endtest_Ralmelin_66_Access_Path", "\\\\10.10.2.254\\Shared\\Produktion\\Labtest#66\\Datenbanken\\");
				bool found = false;
				DataTable dataTable = new DataTable();
				switch (ItemID)
				{
				default:
					break;
				case 3:
				case 4:
				{
					List<string> databaseFiles = new List<string>();
					databaseFiles.Add("SN50066.mdb");
					databaseFiles.Add("SN50666.mdb");
					{
						foreach (string databaseFile in databaseFiles)
						{
							List<string> tables = GetTables(databaseFilePath + databaseFile);
							// Set right after GetTables, so an error text from it is replaced at
							// once while its flag and code 101 stay. Each file replaces the
							// message again, so it holds only the last file's table count, and
							// that line remains even when a record is found.
							pri_omni_Model_Result.pub_string_Result_Fail_Message = "Database:" + databaseFile + "/Table Counts:" + tables.Count + "\r\n";
							for (int j = 0; j < tables.Count; j++)
							{
								// Tables are tried from the last one listed back to the first:
								// with T1, T2, T3 the order is T3, T2, T1. The first table with a
								// matching row ends the search across all files.
								string table = tables[tables.Count - 1 - j];
								// Every row gets status "3", and the serial number is bound to the
								// single ? placeholder.
								found = GetDataTable(ref dataTable, databaseFile, table, "3", databaseFilePath + databaseFile, "SELECT [Corepack], [SU], [CU], [MACID], [CANID], [WLANSN], [SPSN], [PRT50], [PRT55], [Testresult], [Zellcharge], [ChargeBoden], [ChargeDeckel], [ChargeHalter], [Datum] as ProduceDate FROM " + table + " WHERE ([SPSN] = ?)", SPSN);
								if (found)
								{
									break;
								}
							}
							if (found)
							{
								break;
							}
						}
						break;
					}
				}
				case 11:
				case 12:
				{
					List<string> databaseFiles = new List<string>();
					databaseFiles.Add("SN50465_50468.mdb");
					foreach (string databaseFile in databaseFiles)
					{
						List<string> tables = GetTables(databaseFilePath + databaseFile);
						pri_omni_Model_Result.pub_string_Result_Fail_Message = "Database:" + databaseFile + "/Table Counts:" + tables.Count + "\r\n";
						for (int k = 0; k < tables.Count; k++)
						{
							string table = tables[tables.Count - 1 - k];
							// Items 11 and 12 read a different column set, renaming the TLU result
							// and date columns to Testresult and ProduceDate so the save step
							// applies the same date handling.
							found = GetDataTable(ref dataTable, databaseFile, table, "3", databaseFilePath + databaseFile, "SELECT [Corepack], [SU], [CU], [SPSN], [TestresultTLU] as Testresult, [Zellcharge], [ChargeBoden], [ChargeDeckel], [ChargeHalter], [DatumTLU] as ProduceDate FROM " + table + " WHERE ([SPSN] = ?)", SPSN);
							if (found)
							{
								break;
							}
						}
						if (found)
						{
							break;
						}
					}
					break;
				}
				}
				if (dataTable.Rows.Count > 0)
				{
					// Found: fail flag and code of earlier calls, or of a source searched before
					// without the record, no longer hold; only the save below can set them again.
					pri_omni_Model_Result.pub_bool_Result_Fail = false;
					pri_omni_Model_Result.pub_int_Result_Fail_Code = 0;
					SetDataTableToMySQL(dataTable);
				}
				else
				{
					pri_omni_Model_Result.pub_bool_Result_Fail = true;
					// The not-found text is appended to the last file's table-count line rather
					// than replacing it.
					pri_omni_Model_Result.pub_string_Result_Fail_Message += "Fehler: Es wurde kein Datensatz in der Access-Datenbank gefunden";
					pri_omni_Model_Result.pub_int_Result_Fail_Code = 103;
				}
			}
			return pri_omni_Model_Result;
		}

		/// <summary>
		/// Opens the file through the Jet OLE DB provider and lists the entries whose table type is
		/// "Table", reading the name from the third schema column. On any error it sets code 101
		/// and returns an empty or partial list, so the caller simply finds nothing in that file.
		/// </summary>
		private List<string> GetTables(string str_DatabaseFile)
		{
			List<string> tableNames = new List<string>();
			System.Data.OleDb.OleDbConnection oleDbConnection = null;
			try
			{
				DataTable schema = null;
				oleDbConnection = new System.Data.OleDb.OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source = " + str_DatabaseFile);
				oleDbConnection.Open();
				string[] restrictionValues = new string[4]
				{
					null,
					null,
					null,
					"Table"
				};
				schema = oleDbConnection.GetSchema("Tables", restrictionValues);
				oleDbConnection.Close();
				for (int i = 0; i < schema.Rows.Count; i++)
				{
					tableNames.Add(schema.Rows[i][2].ToString());
				}
			}
			catch (Exception ex)
			{
				oleDbConnection?.Close();
				pri_omni_Model_Result.pub_bool_Result_Fail = true;
				pri_omni_Model_Result.pub_string_Result_Fail_Message = "Fehler: " + ex.Message;
				pri_omni_Model_Result.pub_int_Result_Fail_Code = 101;
			}
			return tableNames;
		}

		/// <summary>
		/// Runs the query on one file and adds Status, OrderNumber (the table name) and DataBase
		/// (the file name) columns to every row. It then appends the rows to dataResult. Returns
		/// true once at least one row is appended; an error sets code 102 and leaves result as it
		/// stood.
		/// </summary>
		private bool GetDataTable(ref DataTable dataResult, string str_Database, string str_Table, string str_Status, string str_DatabaseFile, string queryString, string str_SPSN)
		{
			bool result = false;
			DataTable dataTable = new DataTable();
			System.Data.OleDb.OleDbConnection oleDbConnection = null;
			try
			{
				oleDbConnection = new System.Data.OleDb.OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source = " + str_DatabaseFile);
				oleDbConnection.Open();
				System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(queryString, oleDbConnection);
				// OLE DB binds parameters by position, so this value fills the single ? in the
				// query whatever name it carries.
				oleDbCommand.Parameters.AddWithValue("@SPSN", str_SPSN);
				new System.Data.OleDb.OleDbDataAdapter(oleDbCommand).Fill(dataTable);
				oleDbConnection.Close();
				dataTable.Columns.Add(new DataColumn("Status", typeof(string)));
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					dataTable.Rows[i]["Status"] = str_Status;
				}
				dataTable.Columns.Add(new DataColumn("OrderNumber", typeof(string)));
				for (int j = 0; j < dataTable.Rows.Count; j++)
				{
					dataTable.Rows[j]["OrderNumber"] = str_Table;
				}
				dataTable.Columns.Add(new DataColumn("DataBase", typeof(string)));
				for (int k = 0; k < dataTable.Rows.Count; k++)
				{
					dataTable.Rows[k]["DataBase"] = str_Database;
				}
				if (dataTable != null)
				{
					// The caller passes an empty DataTable, so the first result gives dataResult
					// its columns; rows are then filled by column name.
					if (dataResult == null)
					{
						dataResult = dataTable.Clone();
					}
					else if (dataResult.Columns.Count == 0)
					{
						dataResult = dataTable.Clone();
					}
					for (int l = 0; l < dataTable.Rows.Count; l++)
					{
						DataRow dataRow = dataResult.NewRow();
						for (int m = 0; m < dataTable.Columns.Count; m++)
						{
							// Every value is copied as its string text.
							dataRow[dataTable.Columns[m].ColumnName] = dataTable.Rows[l][dataTable.Columns[m].ColumnName].ToString();
						}
						dataResult.Rows.Add(dataRow);
						result = true;
					}
				}
			}
			catch (Exception ex)
			{
				oleDbConnection?.Close();
				pri_omni_Model_Result.pub_bool_Result_Fail = true;
				pri_omni_Model_Result.pub_string_Result_Fail_Message = "Fehler: " + ex.Message;
				pri_omni_Model_Result.pub_int_Result_Fail_Code = 102;
			}
			return result;
		}

		/// <summary>
		/// Writes each row with a non-empty Corepack into the line-66 table unless an identical row
		/// already exists. Write problems set code 105 or 106 and move on to the next row; an
		/// exception stops the loop with code 107, and only then does the method return false.
		/// </summary>
		private bool SetDataTableToMySQL(DataTable dataTable)
		{
			bool result = false;
			try
			{
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					// Skipping rows without Corepack also guarantees at least one non-null column,
					// so the trailing separators cut off below always exist.
					if (dataTable.Rows[i]["Corepack"] == DBNull.Value || dataTable.Rows[i]["Corepack"].ToString().Trim() == "")
					{
						continue;
					}
					string columnList = "(";
					string valueList = "(";
					string whereClause = "";
					List<MySQLParameter> parameters = new List<MySQLParameter>();
					for (int j = 0; j < dataTable.Columns.Count; j++)
					{
						if (dataTable.Rows[i][dataTable.Columns[j].ColumnName] != DBNull.Value)
						{
							// A non-empty ProduceDate has "// " removed, is parsed, and is
							// rewritten as "yyyy-MM-dd HH:mm:ss". Text that does not parse becomes
							// DateTime.MinValue in that format rather than an error.
							if (dataTable.Columns[j].ColumnName.Trim() == "ProduceDate" && dataTable.Rows[i][dataTable.Columns[j].ColumnName].ToString().Trim() != "")
							{
								string produceDate = "";
								try
								{
									string dateText = dataTable.Rows[i][dataTable.Columns[j].ColumnName].ToString().Replace("// ", "");
									DateTime parsedDate = default(DateTime);
									DateTime.TryParse(dateText, out parsedDate);
									produceDate = parsedDate.ToString("yyyy-MM-dd HH:mm:ss");
								}
								catch (Exception ex)
								{
									pri_omni_Model_Result.pub_bool_Result_Fail = true;
									pri_omni_Model_Result.pub_string_Result_Fail_Message = "Probleme beim konvertieren des Datums!\r\nFehler: " + ex.Message + "\r\nDas Datum, welches gewandelt werden soll, lautet: " + dataTable.Rows[i][dataTable.Columns[j].ColumnName].ToString();
									pri_omni_Model_Result.pub_int_Result_Fail_Code = 104;
								}
								dataTable.Rows[i][dataTable.Columns[j].ColumnName] = produceDate;
							}
							parameters.Add(new MySQLParameter
							{
								ParameterName = "@" + dataTable.Columns[j].ColumnName,
								ParameterValue = dataTable.Rows[i][dataTable.Columns[j].ColumnName]
							});
							columnList = columnList + "`" + dataTable.Columns[j].ColumnName + "`,";
							valueList = valueList + "@" + dataTable.Columns[j].ColumnName + ",";
							// Columns with values go into both the insert and the match, while
							// null columns are left out of the insert and must be NULL in the
							// match. With A set and B null, the columns are "(`A`)", the values
							// "(@A)", and the match "(`A` = @A) AND (`B` IS NULL)".
							whereClause = whereClause + "(`" + dataTable.Columns[j].ColumnName + "` = @" + dataTable.Columns[j].ColumnName + ") AND ";
						}
						else
						{
							whereClause = whereClause + "(`" + dataTable.Columns[j].ColumnName + "` IS NULL) AND ";
						}
					}
					columnList = columnList.Substring(0, columnList.Length - 1);
					valueList = valueList.Substring(0, valueList.Length - 1);
					columnList += ")";
					valueList += ")";
					// Removes the final " AND ", which is exactly five characters.
					whereClause = whereClause.Substring(0, whereClause.Length - 5);
					int count = 0;
					object countResult = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", parameters, "SELECT Count(ID) FROM `o_production_item_batch_serial_line_66` WHERE " + whereClause);
					if (countResult != null)
					{
						int.TryParse(countResult.ToString(), out count);
					}
					// A matching stored row means the record was copied before, so it is not
					// inserted again and raises no error.
					if (count != 0)
					{
						continue;
					}
					// Zero affected rows gives code 105 and more than one gives code 106; a later
					// failing row replaces these with its own message and code.
					int rowsWritten = new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", parameters, "INSERT INTO `o_production_item_batch_serial_line_66` " + columnList + " VALUES " + valueList);
					if (rowsWritten == 0)
					{
						pri_omni_Model_Result.pub_bool_Result_Fail = true;
						pri_omni_Model_Result.pub_string_Result_Fail_Message = "Datensatz konnte nicht abgespeichert werden!\r\nBitte informieren Sie den Produktionsleiter!";
						pri_omni_Model_Result.pub_int_Result_Fail_Code = 105;
					}
					if (rowsWritten > 1)
					{
						pri_omni_Model_Result.pub_bool_Result_Fail = true;
						pri_omni_Model_Result.pub_string_Result_Fail_Message = "Es gibt doppelte Datensätze!\r\nBitte informieren Sie den Produktionsleiter!";
						pri_omni_Model_Result.pub_int_Result_Fail_Code = 106;
					}
				}
				result = true;
			}
			catch (Exception ex)
			{
				pri_omni_Model_Result.pub_bool_Result_Fail = true;
				pri_omni_Model_Result.pub_string_Result_Fail_Message = "Fehler: " + ex.Message;
				pri_omni_Model_Result.pub_int_Result_Fail_Code = 107;
			}
			return result;
		}
	}
}
