/*
 * Serves row requests from a DevExpress virtual grid source over an in-memory list of end-test
 * rows. FetchRowsAsync turns the grid's single sort column into an IssueSortOrder value and builds
 * an IssueFilter from static filter fields that callers set beforehand. It then hands the list to
 * the static Omni_Class_Endtest_Data_GridService and asks for one page plus the whole filtered
 * set. The filtered total and a "new count" flag are left in static fields for other code to read.
 * All of this state is static and shared by every caller of the class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using static BrineTro.Models.Omni_Class_Endtest_Data_Grid;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_DataGrid_Paging
    {
        /// <summary>
        /// Returns the rows from e.Skip onward, at most take of them, and marks more rows as
        /// available when the page is full. Example: take 50 with 50 rows returned reports more
        /// rows, so the grid fetches again; 37 rows returned ends the fetching.
        /// </summary>
        public static async Task<DevExpress.Xpf.Data.FetchRowsResult> FetchRowsAsync(DevExpress.Xpf.Data.FetchRowsAsyncEventArgs e, List<BrineTro.Models.Omni_Class_Endtest_Data_Grid> Endtest_Data_Grids, int RowsCount)
        {
            IssueSortOrder sortOrder = IssueSortOrder.Default;
            // With no sort column the order stays IssueSortOrder.Default.
            if (e.SortOrder.Length != 0)
            {
                // Single() expects exactly one sort column and throws when the grid sends two or
                // more. Each if below is independent, and since the names differ at most one
                // matches.
                var sort = e.SortOrder.Single();
                // Property names are matched exactly. A column that is not listed keeps the Default
                // order.
                if (sort.PropertyName == "pub_int_PackID")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.PackIDAscending : IssueSortOrder.PackIDDescending;
                if (sort.PropertyName == "pub_long_Batch_Serial_Number_Outgoing")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.SerialLongAscending : IssueSortOrder.SerialLongDescending;
                if (sort.PropertyName == "pub_int_OrderItemID")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.OrderItemIDAscending : IssueSortOrder.OrderItemIDDescending;
                if (sort.PropertyName == "pub_int_ItemID")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.ItemIDAscending : IssueSortOrder.ItemIDDescending;
                if (sort.PropertyName == "pub_str_CustomerNumber")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.CustomerNumberAscending : IssueSortOrder.CustomerNumberDescending;
                if (sort.PropertyName == "pub_str_CustomerName")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.CustomerNameAscending : IssueSortOrder.CustomerNameDescending;
                if (sort.PropertyName == "pub_str_ProjectNumber")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.ProjectNumberAscending : IssueSortOrder.ProjectNumberDescending;
                if (sort.PropertyName == "pub_str_OrderNumber")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.OrderNumberAscending : IssueSortOrder.OrderNumberDescending;
                if (sort.PropertyName == "pub_str_ItemNumber")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.ItemNumberAscending : IssueSortOrder.ItemNumberDescending;
                if (sort.PropertyName == "pub_str_ItemDescription")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.ItemDescriptionAscending : IssueSortOrder.ItemDescriptionDescending;
                // The string form of the outgoing serial maps to its own order, separate from the
                // long form pub_long_Batch_Serial_Number_Outgoing above.
                if (sort.PropertyName == "pub_str_Batch_Serial_Number_Outgoing_String")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.SerialOutStringAscending : IssueSortOrder.SerialOutStringDescending;
                if (sort.PropertyName == "pub_str_Batch_Serial_Number_Incoming")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.SerialInStringAscending : IssueSortOrder.SerialInStringDescending;
                if (sort.PropertyName == "pub_str_Machine")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.MachineAscending : IssueSortOrder.MachineDescending;
                if (sort.PropertyName == "pub_str_CreatedUser")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.CreatedUserAscending : IssueSortOrder.CreatedUserDescending;
                // The date column sorts through CreatedDate orders; the remaining checks cover
                // string and integer columns.
                if (sort.PropertyName == "pub_dt_CreatedDateTime")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.CreatedDateAscending : IssueSortOrder.CreatedDateDescending;
                if (sort.PropertyName == "pub_str_SPSN")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.SPSNStringAscending : IssueSortOrder.SPSNStringDescending;
                if (sort.PropertyName == "pub_str_CPSN")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.CPSNStringAscending : IssueSortOrder.CPSNStringDescending;
                if (sort.PropertyName == "pub_str_SUSN")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.SUSNStringAscending : IssueSortOrder.SUSNStringDescending;
                if (sort.PropertyName == "pub_str_CUSN")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.CUSNStringAscending : IssueSortOrder.CUSNStringDescending;
                if (sort.PropertyName == "pub_str_LAN_MAC_ID")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.LANMACIDStringAscending : IssueSortOrder.LANMACIDStringDescending;
                if (sort.PropertyName == "pub_str_WLAN_MAC_ID")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.WLANMACIDStringAscending : IssueSortOrder.WLANMACIDStringDescending;
                if (sort.PropertyName == "pub_str_CANID")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.CANIDStringAscending : IssueSortOrder.CANIDStringDescending;
                if (sort.PropertyName == "pub_str_Batch_Cell")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.BatchCellStringAscending : IssueSortOrder.BatchCellStringDescending;
                if (sort.PropertyName == "pub_str_Batch_Bottom")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.BatchBottomStringAscending : IssueSortOrder.BatchBottomStringDescending;
                if (sort.PropertyName == "pub_str_Batch_Holder")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.BatchHolderStringAscending : IssueSortOrder.BatchHolderStringDescending;
                if (sort.PropertyName == "pub_str_Batch_Cover")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.BatchCoverStringAscending : IssueSortOrder.BatchCoverStringDescending;
                if (sort.PropertyName == "pub_str_Station")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.StationStringAscending : IssueSortOrder.StationStringDescending;
                // Integer-valued result columns sort through their own Int orders.
                if (sort.PropertyName == "pub_int_Result_Server")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.ResultServerIntAscending : IssueSortOrder.ResultServerIntDescending;
                if (sort.PropertyName == "pub_int_Result_ID")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.ResultIDIntAscending : IssueSortOrder.ResultIDIntDescending;
                if (sort.PropertyName == "pub_str_CupID")
                    sortOrder = sort.Direction == ListSortDirection.Ascending ? IssueSortOrder.CupIDStringAscending : IssueSortOrder.CupIDStringDescending;
            }
            // The filter values come from the static pub_stat_* fields, so they must be set before
            // the grid fetches rows.
            var filter = MakeIssueFilter(e.Filter);
            // When the grid gives no Take, RowsCount sets the page size, and the same number
            // decides HasMoreRows below.
            var take = e.Take ?? RowsCount;


            // The list is handed to the service first, then Clear() is called, and only then are
            // the queries run. Because these are static members, each call replaces the data seen
            // by every other caller.
            BrineTro.Public_Classes.Omni_Class_Endtest_Data_GridService.pub_static_list_Endtest_Data_Grids = Endtest_Data_Grids;
            BrineTro.Public_Classes.Omni_Class_Endtest_Data_GridService.Clear();

            // Gets the page for this request: skip e.Skip rows, take at most take rows, ordered
            // and filtered as built above.
            var list = await BrineTro.Public_Classes.Omni_Class_Endtest_Data_GridService.GetIssuesAsync(e.Skip, take, sortOrder, filter);


            // Count is the size of the whole filtered set, not of the page, so the filter runs a
            // second time without paging.
            Count = (await BrineTro.Public_Classes.Omni_Class_Endtest_Data_GridService.GetFilterIssuesAsync(filter)).Length;


            // Set after Count is written, so a reader that sees the flag also sees the new total;
            // nothing here resets it.
            pub_bool_New_Count = true;

            // The page array is returned with HasMoreRows true only when it was full, and null as
            // the third argument.
            return new DevExpress.Xpf.Data.FetchRowsResult(list, list.Length == take, null);
        }
        /// <summary>
        /// Packs 24 static values into IssueFilter by position. The argument order has to match the
        /// IssueFilter constructor, because most of the values are strings and swapping two still
        /// compiles.
        /// </summary>
        static IssueFilter MakeIssueFilter(DevExpress.Data.Filtering.CriteriaOperator filter)
        {
            return new IssueFilter(pub_stat_str_SNPack, pub_stat_str_SNController, pub_stat_str_CustomerNumber, pub_stat_str_CustomerName, pub_stat_str_ProjectNumber, pub_stat_str_OrderNumber, pub_stat_str_ItemNumber, pub_stat_str_ItemDescription, pub_stat_str_Machine, pub_stat_str_CreatedUser, pub_stat_dt_CreatedDateTime, pub_stat_str_SPSN, pub_stat_str_CPSN, pub_stat_str_SUSN, pub_stat_str_CUSN, pub_stat_str_LANMACID, pub_stat_str_WLANMACID, pub_stat_str_CANID, pub_stat_str_BatchCell, pub_stat_str_BatchBottom, pub_stat_str_BatchHolder, pub_stat_str_BatchCover, pub_stat_str_Station, pub_stat_str_CupID);

        }

        /// <summary>
        /// Filter inputs read by MakeIssueFilter on every fetch. They start as "" and keep their
        /// last value between fetches until changed.
        /// </summary>
        public static string pub_stat_str_SNPack = "";
        public static string pub_stat_str_SNController = "";
        public static string pub_stat_str_CustomerNumber = "";
        public static string pub_stat_str_CustomerName = "";
        public static string pub_stat_str_ProjectNumber = "";
        public static string pub_stat_str_OrderNumber = "";
        public static string pub_stat_str_ItemNumber = "";
        public static string pub_stat_str_ItemDescription = "";
        public static string pub_stat_str_Machine = "";
        public static string pub_stat_str_CreatedUser = "";
        /// <summary>
        /// Starts at default(DateTime), i.e. DateTime.MinValue, until assigned.
        /// </summary>
        public static DateTime pub_stat_dt_CreatedDateTime;



        /// <summary>
        /// Filtered row total written by each FetchRowsAsync call.
        /// </summary>
        public static int Count = 0;

        /// <summary>
        /// Raised to true by each fetch to signal that Count was refreshed.
        /// </summary>
        public static bool pub_bool_New_Count = false;



        /// <summary>
        /// More filter inputs, passed to IssueFilter in the order they appear in MakeIssueFilter.
        /// </summary>
        public static string pub_stat_str_SPSN = "";
        public static string pub_stat_str_CPSN = "";
        public static string pub_stat_str_SUSN = "";
        public static string pub_stat_str_CUSN = "";

        public static string pub_stat_str_LANMACID = "";
        public static string pub_stat_str_WLANMACID = "";

        public static string pub_stat_str_CANID = "";
        public static string pub_stat_str_BatchCell = "";
        public static string pub_stat_str_BatchBottom = "";
        public static string pub_stat_str_BatchHolder = "";
        public static string pub_stat_str_BatchCover = "";
        public static string pub_stat_str_Station = "";
        public static int pub_stat_int_Result_Server = 0;
        public static int pub_stat_int_Result_ID = 0;
        public static int pub_stat_int_CupID = 0;
        public static string pub_stat_str_CupID = "";


    }
}
