using DevExpress.Xpf.Grid;
using BrineTro.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BrineTro.Public_Classes
{
	public class Omni_Class_Layout
	{
		/// <summary>
		/// Saves the grid's layout for this user and layout choice, with one row per pair: the row
		/// is inserted if missing and overwritten if present. An empty layout is not saved.
		/// </summary>
		public void SetGridControlLayout(int UserID, string LayoutChoice, GridControl LayoutGridControl)
		{
			MemoryStream memoryStream = new MemoryStream();
			LayoutGridControl.SaveLayoutToStream(memoryStream);
			memoryStream.Position = 0L;
			string text = "";
			using (StreamReader streamReader = new StreamReader(memoryStream, Encoding.UTF8))
			{
				text = streamReader.ReadToEnd();
			}
			if (!(text != ""))
			{
				return;
			}
			List<MySQLParameter> list = new List<MySQLParameter>();
			list.Add(new MySQLParameter
			{
				ParameterName = "@UserID",
				ParameterValue = UserID
			});
			list.Add(new MySQLParameter
			{
				ParameterName = "@LayoutChoice",
				ParameterValue = LayoutChoice
			});
			list.Add(new MySQLParameter
			{
				ParameterName = "@LayoutContent",
				ParameterValue = text
			});
			// The count check and the insert that follows are separate statements, so two saves at
			// the same moment can both insert a row.
			if (Convert.ToInt32(new Omni_Class_MySQL().ExecuteScalar("dorlefen", list, "Select count(ID) from `o_user_layout` where (`UserID` = @UserID) and (`LayoutChoice` = @LayoutChoice)").ToString()) == 0)
			{
				new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", list, "Insert into `o_user_layout` (`LayoutContent`, `UserID`, `LayoutChoice`) VALUES (@LayoutContent, @UserID, @LayoutChoice)");
			}
			else
			{
				new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", list, "Update `o_user_layout` SET `LayoutContent` = @LayoutContent where (`UserID` = @UserID) and (`LayoutChoice` = @LayoutChoice)");
			}
		}

		public void GetGridControlLayout(int UserID, string LayoutChoice, GridControl LayoutGridControl)
		{
			string text = "";
			List<MySQLParameter> list = new List<MySQLParameter>();
			list.Add(new MySQLParameter
			{
				ParameterName = "@UserID",
				ParameterValue = UserID
			});
			list.Add(new MySQLParameter
			{
				ParameterName = "@LayoutChoice",
				ParameterValue = LayoutChoice
			});
			// If more than one row exists, which row is read depends on ExecuteReader.
			text = new Omni_Class_MySQL().ExecuteReader("dorlefen", list, "Select `LayoutContent` from `o_user_layout` where (`UserID` = @UserID) and (`LayoutChoice` = @LayoutChoice)");
			if (text != null && !(text == ""))
			{
				using (MemoryStream stream = new MemoryStream())
				{
					// Disposing the writer also closes the stream, so the layout must be restored
					// inside this block.
					using (StreamWriter streamWriter = new StreamWriter(stream))
					{
						streamWriter.Write(text);
						streamWriter.Flush();
						stream.Position = 0L;
						LayoutGridControl.RestoreLayoutFromStream(stream);
					}
				}
			}
		}
	}
}
