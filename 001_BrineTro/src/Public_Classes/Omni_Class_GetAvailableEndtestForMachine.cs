/*
 * Builds lists of order items that one end-test machine, or all machines, can work on. It joins
 * machine item data from Omni_Class_MachineData with order item relations from
 * Omni_Class_GetOrderItemRelation. Each method first loads a single relation source, chosen by
 * station flags, a server id or the table suffix. It then pairs every machine item with every
 * relation of the same item id, as long as that id is in list_ItemIDs. Three methods drop ended
 * relations and those with nothing open, and add a started-first rule when OnlyProduceable is set;
 * GetEndtestItem applies no state filter. Each kept pair becomes a new produce entry, with order
 * number, custom order number and item number looked up per entry.
 */
using BrineTro.Models;
using System.Collections.Generic;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_GetAvailableEndtestForMachine
    {
        /// <summary>
        /// Returns one entry per pair of machine item and relation that passes the filters. The
        /// station flags are checked in the order VellaFen_66, TORBENO_671, Corvus, RaldaBex, and
        /// the first true flag alone picks the relation source. Station_ID is used only in the
        /// VellaFen_66 branch, and str_Suffix only when all flags are false.
        /// </summary>
        public List<Omni_Model_Machine_Endtest_Item_Produce> GetAvailableEndtestItemForMachine(List<int> list_ItemIDs, string str_Suffix, bool VellaFen_66, bool TORBENO_671, bool Corvus, bool RaldaBex, int Station_ID, bool OnlyProduceable = true, string MachineName = "")
        {
            // Stays empty when the machine has no items or no relation matches.
            List<Omni_Model_Machine_Endtest_Item_Produce> list_Endtest_Item_Produce = new List<Omni_Model_Machine_Endtest_Item_Produce>();

            // Only an empty string is replaced by the local computer name from
            // Environment.MachineName; a null name is passed on as it is.
            if (MachineName == "")
            {
                MachineName = System.Environment.MachineName;
            }

            // Items configured for this machine drive the outer loop, so an item listed twice here
            // produces its entries twice.
            List<Omni_Model_Machine_Endtest_Item> list_Machine_Endtest_Item = new Public_Classes.Omni_Class_MachineData().GetMachineItemData(MachineName);
            List<Omni_Model_Order_Item_Relation> list_order_item_Relation = new List<Omni_Model_Order_Item_Relation>();

            // Only one relation source is loaded, and the first true flag in this chain wins. For
            // example, VellaFen_66 and Corvus both true load only the station relations.
            if (VellaFen_66)
            {
                // Station_ID chooses which station's relations are loaded in this branch.
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_Ralmelin_66(Station_ID);
            }
            else if (TORBENO_671)
            {
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_TORBENO_671();
            }
            else if (Corvus)
            {
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_Corvus();
            }
            else if (RaldaBex)
            {
                // This branch loads the same source as GetAvailableEndtestItemForMachine_new
                // called with ServerID 9.
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_Endtest(9);
            }
            else
            {
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation(str_Suffix);
            }

            // The relations are scanned twice per machine item. The first pass only decides
            // StartedProduce, and the second selects entries using it, so the first pass must
            // finish before any entry is chosen.
            foreach (Omni_Model_Machine_Endtest_Item item_machine in list_Machine_Endtest_Item)
            {
                bool StartedProduce = false;

                // StartedProduce turns true if any relation of this item can produce, is started,
                // is not ended and still has more than zero open. It is reset for each machine
                // item.
                foreach (Omni_Model_Order_Item_Relation relation in list_order_item_Relation)
                {
                    if (item_machine.pub_int_ItemID == relation.pub_int_ItemID && relation.pub_bool_CanProduce && !relation.pub_bool_EndProduce && relation.pub_bool_StartProduce && relation.pub_int_QuantityOpen > 0)
                    {
                        //es wurde schon begonnen für diesen Artikel zu produzieren
                        StartedProduce = true;
                    }
                }

                foreach (Omni_Model_Order_Item_Relation relation in list_order_item_Relation)
                {
                    // A relation is kept when its item is in list_ItemIDs, it is not ended and it
                    // has more than zero open. With OnlyProduceable true it must also be
                    // producible, and if the item already has a started relation it must be
                    // started itself. Example: item 5 has A (can produce, started, 3 open) and B
                    // (can produce, not started, 10 open). Only A is kept, but with
                    // OnlyProduceable false both are kept.
                    if (item_machine.pub_int_ItemID == relation.pub_int_ItemID && list_ItemIDs.Contains(item_machine.pub_int_ItemID) && !relation.pub_bool_EndProduce && relation.pub_int_QuantityOpen > 0 && ((!OnlyProduceable || (OnlyProduceable && (!StartedProduce || (StartedProduce && relation.pub_bool_StartProduce))))) && (!OnlyProduceable || (OnlyProduceable && relation.pub_bool_CanProduce)))
                    {
                        //die Bedingungen sind eingehalten.
                        //weiter
                        Omni_Model_Machine_Endtest_Item_Produce machine_Endtest_Item_Produce = new Omni_Model_Machine_Endtest_Item_Produce();

                        machine_Endtest_Item_Produce.pub_int_ItemID = item_machine.pub_int_ItemID;
                        machine_Endtest_Item_Produce.pub_int_OrderID = relation.pub_int_OrderID;
                        machine_Endtest_Item_Produce.pub_int_OrderItemID = relation.pub_int_OrderItemID;
                        // These lookups run once per kept entry, so their number grows with the
                        // size of the result.
                        machine_Endtest_Item_Produce.pub_str_Order_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderNumber(relation.pub_int_OrderID);
                        machine_Endtest_Item_Produce.pub_str_Custom_Order_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetCustomOrderNumber(relation.pub_int_OrderID);
                        machine_Endtest_Item_Produce.pub_str_Item_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetItemNumber(item_machine.pub_int_ItemID);
                        // The remaining fields are copied unchanged, so the entry shows the
                        // relation's own state and counts.
                        machine_Endtest_Item_Produce.pub_long_SerialStart = relation.pub_long_SerialStart;
                        machine_Endtest_Item_Produce.pub_long_SerialStop = relation.pub_long_SerialStop;
                        machine_Endtest_Item_Produce.pub_bool_CanProduce = relation.pub_bool_CanProduce;
                        machine_Endtest_Item_Produce.pub_bool_StartProduce = relation.pub_bool_StartProduce;
                        machine_Endtest_Item_Produce.pub_datetime_StartProduce = relation.pub_datetime_StartProduce;
                        machine_Endtest_Item_Produce.pub_bool_EndProduce = relation.pub_bool_EndProduce;
                        machine_Endtest_Item_Produce.pub_datetime_EndProduce = relation.pub_datetime_EndProduce;
                        machine_Endtest_Item_Produce.pub_int_Quantity = relation.pub_int_Quantity;
                        machine_Endtest_Item_Produce.pub_int_QuantityOpen = relation.pub_int_QuantityOpen;

                        list_Endtest_Item_Produce.Add(machine_Endtest_Item_Produce);
                    }
                }
            }

            // Entries follow the machine item order first, then the relation order within each
            // item.
            return list_Endtest_Item_Produce;
        }

        /// <summary>
        /// Variant that picks the relation source by ServerID instead of station flags.
        /// Machine-name defaulting and both filter passes work as in
        /// GetAvailableEndtestItemForMachine.
        /// </summary>
        public List<Omni_Model_Machine_Endtest_Item_Produce> GetAvailableEndtestItemForMachine_new(List<int> list_ItemIDs, string str_Suffix, int ServerID, int Station_ID, bool OnlyProduceable = true, string MachineName = "")
        {
            List<Omni_Model_Machine_Endtest_Item_Produce> list_Endtest_Item_Produce = new List<Omni_Model_Machine_Endtest_Item_Produce>();

            // Only the empty string triggers the default, as in the method above.
            if (MachineName == "")
            {
                MachineName = System.Environment.MachineName;
            }

            // An empty machine item list gives an empty result, although the relations are still
            // loaded.
            List<Omni_Model_Machine_Endtest_Item> list_Machine_Endtest_Item = new Public_Classes.Omni_Class_MachineData().GetMachineItemData(MachineName);
            List<Omni_Model_Order_Item_Relation> list_order_item_Relation = new List<Omni_Model_Order_Item_Relation>();

            // Any non-zero ServerID, negative values included, selects the end-test source; only
            // zero falls back to the suffix.
            if (ServerID != 0)
            {
                // Example: ServerID 9 yields the same relations as the RaldaBex flag in the other
                // methods.
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_Endtest(ServerID);
            }
            else
            {
                // Suffix source, used only when ServerID is zero.
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation(str_Suffix);
            }

            foreach (Omni_Model_Machine_Endtest_Item item_machine in list_Machine_Endtest_Item)
            {
                bool StartedProduce = false;

                // First pass: marks the item as started when one of its relations is producible,
                // started, not ended and still has an open quantity.
                foreach (Omni_Model_Order_Item_Relation relation in list_order_item_Relation)
                {
                    if (item_machine.pub_int_ItemID == relation.pub_int_ItemID && relation.pub_bool_CanProduce && !relation.pub_bool_EndProduce && relation.pub_bool_StartProduce && relation.pub_int_QuantityOpen > 0)
                    {
                        //es wurde schon begonnen für diesen Artikel zu produzieren
                        StartedProduce = true;
                    }
                }

                foreach (Omni_Model_Order_Item_Relation relation in list_order_item_Relation)
                {
                    // Same selection rule as the flag-based method. With OnlyProduceable false,
                    // only the item match, list membership, not ended and open quantity above zero
                    // count.
                    if (item_machine.pub_int_ItemID == relation.pub_int_ItemID && list_ItemIDs.Contains(item_machine.pub_int_ItemID) && !relation.pub_bool_EndProduce && relation.pub_int_QuantityOpen > 0 && ((!OnlyProduceable || (OnlyProduceable && (!StartedProduce || (StartedProduce && relation.pub_bool_StartProduce))))) && (!OnlyProduceable || (OnlyProduceable && relation.pub_bool_CanProduce)))
                    {
                        //die Bedingungen sind eingehalten.
                        //weiter
                        Omni_Model_Machine_Endtest_Item_Produce machine_Endtest_Item_Produce = new Omni_Model_Machine_Endtest_Item_Produce();

                        machine_Endtest_Item_Produce.pub_int_ItemID = item_machine.pub_int_ItemID;
                        machine_Endtest_Item_Produce.pub_int_OrderID = relation.pub_int_OrderID;
                        machine_Endtest_Item_Produce.pub_int_OrderItemID = relation.pub_int_OrderItemID;
                        // Order-number and item-number lookups run for each kept entry.
                        machine_Endtest_Item_Produce.pub_str_Order_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderNumber(relation.pub_int_OrderID);
                        machine_Endtest_Item_Produce.pub_str_Custom_Order_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetCustomOrderNumber(relation.pub_int_OrderID);
                        machine_Endtest_Item_Produce.pub_str_Item_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetItemNumber(item_machine.pub_int_ItemID);
                        machine_Endtest_Item_Produce.pub_long_SerialStart = relation.pub_long_SerialStart;
                        machine_Endtest_Item_Produce.pub_long_SerialStop = relation.pub_long_SerialStop;
                        machine_Endtest_Item_Produce.pub_bool_CanProduce = relation.pub_bool_CanProduce;
                        machine_Endtest_Item_Produce.pub_bool_StartProduce = relation.pub_bool_StartProduce;
                        machine_Endtest_Item_Produce.pub_datetime_StartProduce = relation.pub_datetime_StartProduce;
                        machine_Endtest_Item_Produce.pub_bool_EndProduce = relation.pub_bool_EndProduce;
                        machine_Endtest_Item_Produce.pub_datetime_EndProduce = relation.pub_datetime_EndProduce;
                        machine_Endtest_Item_Produce.pub_int_Quantity = relation.pub_int_Quantity;
                        machine_Endtest_Item_Produce.pub_int_QuantityOpen = relation.pub_int_QuantityOpen;

                        list_Endtest_Item_Produce.Add(machine_Endtest_Item_Produce);
                    }
                }
            }

            // Same ordering as the flag-based method: machine item order, then relation order.
            return list_Endtest_Item_Produce;
        }

        /// <summary>
        /// Same filtering as GetAvailableEndtestItemForMachine, but the items come from
        /// GetAllMachineItemData instead of one machine, so no machine name is used. An item that
        /// appears in several machine rows is paired with its relations once per row, which can
        /// repeat entries.
        /// </summary>
        public List<Omni_Model_Machine_Endtest_Item_Produce> GetAvailableEndtestItem(List<int> list_ItemIDs, string str_Suffix, bool VellaFen_66, bool TORBENO_671, bool Corvus, bool RaldaBex, int Station_ID, bool OnlyProduceable = true)
        {
            List<Omni_Model_Machine_Endtest_Item_Produce> list_Endtest_Item_Produce = new List<Omni_Model_Machine_Endtest_Item_Produce>();

            // Rows of all machines, where the per-machine method calls GetMachineItemData with one
            // name.
            List<Omni_Model_Machine_Endtest_Item> list_Machine_Endtest_Item = new Public_Classes.Omni_Class_MachineData().GetAllMachineItemData();
            List<Omni_Model_Order_Item_Relation> list_order_item_Relation = new List<Omni_Model_Order_Item_Relation>();

            // Flag priority is VellaFen_66, TORBENO_671, Corvus, RaldaBex, then the suffix source.
            if (VellaFen_66)
            {
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_Ralmelin_66(Station_ID);
            }
            else if (TORBENO_671)
            {
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_TORBENO_671();
            }
            else if (Corvus)
            {
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_Corvus();
            }
            else if (RaldaBex)
            {
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_Endtest(9);
            }
            else
            {
                // Used only when every flag is false.
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation(str_Suffix);
            }

            foreach (Omni_Model_Machine_Endtest_Item item_machine in list_Machine_Endtest_Item)
            {
                // Reset for each machine item row, so a started relation for one item does not
                // affect other items.
                bool StartedProduce = false;

                foreach (Omni_Model_Order_Item_Relation relation in list_order_item_Relation)
                {
                    if (item_machine.pub_int_ItemID == relation.pub_int_ItemID && relation.pub_bool_CanProduce && !relation.pub_bool_EndProduce && relation.pub_bool_StartProduce && relation.pub_int_QuantityOpen > 0)
                    {
                        //es wurde schon begonnen für diesen Artikel zu produzieren
                        StartedProduce = true;
                    }
                }

                // Second pass builds the entries, using the StartedProduce value from the finished
                // first pass.
                foreach (Omni_Model_Order_Item_Relation relation in list_order_item_Relation)
                {
                    if (item_machine.pub_int_ItemID == relation.pub_int_ItemID && list_ItemIDs.Contains(item_machine.pub_int_ItemID) && !relation.pub_bool_EndProduce && relation.pub_int_QuantityOpen > 0 && ((!OnlyProduceable || (OnlyProduceable && (!StartedProduce || (StartedProduce && relation.pub_bool_StartProduce))))) && (!OnlyProduceable || (OnlyProduceable && relation.pub_bool_CanProduce)))
                    {
                        //die Bedingungen sind eingehalten.
                        //weiter
                        Omni_Model_Machine_Endtest_Item_Produce machine_Endtest_Item_Produce = new Omni_Model_Machine_Endtest_Item_Produce();

                        machine_Endtest_Item_Produce.pub_int_ItemID = item_machine.pub_int_ItemID;
                        machine_Endtest_Item_Produce.pub_int_OrderID = relation.pub_int_OrderID;
                        machine_Endtest_Item_Produce.pub_int_OrderItemID = relation.pub_int_OrderItemID;
                        // Order number, custom order number and item number are fetched for each
                        // entry.
                        machine_Endtest_Item_Produce.pub_str_Order_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderNumber(relation.pub_int_OrderID);
                        machine_Endtest_Item_Produce.pub_str_Custom_Order_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetCustomOrderNumber(relation.pub_int_OrderID);
                        machine_Endtest_Item_Produce.pub_str_Item_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetItemNumber(item_machine.pub_int_ItemID);
                        machine_Endtest_Item_Produce.pub_long_SerialStart = relation.pub_long_SerialStart;
                        machine_Endtest_Item_Produce.pub_long_SerialStop = relation.pub_long_SerialStop;
                        machine_Endtest_Item_Produce.pub_bool_CanProduce = relation.pub_bool_CanProduce;
                        machine_Endtest_Item_Produce.pub_bool_StartProduce = relation.pub_bool_StartProduce;
                        machine_Endtest_Item_Produce.pub_datetime_StartProduce = relation.pub_datetime_StartProduce;
                        machine_Endtest_Item_Produce.pub_bool_EndProduce = relation.pub_bool_EndProduce;
                        machine_Endtest_Item_Produce.pub_datetime_EndProduce = relation.pub_datetime_EndProduce;
                        machine_Endtest_Item_Produce.pub_int_Quantity = relation.pub_int_Quantity;
                        machine_Endtest_Item_Produce.pub_int_QuantityOpen = relation.pub_int_QuantityOpen;

                        list_Endtest_Item_Produce.Add(machine_Endtest_Item_Produce);
                    }
                }
            }

            // Entries from all machine rows, in the order GetAllMachineItemData returns them.
            return list_Endtest_Item_Produce;
        }

        /// <summary>
        /// Returns every relation for the listed items, with no check of CanProduce, StartProduce,
        /// EndProduce or open quantity. Finished orders and orders with nothing left open are
        /// included. There is no RaldaBex branch, so such a caller falls through to the suffix
        /// source.
        /// </summary>
        public List<Omni_Model_Machine_Endtest_Item_Produce> GetEndtestItem(List<int> list_ItemIDs, string str_Suffix, bool VellaFen_66, bool TORBENO_671, bool Corvus, int Station_ID)
        {
            // Gets one entry for every matching item-and-relation pair, whatever state the
            // relation is in.
            List<Omni_Model_Machine_Endtest_Item_Produce> list_Endtest_Item_Produce = new List<Omni_Model_Machine_Endtest_Item_Produce>();

            // All machine item rows, as in GetAvailableEndtestItem, so repeated item rows repeat
            // entries.
            List<Omni_Model_Machine_Endtest_Item> list_Machine_Endtest_Item = new Omni_Class_MachineData().GetAllMachineItemData();
            List<Omni_Model_Order_Item_Relation> list_order_item_Relation = new List<Omni_Model_Order_Item_Relation>();

            // Same first-true-flag order, with Corvus as the last flag before the suffix source.
            if (VellaFen_66)
            {
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_Ralmelin_66(Station_ID);
            }
            else if (TORBENO_671)
            {
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_TORBENO_671();
            }
            else if (Corvus)
            {
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation_Corvus();
            }
            else
            {
                list_order_item_Relation = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderItemRelation(str_Suffix);
            }

            foreach (Omni_Model_Machine_Endtest_Item item_machine in list_Machine_Endtest_Item)
            {
                foreach (Omni_Model_Order_Item_Relation relation in list_order_item_Relation)
                {
                    // Only the item id match and list membership decide. An item missing from
                    // list_ItemIDs yields nothing even when it has relations.
                    if (item_machine.pub_int_ItemID == relation.pub_int_ItemID && list_ItemIDs.Contains(item_machine.pub_int_ItemID))
                    {
                        Omni_Model_Machine_Endtest_Item_Produce machine_Endtest_Item_Produce = new Omni_Model_Machine_Endtest_Item_Produce();

                        machine_Endtest_Item_Produce.pub_int_ItemID = item_machine.pub_int_ItemID;
                        machine_Endtest_Item_Produce.pub_int_OrderID = relation.pub_int_OrderID;
                        machine_Endtest_Item_Produce.pub_int_OrderItemID = relation.pub_int_OrderItemID;
                        // Three lookups per entry, as in the filtered methods.
                        machine_Endtest_Item_Produce.pub_str_Order_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetOrderNumber(relation.pub_int_OrderID);
                        machine_Endtest_Item_Produce.pub_str_Custom_Order_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetCustomOrderNumber(relation.pub_int_OrderID);
                        machine_Endtest_Item_Produce.pub_str_Item_Number = new Public_Classes.Omni_Class_GetOrderItemRelation().GetItemNumber(item_machine.pub_int_ItemID);
                        machine_Endtest_Item_Produce.pub_long_SerialStart = relation.pub_long_SerialStart;
                        machine_Endtest_Item_Produce.pub_long_SerialStop = relation.pub_long_SerialStop;
                        machine_Endtest_Item_Produce.pub_bool_CanProduce = relation.pub_bool_CanProduce;
                        machine_Endtest_Item_Produce.pub_bool_StartProduce = relation.pub_bool_StartProduce;
                        machine_Endtest_Item_Produce.pub_datetime_StartProduce = relation.pub_datetime_StartProduce;
                        machine_Endtest_Item_Produce.pub_bool_EndProduce = relation.pub_bool_EndProduce;
                        machine_Endtest_Item_Produce.pub_datetime_EndProduce = relation.pub_datetime_EndProduce;
                        machine_Endtest_Item_Produce.pub_int_Quantity = relation.pub_int_Quantity;
                        machine_Endtest_Item_Produce.pub_int_QuantityOpen = relation.pub_int_QuantityOpen;

                        list_Endtest_Item_Produce.Add(machine_Endtest_Item_Produce);
                    }
                }
            }

            // Ordered by machine item row, then by relation order within each item.
            return list_Endtest_Item_Produce;
        }
    }
}
