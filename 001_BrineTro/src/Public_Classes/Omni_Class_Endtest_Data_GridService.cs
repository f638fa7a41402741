/*
 * Holds a static list of end-test grid rows and answers paged, sorted and filtered queries over a
 * cached snapshot of it. On first use the snapshot is built lazily by creating a new row object
 * for each list entry, passing its list position as the first constructor argument. Changes to the
 * list after that are not seen until Clear() swaps in a fresh lazy builder. GetIssuesAsync sorts,
 * optionally filters, then pages. GetFilterIssuesAsync only filters, keeping snapshot order. Both
 * pass every returned item through Clone().
 */
using BrineTro.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrineTro.Public_Classes {
	/// <summary>
	/// All state is static and shared by every caller in the process, so one caller's Clear() or
	/// list replacement changes what every later query sees.
	/// </summary>
	public static class Omni_Class_Endtest_Data_GridService {

        /// <summary>
        /// Source rows that the snapshot is built from. It starts as an empty list, so queries made
        /// before anything is assigned or added return empty arrays.
        /// </summary>
        private static List<Omni_Class_Endtest_Data_Grid> pri_static_list_Endtest_Data_Grids = new List<Omni_Class_Endtest_Data_Grid>();
        /// <summary>
        /// The setter only swaps the list reference. The lazy snapshot reads this field when it is
        /// first evaluated, so a list assigned before the first query is picked up automatically. A
        /// list assigned after the first query is ignored until Clear() is called.
        /// </summary>
        public static List<Omni_Class_Endtest_Data_Grid> pub_static_list_Endtest_Data_Grids {
            get { return pri_static_list_Endtest_Data_Grids; }
            set { pri_static_list_Endtest_Data_Grids = value; }
        }

        /// <summary>
        /// Cached array of rows built once from the source list when .Value is first read.
        /// Enumerable.Range(0, Count) gives positions 0..Count-1, and each position is passed as
        /// the first constructor argument together with that entry's fields, in the constructor's
        /// parameter order. With three list entries, the array holds three new rows built with 0, 1
        /// and 2 in that order. Lazy&lt;T&gt; in its default mode runs the factory only once, even
        /// when callers race. Adding, removing or replacing entries afterwards has no effect on the
        /// cached array.
        /// </summary>
        static Lazy<Omni_Class_Endtest_Data_Grid[]> AllIssues = new Lazy<Omni_Class_Endtest_Data_Grid[]>(() =>
								Enumerable.Range(0, pri_static_list_Endtest_Data_Grids.Count)
                                    .Select(i => new Omni_Class_Endtest_Data_Grid(i, pri_static_list_Endtest_Data_Grids[i].pub_int_PackID
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_long_Batch_Serial_Number_Outgoing
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_int_Batch_Serial_Number_ID
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_CreatedUser
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_dt_CreatedDateTime
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Serial_Number_Outgoing_String
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Serial_Number_Incoming
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_Machine
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_CustomerNumber
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_CustomerName
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_ProjectNumber
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_OrderNumber
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_ItemNumber
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_ItemDescription
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_int_OrderItemID
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_int_ItemID
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_SPSN
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_CPSN
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_SUSN
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_CUSN
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_LAN_MAC_ID
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_WLAN_MAC_ID
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_CANID
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Cell
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Bottom
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Holder
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Cover
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_Station
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_int_Result_Server
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_int_Result_ID
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_bool_BCU_Test_Passed
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_int_CupID
                                                                                    ,pri_static_list_Endtest_Data_Grids[i].pub_str_CupID)).ToArray());
        /// <summary>
        /// This does not empty the source list. It replaces the cached snapshot with a new, not yet
        /// evaluated Lazy built from the same factory. The next query then rebuilds the array from
        /// whatever the list holds at that moment. If the factory above is changed, this copy must
        /// be changed the same way, or results will differ before and after the first Clear().
        /// </summary>
        public static void Clear() {
            AllIssues = new Lazy<Omni_Class_Endtest_Data_Grid[]>(() =>
								Enumerable.Range(0, pri_static_list_Endtest_Data_Grids.Count)
                                    .Select(i => new Omni_Class_Endtest_Data_Grid(i, pri_static_list_Endtest_Data_Grids[i].pub_int_PackID
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_long_Batch_Serial_Number_Outgoing
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_int_Batch_Serial_Number_ID
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_CreatedUser
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_dt_CreatedDateTime
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Serial_Number_Outgoing_String
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Serial_Number_Incoming
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_Machine
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_CustomerNumber
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_CustomerName
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_ProjectNumber
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_OrderNumber
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_ItemNumber
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_ItemDescription
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_int_OrderItemID
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_int_ItemID
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_SPSN
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_CPSN
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_SUSN
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_CUSN
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_LAN_MAC_ID
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_WLAN_MAC_ID
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_CANID
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Cell
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Bottom
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Holder
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_Batch_Cover
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_Station
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_int_Result_Server
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_int_Result_ID
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_bool_BCU_Test_Passed
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_int_CupID
                                                                                    , pri_static_list_Endtest_Data_Grids[i].pub_str_CupID)).ToArray());
        }
		/// <summary>
		/// Returns one page of the snapshot. The sort is chosen by sortOrder, rows are optionally
		/// narrowed by filter, and the page is cut by skip and take. The result is materialised
		/// into a new array, so the deferred LINQ chain runs entirely inside this call.
		/// </summary>
		public static async Task<Omni_Class_Endtest_Data_Grid[]> GetIssuesAsync(
			int skip,
			int take,
			IssueSortOrder sortOrder,
			IssueFilter filter
		) {
			
			// Every call waits a fixed 300 ms before doing any work. ConfigureAwait(false) lets
			// the rest of the method continue without returning to the caller's synchronization
			// context.
			await Task.Delay(300).ConfigureAwait(false);
			// SortIssues is not an iterator, so an unknown sortOrder throws here before any
			// filtering. Sorting before filtering gives the same order as filtering first, because
			// Where keeps the order of its input.
			var issues = SortIssues(sortOrder, AllIssues.Value);
			// A null filter means no filtering. This check exists only on this path;
			// GetFilterIssuesAsync has none.
			if(filter != null)
				issues = FilterIssues(filter, issues);
			// Paging is applied after sort and filter, so skip and take count filtered rows. With
			// skip 20 and take 10, rows at positions 20 to 29 of the filtered, sorted sequence
			// come back. A skip past the end yields an empty array, and LINQ treats a negative
			// skip as 0. Clone runs only on the rows that survive paging.
			return issues
				.Skip(skip)
				.Take(take)
				.Select(x => x.Clone())
				.ToArray();
		}

		/// <summary>
		/// Returns every row that matches filter, in the snapshot's build order (list order),
		/// without sorting or paging. filter must not be null, because FilterIssues reads its
		/// properties directly.
		/// </summary>
		public static async Task<Omni_Class_Endtest_Data_Grid[]> GetFilterIssuesAsync(IssueFilter filter) {
			await Task.Delay(300).ConfigureAwait(false);
			return FilterIssues(filter, AllIssues.Value)
				.Select(x => x.Clone())
				.ToArray();
		}

		/// <summary>
		/// Builds a deferred query by chaining one Where per active criterion, so a row must match
		/// every active criterion (logical AND). String criteria keep a row when the row's field,
		/// lowercased, contains the lowercased criterion as a substring. Lowercasing uses the
		/// current culture. The row fields being tested are expected to be non-null, since ToLower
		/// is called on each.
		/// </summary>
		static IEnumerable<Omni_Class_Endtest_Data_Grid> FilterIssues(IssueFilter filter, IEnumerable<Omni_Class_Endtest_Data_Grid> issues) {
			// A criterion is skipped only when it equals the empty string. A null criterion counts
			// as active, and its ToLower call would throw once the query is enumerated. The same
			// rule holds for every string criterion below.
			if(filter.SNPack != "")
				issues = issues.Where(x => x.pub_str_Batch_Serial_Number_Outgoing_String.ToLower().Contains(filter.SNPack.ToLower()));
			if(filter.SNController != "")
				issues = issues.Where(x => x.pub_str_Batch_Serial_Number_Incoming.ToLower().Contains(filter.SNController.ToLower()));
			if(filter.CustomerNumber != "")
				issues = issues.Where(x => x.pub_str_CustomerNumber.ToLower().Contains(filter.CustomerNumber.ToLower()));
			if(filter.CustomerName != "")
				issues = issues.Where(x => x.pub_str_CustomerName.ToLower().Contains(filter.CustomerName.ToLower()));

			if(filter.ProjectNumber != "")
				issues = issues.Where(x => x.pub_str_ProjectNumber.ToLower().Contains(filter.ProjectNumber.ToLower()));
			if(filter.OrderNumber != "")
				issues = issues.Where(x => x.pub_str_OrderNumber.ToLower().Contains(filter.OrderNumber.ToLower()));

			if(filter.ItemNumber != "")
				issues = issues.Where(x => x.pub_str_ItemNumber.ToLower().Contains(filter.ItemNumber.ToLower()));

			if(filter.ItemDescription != "")
				issues = issues.Where(x => x.pub_str_ItemDescription.ToLower().Contains(filter.ItemDescription.ToLower()));

			if(filter.Machine != "")
				issues = issues.Where(x => x.pub_str_Machine.ToLower().Contains(filter.Machine.ToLower()));
			if(filter.CreatedUser != "")
				issues = issues.Where(x => x.pub_str_CreatedUser.ToLower().Contains(filter.CreatedUser.ToLower()));

			// DateTime.MinValue turns the date criterion off. Otherwise only the calendar day of
			// the filter value is used, and the window is from midnight of that day (inclusive) to
			// midnight of the next day (exclusive). A filter value of 14:30 on some day therefore
			// keeps rows from 00:00:00 of that day up to, but not including, 00:00:00 of the
			// following day, whatever their time.
			if (filter.CreatedDateTime != DateTime.MinValue)
				issues = issues.Where(x => x.pub_dt_CreatedDateTime >= new DateTime(filter.CreatedDateTime.Year, filter.CreatedDateTime.Month, filter.CreatedDateTime.Day, 00, 00, 00) && x.pub_dt_CreatedDateTime < new DateTime(filter.CreatedDateTime.Year, filter.CreatedDateTime.Month, filter.CreatedDateTime.Day,
					00, 00, 00).AddDays(1));

			if(filter.SPSN != "")
				issues = issues.Where(x => x.pub_str_SPSN.ToLower().Contains(filter.SPSN.ToLower()));
			if(filter.CPSN != "")
				issues = issues.Where(x => x.pub_str_CPSN.ToLower().Contains(filter.CPSN.ToLower()));
			if(filter.SUSN != "")
				issues = issues.Where(x => x.pub_str_SUSN.ToLower().Contains(filter.SUSN.ToLower()));
			if(filter.CUSN != "")
				issues = issues.Where(x => x.pub_str_CUSN.ToLower().Contains(filter.CUSN.ToLower()));
			if(filter.LANMACID != "")
				issues = issues.Where(x => x.pub_str_LAN_MAC_ID.ToLower().Contains(filter.LANMACID.ToLower()));
			if(filter.WLANMACID != "")
				issues = issues.Where(x => x.pub_str_WLAN_MAC_ID.ToLower().Contains(filter.WLANMACID.ToLower()));
			if(filter.CANID != "")
				issues = issues.Where(x => x.pub_str_CANID.ToLower().Contains(filter.CANID.ToLower()));
			if(filter.BatchCell != "")
				issues = issues.Where(x => x.pub_str_Batch_Cell.ToLower().Contains(filter.BatchCell.ToLower()));
			if(filter.BatchBottom != "")
				issues = issues.Where(x => x.pub_str_Batch_Bottom.ToLower().Contains(filter.BatchBottom.ToLower()));
			if(filter.BatchHolder != "")
				issues = issues.Where(x => x.pub_str_Batch_Holder.ToLower().Contains(filter.BatchHolder.ToLower()));
			if(filter.BatchCover != "")
				issues = issues.Where(x => x.pub_str_Batch_Cover.ToLower().Contains(filter.BatchCover.ToLower()));
			if(filter.Station != "")
				issues = issues.Where(x => x.pub_str_Station.ToLower().Contains(filter.Station.ToLower()));
			if(filter.CupID != "")
				issues = issues.Where(x => x.pub_str_CupID.ToLower().Contains(filter.CupID.ToLower()));

			return issues;
		}

		/// <summary>
		/// Maps each IssueSortOrder value to a deferred OrderBy or OrderByDescending on one field,
		/// returned unevaluated. LINQ ordering is stable, so rows with equal keys keep their
		/// snapshot (list) order. String keys use the default string comparer, which is
		/// culture-sensitive, rather than ordinal order.
		/// </summary>
		static IEnumerable<Omni_Class_Endtest_Data_Grid> SortIssues(IssueSortOrder sortOrder, IEnumerable<Omni_Class_Endtest_Data_Grid> Omni_Class_Endtest_Data_Grids) {
			switch(sortOrder) {
				case IssueSortOrder.Default:
					// DefaultSortComparer compares by calendar day, then by the outgoing serial
					// number. With OrderByDescending, newer days come first, and within a day
					// higher serials come first. ThenByDescending on the full timestamp only
					// breaks ties where both day and serial are equal. For example, rows (day D,
					// serial 5), (day D, serial 9) and (day D-1, serial 100) come out as serial 9,
					// serial 5, serial 100.
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x, new DefaultSortComparer()).ThenByDescending(x => x.pub_dt_CreatedDateTime);

				case IssueSortOrder.CreatedDateAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_dt_CreatedDateTime);
				case IssueSortOrder.CreatedDateDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_dt_CreatedDateTime);
				case IssueSortOrder.PackIDAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_int_PackID);
				case IssueSortOrder.PackIDDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_int_PackID);
				case IssueSortOrder.SerialLongAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_long_Batch_Serial_Number_Outgoing);
				case IssueSortOrder.SerialLongDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_long_Batch_Serial_Number_Outgoing);
				case IssueSortOrder.OrderItemIDAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_int_OrderItemID);
				case IssueSortOrder.OrderItemIDDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_int_OrderItemID);
				case IssueSortOrder.ItemIDAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_int_ItemID);
				case IssueSortOrder.ItemIDDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_int_ItemID);
				case IssueSortOrder.CustomerNumberAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_CustomerNumber);
				case IssueSortOrder.CustomerNumberDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_CustomerNumber);
				case IssueSortOrder.CustomerNameAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_CustomerName);
				case IssueSortOrder.CustomerNameDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_CustomerName);
				case IssueSortOrder.ProjectNumberAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_ProjectNumber);
				case IssueSortOrder.ProjectNumberDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_ProjectNumber);
				case IssueSortOrder.OrderNumberAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_OrderNumber);
				case IssueSortOrder.OrderNumberDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_OrderNumber);
				case IssueSortOrder.ItemNumberAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_ItemNumber);
				case IssueSortOrder.ItemNumberDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_ItemNumber);
				case IssueSortOrder.ItemDescriptionAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_ItemDescription);
				case IssueSortOrder.ItemDescriptionDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_ItemDescription);
				case IssueSortOrder.SerialOutStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_Batch_Serial_Number_Outgoing_String);
				case IssueSortOrder.SerialOutStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_Batch_Serial_Number_Outgoing_String);
				case IssueSortOrder.SerialInStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_Batch_Serial_Number_Incoming);
				case IssueSortOrder.SerialInStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_Batch_Serial_Number_Incoming);
				case IssueSortOrder.MachineAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_Machine);
				case IssueSortOrder.MachineDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_Machine);
				case IssueSortOrder.CreatedUserAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_CreatedUser);
				case IssueSortOrder.CreatedUserDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_CreatedUser);
				case IssueSortOrder.SPSNStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_SPSN);
				case IssueSortOrder.SPSNStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_SPSN);
				case IssueSortOrder.CPSNStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_CPSN);
				case IssueSortOrder.CPSNStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_CPSN);
				case IssueSortOrder.SUSNStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_SUSN);
				case IssueSortOrder.SUSNStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_SUSN);
				case IssueSortOrder.CUSNStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_CUSN);
				case IssueSortOrder.CUSNStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_CUSN);
				case IssueSortOrder.LANMACIDStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_LAN_MAC_ID);
				case IssueSortOrder.LANMACIDStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_LAN_MAC_ID);
				case IssueSortOrder.WLANMACIDStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_WLAN_MAC_ID);
				case IssueSortOrder.WLANMACIDStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_WLAN_MAC_ID);
				case IssueSortOrder.CANIDStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_CANID);
				case IssueSortOrder.CANIDStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_CANID);
				case IssueSortOrder.BatchCellStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_Batch_Cell);
				case IssueSortOrder.BatchCellStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_Batch_Cell);
				case IssueSortOrder.BatchBottomStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_Batch_Bottom);
				case IssueSortOrder.BatchBottomStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_Batch_Bottom);
				case IssueSortOrder.BatchHolderStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_Batch_Holder);
				case IssueSortOrder.BatchHolderStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_Batch_Holder);
				case IssueSortOrder.BatchCoverStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_Batch_Cover);
				case IssueSortOrder.BatchCoverStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_Batch_Cover);
				case IssueSortOrder.StationStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_Station);
				case IssueSortOrder.StationStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_Station);
				case IssueSortOrder.ResultServerIntAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_int_Result_Server);
				case IssueSortOrder.ResultServerIntDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_int_Result_Server);
				case IssueSortOrder.ResultIDIntAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_int_Result_ID);
				case IssueSortOrder.ResultIDIntDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_int_Result_ID);
				case IssueSortOrder.CupIDStringAscending:
					return Omni_Class_Endtest_Data_Grids.OrderBy(x => x.pub_str_CupID);
				case IssueSortOrder.CupIDStringDescending:
					return Omni_Class_Endtest_Data_Grids.OrderByDescending(x => x.pub_str_CupID);
				default:
					// Reached for any enum value not listed above, such as an integer cast to
					// IssueSortOrder. The exception surfaces from the awaited GetIssuesAsync task.
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Ordering used only by the Default sort. Both arguments are expected to be non-null,
		/// since their properties are read without checks.
		/// </summary>
		class DefaultSortComparer : IComparer<Omni_Class_Endtest_Data_Grid> {
			int IComparer<Omni_Class_Endtest_Data_Grid>.Compare(Omni_Class_Endtest_Data_Grid x, Omni_Class_Endtest_Data_Grid y) {
				// Only the date part is compared first, so two rows from the same day at different
				// times fall through to the serial comparison. Rows from different days are never
				// ordered by serial.
				if(x.pub_dt_CreatedDateTime.Date != y.pub_dt_CreatedDateTime.Date)
					return Comparer<DateTime>.Default.Compare(x.pub_dt_CreatedDateTime.Date, y.pub_dt_CreatedDateTime.Date);
				return Comparer<long>.Default.Compare(x.pub_long_Batch_Serial_Number_Outgoing, y.pub_long_Batch_Serial_Number_Outgoing);
			}
		}
	}
}
