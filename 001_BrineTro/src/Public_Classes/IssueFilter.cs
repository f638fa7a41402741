/*
 * Holds one set of filter values for production records: pack and controller serials, customer,
 * project, order and item data, machine, creating user and time, several component serials,
 * network and CAN identifiers, four batch numbers, station and cup ID. The constructor sets every
 * value once, and the private setters leave outside code no way to change them afterwards.
 */
using System;

namespace BrineTro.Public_Classes
{ 
    public class IssueFilter
    {
        /// <summary>
        /// Takes all 24 values by position, so callers must keep the argument order; swapping two
        /// string arguments still compiles. No value is checked or trimmed, so null or empty
        /// strings are stored exactly as given.
        /// </summary>
        public IssueFilter(string sNPack, string sNController, string customerNumber, string customerName, string projectNumber, string orderNumber, string itemNumber, string itemDescription, string machine, string createdUser, DateTime createdDateTime, string sPSN, string cPSN, string sUSN, string cUSN, string lANMACID, string wLANMACID, string cANID, string batchCell, string batchBottom, string batchHolder, string batchCover, string station, string cupID)
        {
            SNPack = sNPack;
            SNController = sNController;
            CustomerNumber = customerNumber;
            CustomerName = customerName;
            ProjectNumber = projectNumber;
            OrderNumber = orderNumber;
            ItemNumber = itemNumber;
            ItemDescription = itemDescription;
            Machine = machine;
            CreatedUser = createdUser;
            CreatedDateTime = createdDateTime;
            SPSN = sPSN;
            CPSN = cPSN;
            SUSN = sUSN;
            CUSN = cUSN;
            LANMACID = lANMACID;
            WLANMACID = wLANMACID;
            CANID = cANID;

            BatchCell = batchCell;
            BatchBottom = batchBottom;
            BatchHolder = batchHolder;
            BatchCover = batchCover;

            Station = station;

            CupID = cupID;
        }

        /// <summary>
        /// Read-only to outside code; each property returns the value the constructor received.
        /// </summary>
        public string SNPack { get; private set; }
        public string SNController { get; private set; }
        public string CustomerNumber { get; private set; }
        public string CustomerName { get; private set; }
        public string ProjectNumber { get; private set; }
        public string OrderNumber { get; private set; }
        public string ItemNumber { get; private set; }
        public string ItemDescription { get; private set; }
        public string Machine { get; private set; }
        public string CreatedUser { get; private set; }
        public DateTime CreatedDateTime { get; private set; }
        public string SPSN { get; private set; }
        public string CPSN { get; private set; }
        public string SUSN { get; private set; }
        public string CUSN { get; private set; }
        public string LANMACID { get; private set; }
        public string WLANMACID { get; private set; }
        public string CANID { get; private set; }
        /// <summary>
        /// The four batch numbers are kept as strings, without any parsing.
        /// </summary>
        public string BatchCell { get; private set; }
        public string BatchBottom { get; private set; }
        public string BatchHolder { get; private set; }
        public string BatchCover { get; private set; }
        public string Station { get; private set; }
        public string CupID { get; private set; }
    }
}
