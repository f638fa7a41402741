/*
 * Stores and restores a DevExpress grid's layout per user and layout choice, as text in one table
 * row. SetGridControlLayout serializes the grid and inserts or updates the row for that key.
 * GetGridControlLayout reads the text back and feeds it to the grid, and leaves the grid as is
 * when no text is stored.
 */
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
		public void SetGridControlLayout(int UserID, string LayoutChoice, GridControl LayoutGridControl)
		{
			MemoryStream memoryStream = new MemoryStream();
			LayoutGridControl.SaveLayoutToStream(memoryStream);
			// The save leaves the position at the end; without this rewind the reader would return
			// an empty string and nothing would be stored.
			memoryStream.Position = 0L;
			string layoutContent = "";
			using (StreamReader streamReader = new StreamReader(memoryStream, Encoding.UTF8))
			{
				layoutContent = streamReader.ReadToEnd();
			}
			// An empty layout text writes nothing, so any stored row for the key stays as it was.
			if (layoutContent == "")
			{
				return;
			}
			List<MySQLParameter> paras = new List<MySQLParameter>();
			paras.Add(new MySQLParameter
			{
				ParameterName = "@UserID",
				ParameterValue = UserID
			});
			paras.Add(new MySQLParameter
			{
				ParameterName = "@LayoutChoice",
				ParameterValue = LayoutChoice
			});
			paras.Add(new MySQLParameter
			{
				ParameterName = "@LayoutContent",
				ParameterValue = layoutContent
			});
			// A count of zero inserts a row for the key, and any other count updates every row
			// with that key. The same parameter list serves all three statements, even though the
			// count query does not use @LayoutContent.
			if (Convert.ToInt32(new Omni_Class_MySQL().ExecuteScalar("dorlefen", paras, "Select count(ID) from `o_user_layout` where (`UserID` = @UserID) and (`LayoutChoice` = @LayoutChoice)").ToString()) == 0)
			{
				new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", paras, "Insert into `o_user_layout` (`LayoutContent`, `UserID`, `LayoutChoice`) VALUES (@LayoutContent, @UserID, @LayoutChoice)");
			}
			else
			{
				new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", paras, "Update `o_user_layout` SET `LayoutContent` = @LayoutContent where (`UserID` = @UserID) and (`LayoutChoice` = @LayoutChoice)");
			}
		}

		public void GetGridControlLayout(int UserID, string LayoutChoice, GridControl LayoutGridControl)
		{
			string layoutContent = "";
			List<MySQLParameter> paras = new List<MySQLParameter>();
			paras.Add(new MySQLParameter
			{
				ParameterName = "@UserID",
				ParameterValue = UserID
			});
			paras.Add(new MySQLParameter
			{
				ParameterName = "@LayoutChoice",
				ParameterValue = LayoutChoice
			});
			layoutContent = new Omni_Class_MySQL().ExecuteReader("dorlefen", paras, "Select `LayoutContent` from `o_user_layout` where (`UserID` = @UserID) and (`LayoutChoice` = @LayoutChoice)");
			if (layoutContent != null && !(layoutContent == ""))
			{
				using (MemoryStream stream = new MemoryStream())
				{
					using (StreamWriter streamWriter = new StreamWriter(stream))
					{
						streamWriter.Write(layoutContent);
						// Flush pushes the written text into the stream and the rewind lets the
						// grid read it from the start; both must happen before the restore, or the
						// grid would read nothing.
						streamWriter.Flush();
						stream.Position = 0L;
						LayoutGridControl.RestoreLayoutFromStream(stream);
					}
				}
			}
		}
	}
}
