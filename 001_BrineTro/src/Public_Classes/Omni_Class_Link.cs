/*
 * Records a relation between two entries as two rows in a link table, one from source to
 * destination and one back. Both rows are stamped with the given user and the current time as
 * creator and changer alike, and the result tells whether both rows were written.
 */
using BrineTro.Models;
using System;
using System.Collections.Generic;

namespace BrineTro.Public_Classes
{
	public class Omni_Class_Link
	{
		/// <summary>
		/// Returns true only when each insert reports exactly one affected row. If the forward
		/// insert reports any other count, the backward one is not tried; if the backward one
		/// fails, this method does not remove the forward row.
		/// </summary>
		public bool SetLink(string Database, int UserID, string Source, int Source_ID, string Destination, int Destination_ID)
		{
			bool result = false;
			List<MySQLParameter> parameterList = new List<MySQLParameter>();
			parameterList.Add(new MySQLParameter
			{
				ParameterName = "@CreatedUserID",
				ParameterValue = UserID
			});
			parameterList.Add(new MySQLParameter
			{
				ParameterName = "@CreatedDateTime",
				ParameterValue = DateTime.Now
			});
			parameterList.Add(new MySQLParameter
			{
				ParameterName = "@Active",
				ParameterValue = 1
			});
			parameterList.Add(new MySQLParameter
			{
				ParameterName = "@Delete",
				ParameterValue = 0
			});
			parameterList.Add(new MySQLParameter
			{
				ParameterName = "@Source",
				ParameterValue = Source
			});
			parameterList.Add(new MySQLParameter
			{
				ParameterName = "@Source_ID",
				ParameterValue = Source_ID
			});
			parameterList.Add(new MySQLParameter
			{
				ParameterName = "@Destination",
				ParameterValue = Destination
			});
			parameterList.Add(new MySQLParameter
			{
				ParameterName = "@Destination_ID",
				ParameterValue = Destination_ID
			});
			string query_Forward = "INSERT INTO `o_link` (`CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Source`, `Source_ID`, `Destination`, `Destination_ID`) VALUES (@CreatedUserID, @CreatedDateTime, @CreatedUserID, @CreatedDateTime, @Active, @Delete, @Source, @Source_ID, @Destination, @Destination_ID)";
			if (new Omni_Class_MySQL().ExecuteNonQuery(Database, parameterList, query_Forward) == 1)
			{
				// Uses the same parameters as the forward row, with source and destination swapped
				// in the values list, so the link can be found starting from either side.
				string query_Backward = "INSERT INTO `o_link` (`CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Source`, `Source_ID`, `Destination`, `Destination_ID`) VALUES (@CreatedUserID, @CreatedDateTime, @CreatedUserID, @CreatedDateTime, @Active, @Delete, @Destination, @Destination_ID, @Source, @Source_ID)";
				if (new Omni_Class_MySQL().ExecuteNonQuery(Database, parameterList, query_Backward) == 1)
				{
					result = true;
				}
			}
			return result;
		}
	}
}
