namespace NorbeVio.Resource.LocalizedStrings
{
    public partial class SharedStrings
    {
        /// <summary>
        ///   Looks up a localized string similar to To send.
        /// </summary>
        public static string MenuItem_OrderMenu_PurchaseOrders_ToSend
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_PurchaseOrders_ToSend", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Discrepancies.
        /// </summary>
        public static string MenuItem_OrderMenu_ServiceTasks_Discrepancy_Pl
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_ServiceTasks_Discrepancy_Pl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Discrepancy.
        /// </summary>
        public static string MenuItem_OrderMenu_ServiceTasks_Discrepancy_Si
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_ServiceTasks_Discrepancy_Si", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to remains in
        /// </summary>
        public static string MenuItem_OrderMenu_ServiceTasks_Remaining_1
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_ServiceTasks_Remaining_1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to
        ///your calendar. .
        /// </summary>
        public static string MenuItem_OrderMenu_ServiceTasks_Remaining_2
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_ServiceTasks_Remaining_2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to service tasks.
        /// </summary>
        public static string MenuItem_OrderMenu_ServiceTasks_Tasks_Pl
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_ServiceTasks_Tasks_Pl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to service task.
        /// </summary>
        public static string MenuItem_OrderMenu_ServiceTasks_Tasks_Si
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_ServiceTasks_Tasks_Si", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Follow these steps:.
        /// </summary>
        public static string MenuItem_OrderMenu_UsedMaterials_1
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_UsedMaterials_1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1) Proceed to the store.
        /// </summary>
        public static string MenuItem_OrderMenu_UsedMaterials_2
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_UsedMaterials_2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 2) In the overview screen, materials can be added to the used material entries. Use this additional material only to correct your used material entries.
        /// </summary>
        public static string MenuItem_OrderMenu_UsedMaterials_3
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_UsedMaterials_3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 3) At the same time, material discrepancies can also be resolved. Use the context menu to perform this operation.
        /// </summary>
        public static string MenuItem_OrderMenu_UsedMaterials_4
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_UsedMaterials_4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 4) Returning materials to the store will be possible when you create a purchase order and change its order type to &quot;Load Back&quot;.
        /// </summary>
        public static string MenuItem_OrderMenu_UsedMaterials_5
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_UsedMaterials_5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 5) After completing all steps, resave your service report.
        /// </summary>
        public static string MenuItem_OrderMenu_UsedMaterials_6
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_UsedMaterials_6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to material discrepancies.
        /// </summary>
        public static string MenuItem_OrderMenu_UsedMaterials_Pl
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_UsedMaterials_Pl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to material discrepancy.
        /// </summary>
        public static string MenuItem_OrderMenu_UsedMaterials_Si
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderMenu_UsedMaterials_Si", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order on a Map.
        /// </summary>
        public static string MenuItem_OrderOnMap
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderOnMap", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order report.
        /// </summary>
        public static string MenuItem_OrderReport
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrderReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Orders to finish.
        /// </summary>
        public static string MenuItem_OrdersToFinish
        {
            get
            {
                return ResourceManager.GetString("MenuItem_OrdersToFinish", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overdue.
        /// </summary>
        public static string MenuItem_Overdue
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Overdue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Phone call.
        /// </summary>
        public static string MenuItem_PhoneCall
        {
            get
            {
                return ResourceManager.GetString("MenuItem_PhoneCall", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase orders.
        /// </summary>
        public static string MenuItem_PurchaseOrders
        {
            get
            {
                return ResourceManager.GetString("MenuItem_PurchaseOrders", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase orders to reveive.
        /// </summary>
        public static string MenuItem_PurchaseOrdersToReceive_Pl
        {
            get
            {
                return ResourceManager.GetString("MenuItem_PurchaseOrdersToReceive_Pl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase order to receive.
        /// </summary>
        public static string MenuItem_PurchaseOrdersToReceive_Si
        {
            get
            {
                return ResourceManager.GetString("MenuItem_PurchaseOrdersToReceive_Si", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Received.
        /// </summary>
        public static string MenuItem_Received_Pl
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Received_Pl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Received.
        /// </summary>
        public static string MenuItem_Received_Si
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Received_Si", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reject.
        /// </summary>
        public static string MenuItem_Reject
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Reject", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string MenuItem_RemoveFromOrder
        {
            get
            {
                return ResourceManager.GetString("MenuItem_RemoveFromOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show on map.
        /// </summary>
        public static string MenuItem_ShowAllOrdersOnTheMap
        {
            get
            {
                return ResourceManager.GetString("MenuItem_ShowAllOrdersOnTheMap", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sign order.
        /// </summary>
        public static string MenuItem_SignOrder
        {
            get
            {
                return ResourceManager.GetString("MenuItem_SignOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sign quote.
        /// </summary>
        public static string MenuItem_SignQuote
        {
            get
            {
                return ResourceManager.GetString("MenuItem_SignQuote", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sorting.
        /// </summary>
        public static string MenuItem_Sorting
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Sorting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Active stocktaking.
        /// </summary>
        public static string MenuItem_StocktakingActive
        {
            get
            {
                return ResourceManager.GetString("MenuItem_StocktakingActive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Take picture.
        /// </summary>
        public static string MenuItem_TakePicture
        {
            get
            {
                return ResourceManager.GetString("MenuItem_TakePicture", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Timers.
        /// </summary>
        public static string MenuItem_Timers
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Timers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Starts today.
        /// </summary>
        public static string MenuItem_TodayStarts_Si
        {
            get
            {
                return ResourceManager.GetString("MenuItem_TodayStarts_Si", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To send.
        /// </summary>
        public static string MenuItem_ToSend
        {
            get
            {
                return ResourceManager.GetString("MenuItem_ToSend", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start today.
        /// </summary>
        public static string MenuItem_TudayStarts_Pl
        {
            get
            {
                return ResourceManager.GetString("MenuItem_TudayStarts_Pl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Undone.
        /// </summary>
        public static string MenuItem_UnfinishOrder
        {
            get
            {
                return ResourceManager.GetString("MenuItem_UnfinishOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upcoming.
        /// </summary>
        public static string MenuItem_Upcoming
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Upcoming", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Warning!.
        /// </summary>
        public static string MenuItem_Warning
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Warning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure want to delete this entry?.
        /// </summary>
        public static string Message_DeleteEntry
        {
            get
            {
                return ResourceManager.GetString("Message_DeleteEntry", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Messages.
        /// </summary>
        public static string Messages
        {
            get
            {
                return ResourceManager.GetString("Messages", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Migrate.
        /// </summary>
        public static string Migrate
        {
            get
            {
                return ResourceManager.GetString("Migrate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Migrating....
        /// </summary>
        public static string Migrating
        {
            get
            {
                return ResourceManager.GetString("Migrating", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data migration failed:
        ///{0}.
        /// </summary>
        public static string MigrationFailed
        {
            get
            {
                return ResourceManager.GetString("MigrationFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} Closing will not restore your data.
        ///You should close the application to successfully complete the migration..
        /// </summary>
        public static string MigrationFinishedHint
        {
            get
            {
                return ResourceManager.GetString("MigrationFinishedHint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data migration succesfully complete. You can continue using NorbeVio..
        /// </summary>
        public static string MigrationSuccesfull
        {
            get
            {
                return ResourceManager.GetString("MigrationSuccesfull", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} Item cannot be moved!.
        /// </summary>
        public static string MoveToAnotherOrder_Error
        {
            get
            {
                return ResourceManager.GetString("MoveToAnotherOrder_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} Successfully moved!.
        /// </summary>
        public static string MoveToAnotherOrder_Success
        {
            get
            {
                return ResourceManager.GetString("MoveToAnotherOrder_Success", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} cannot be moved!
        ///{1}.
        /// </summary>
        public static string MoveToAnotherOrderAll_Result_Error
        {
            get
            {
                return ResourceManager.GetString("MoveToAnotherOrderAll_Result_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} Successfully moved!.
        /// </summary>
        public static string MoveToAnotherOrderAll_Result_Success
        {
            get
            {
                return ResourceManager.GetString("MoveToAnotherOrderAll_Result_Success", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to remaining tasks.
        /// </summary>
        public static string MyTask_ListInfo_Pl
        {
            get
            {
                return ResourceManager.GetString("MyTask_ListInfo_Pl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to remaining task.
        /// </summary>
        public static string MyTask_ListInfo_Si
        {
            get
            {
                return ResourceManager.GetString("MyTask_ListInfo_Si", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to State.
        /// </summary>
        public static string MyTask_StatePicker_Label
        {
            get
            {
                return ResourceManager.GetString("MyTask_StatePicker_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to List.
        /// </summary>
        public static string MyTaskListViewInCalendar
        {
            get
            {
                return ResourceManager.GetString("MyTaskListViewInCalendar", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Real start date is set..
        /// </summary>
        public static string MyTasks_Detail_SetRealStartDate_Toast
        {
            get
            {
                return ResourceManager.GetString("MyTasks_Detail_SetRealStartDate_Toast", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string New
        {
            get
            {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Next action.
        /// </summary>
        public static string NextAction_Title
        {
            get
            {
                return ResourceManager.GetString("NextAction_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to read tag..
        /// </summary>
        public static string Nfc_ReadFailed
        {
            get
            {
                return ResourceManager.GetString("Nfc_ReadFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string No
        {
            get
            {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There are no route lists available on the server..
        /// </summary>
        public static string NoCircuitListsAvailableOnServer
        {
            get
            {
                return ResourceManager.GetString("NoCircuitListsAvailableOnServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to <No date>.
        /// </summary>
        public static string NoDate
        {
            get
            {
                return ResourceManager.GetString("NoDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string None
        {
            get
            {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        public static string NormalPriority
        {
            get
            {
                return ResourceManager.GetString("NormalPriority", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Notifications.
        /// </summary>
        public static string notifications
        {
            get
            {
                return ResourceManager.GetString("notifications", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add a route list.
        /// </summary>
        public static string NPS110_IDS_AND_ADD_CIRCUIT_LIST
        {
            get
            {
                return ResourceManager.GetString("NPS110_IDS_AND_ADD_CIRCUIT_LIST", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connecting to server... Please wait.
        /// </summary>
        public static string NPS288_IDS_AND_SYNC_Connecting
        {
            get
            {
                return ResourceManager.GetString("NPS288_IDS_AND_SYNC_Connecting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Get delivery note.
        /// </summary>
        public static string NPS327_IDS_GET_DELIVERY_NOTE
        {
            get
            {
                return ResourceManager.GetString("NPS327_IDS_GET_DELIVERY_NOTE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Image from gallery.
        /// </summary>
        public static string NPS337_IDS_IMAGE_FROM_GALLERY
        {
            get
            {
                return ResourceManager.GetString("NPS337_IDS_IMAGE_FROM_GALLERY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Receipts.
        /// </summary>
        public static string NPS439_IDS_RECEIPTS
        {
            get
            {
                return ResourceManager.GetString("NPS439_IDS_RECEIPTS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Timers.
        /// </summary>
        public static string NPS528_IDS_TIMERS
        {
            get
            {
                return ResourceManager.GetString("NPS528_IDS_TIMERS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to View current order.
        /// </summary>
        public static string NPS529_IDS_VIEW_CURRENT_ORDER
        {
            get
            {
                return ResourceManager.GetString("NPS529_IDS_VIEW_CURRENT_ORDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit route list.
        /// </summary>
        public static string NPS548_IDS_EDIT_QUICK_LIST
        {
            get
            {
                return ResourceManager.GetString("NPS548_IDS_EDIT_QUICK_LIST", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add to master dispatch.
        /// </summary>
        public static string NPS604_IDS_ADDMASTERLINK
        {
            get
            {
                return ResourceManager.GetString("NPS604_IDS_ADDMASTERLINK", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Signature.
        /// </summary>
        public static string Order_Customer_Signature
        {
            get
            {
                return ResourceManager.GetString("Order_Customer_Signature", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order name.
        /// </summary>
        public static string Order_Name
        {
            get
            {
                return ResourceManager.GetString("Order_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order No..
        /// </summary>
        public static string Order_Number
        {
            get
            {
                return ResourceManager.GetString("Order_Number", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Signature.
        /// </summary>
        public static string Order_User_Signature
        {
            get
            {
                return ResourceManager.GetString("Order_User_Signature", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This order includes a sent purchase order!
        ///Deleting it will not delete the purchase order..
        /// </summary>
        public static string OrderDelete_PicklistPurchaseOrder_Confirmation
        {
            get
            {
                return ResourceManager.GetString("OrderDelete_PicklistPurchaseOrder_Confirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This Order is Potentially Taken Into Account for stock count and is no longer deletable..
        /// </summary>
        public static string OrderDelete_PlannedMaterials_ErrorMessage
        {
            get
            {
                return ResourceManager.GetString("OrderDelete_PlannedMaterials_ErrorMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You cannot delete an order with a purchase order!.
        /// </summary>
        public static string OrderDelete_SentPurchaseOrder_ErrorMessage
        {
            get
            {
                return ResourceManager.GetString("OrderDelete_SentPurchaseOrder_ErrorMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Attached purchase  orders are unlocked and can be edited using purchase orders menu!.
        /// </summary>
        public static string OrderDelete_UnlockedMaterialOrHC_Confirmation
        {
            get
            {
                return ResourceManager.GetString("OrderDelete_UnlockedMaterialOrHC_Confirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete order &quot;{0}&quot;?.
        /// </summary>
        public static string OrderDelete_UserConfirmation
        {
            get
            {
                return ResourceManager.GetString("OrderDelete_UserConfirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you really want to remove deployed equipment &quot;{0} {1}&quot; from order &quot;{2}&quot;?.
        /// </summary>
        public static string OrderEquipmentRemove
        {
            get
            {
                return ResourceManager.GetString("OrderEquipmentRemove", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Customer reference.
        /// </summary>
        public static string OrderGeneral_CustomerReferenceLabel
        {
            get
            {
                return ResourceManager.GetString("OrderGeneral_CustomerReferenceLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Handyman.
        /// </summary>
        public static string OrderGeneral_HandymanLabel
        {
            get
            {
                return ResourceManager.GetString("OrderGeneral_HandymanLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invoicing.
        /// </summary>
        public static string OrderGeneral_Invoicing
        {
            get
            {
                return ResourceManager.GetString("OrderGeneral_Invoicing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Main order.
        /// </summary>
        public static string OrderGeneral_MainOrder
        {
            get
            {
                return ResourceManager.GetString("OrderGeneral_MainOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order name.
        /// </summary>
        public static string OrderGeneral_OrderNameLabel
        {
            get
            {
                return ResourceManager.GetString("OrderGeneral_OrderNameLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Person in charge.
        /// </summary>
        public static string OrderGeneral_PersonInCharge
        {
            get
            {
                return ResourceManager.GetString("OrderGeneral_PersonInCharge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quote name.
        /// </summary>
        public static string OrderGeneral_QuoteNameLabel
        {
            get
            {
                return ResourceManager.GetString("OrderGeneral_QuoteNameLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Requisition.
        /// </summary>
        public static string OrderGeneral_Requisition
        {
            get
            {
                return ResourceManager.GetString("OrderGeneral_Requisition", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string OrderGeneral_Title
        {
            get
            {
                return ResourceManager.GetString("OrderGeneral_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All fields.
        /// </summary>
        public static string OrderList_SearchFilter_AllCategories
        {
            get
            {
                return ResourceManager.GetString("OrderList_SearchFilter_AllCategories", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Address.
        /// </summary>
        public static string OrderList_SearchFilterAddress
        {
            get
            {
                return ResourceManager.GetString("OrderList_SearchFilterAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string OrderList_SearchFilterAll
        {
            get
            {
                return ResourceManager.GetString("OrderList_SearchFilterAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Customer.
        /// </summary>
        public static string OrderList_SearchFilterCustomer
        {
            get
            {
                return ResourceManager.GetString("OrderList_SearchFilterCustomer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Equipment.
        /// </summary>
        public static string OrderList_SearchFilterEquipment
        {
            get
            {
                return ResourceManager.GetString("OrderList_SearchFilterEquipment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order name.
        /// </summary>
        public static string OrderList_SearchFilterOrder
        {
            get
            {
                return ResourceManager.GetString("OrderList_SearchFilterOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select order.
        /// </summary>
        public static string OrderList_SelectOrder
        {
            get
            {
                return ResourceManager.GetString("OrderList_SelectOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Collapse list by default.
        /// </summary>
        public static string OrderListListOptions_Collapse
        {
            get
            {
                return ResourceManager.GetString("OrderListListOptions_Collapse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Customer.
        /// </summary>
        public static string OrderListListOptions_Customer
        {
            get
            {
                return ResourceManager.GetString("OrderListListOptions_Customer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Brief description.
        /// </summary>
        public static string OrderListListOptions_Description
        {
            get
            {
                return ResourceManager.GetString("OrderListListOptions_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Display slack order dates.
        /// </summary>
        public static string OrderListListOptions_DisplaySlackDates
        {
            get
            {
                return ResourceManager.GetString("OrderListListOptions_DisplaySlackDates", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Equipment.
        /// </summary>
        public static string OrderListListOptions_Equipment
        {
            get
            {
                return ResourceManager.GetString("OrderListListOptions_Equipment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group by orders names.
        /// </summary>
        public static string OrderListListOptions_GroupByTitle
        {
            get
            {
                return ResourceManager.GetString("OrderListListOptions_GroupByTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order No.
        /// </summary>
        public static string OrderListListOptions_OrderNumber
        {
            get
            {
                return ResourceManager.GetString("OrderListListOptions_OrderNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Postcode.
        /// </summary>
        public static string OrderListListOptions_ShowPostcode
        {
            get
            {
                return ResourceManager.GetString("OrderListListOptions_ShowPostcode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Work location.
        /// </summary>
        public static string OrderListListOptions_WorkLocation
        {
            get
            {
                return ResourceManager.GetString("OrderListListOptions_WorkLocation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Work location name.
        /// </summary>
        public static string OrderListListOptions_WorkLocationName
        {
            get
            {
                return ResourceManager.GetString("OrderListListOptions_WorkLocationName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Saving a task succeeded, but creating a service task failed. To create and update services tasks manually to go Orders/service tasks..
        /// </summary>
        public static string OrderMenu_EventSyncNewOrderFailed
        {
            get
            {
                return ResourceManager.GetString("OrderMenu_EventSyncNewOrderFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message from office.
        /// </summary>
        public static string OrderMessage_MessageFromOffice
        {
            get
            {
                return ResourceManager.GetString("OrderMessage_MessageFromOffice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message to office.
        /// </summary>
        public static string OrderMessage_MessageToOffice
        {
            get
            {
                return ResourceManager.GetString("OrderMessage_MessageToOffice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No messages.
        /// </summary>
        public static string OrderMessage_NoMessages
        {
            get
            {
                return ResourceManager.GetString("OrderMessage_NoMessages", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Messages.
        /// </summary>
        public static string OrderMessage_Title
        {
            get
            {
                return ResourceManager.GetString("OrderMessage_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order.
        /// </summary>
        public static string OrderReject_LabelOrder
        {
            get
            {
                return ResourceManager.GetString("OrderReject_LabelOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quote.
        /// </summary>
        public static string OrderReject_LabelQuote
        {
            get
            {
                return ResourceManager.GetString("OrderReject_LabelQuote", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reason.
        /// </summary>
        public static string OrderReject_Reason
        {
            get
            {
                return ResourceManager.GetString("OrderReject_Reason", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter reason for rejecting...
        /// </summary>
        public static string OrderReject_ReasonPlaceholder
        {
            get
            {
                return ResourceManager.GetString("OrderReject_ReasonPlaceholder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reject.
        /// </summary>
        public static string OrderReject_RejectButton
        {
            get
            {
                return ResourceManager.GetString("OrderReject_RejectButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reject.
        /// </summary>
        public static string OrderReject_Title
        {
            get
            {
                return ResourceManager.GetString("OrderReject_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string OrdersList_Group_All
        {
            get
            {
                return ResourceManager.GetString("OrdersList_Group_All", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Favorites.
        /// </summary>
        public static string OrdersList_Group_Favourites
        {
            get
            {
                return ResourceManager.GetString("OrdersList_Group_Favourites", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Master dispatch.
        /// </summary>
        public static string OrdersList_Group_Foldered
        {
            get
            {
                return ResourceManager.GetString("OrdersList_Group_Foldered", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Free orders.
        /// </summary>
        public static string OrdersList_Group_Free
        {
            get
            {
                return ResourceManager.GetString("OrdersList_Group_Free", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal.
        /// </summary>
        public static string OrdersList_Group_Internal
        {
            get
            {
                return ResourceManager.GetString("OrdersList_Group_Internal", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Orders.
        /// </summary>
        public static string OrdersList_Group_Regular
        {
            get
            {
                return ResourceManager.GetString("OrdersList_Group_Regular", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order events.
        /// </summary>
        public static string OrderSpecificEvents
        {
            get
            {
                return ResourceManager.GetString("OrderSpecificEvents", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit customer.
        /// </summary>
        public static string OrderWizardCustomerStep_EditCustomerTitle
        {
            get
            {
                return ResourceManager.GetString("OrderWizardCustomerStep_EditCustomerTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Customer.
        /// </summary>
        public static string OrderWizardCustomerStep_Title
        {
            get
            {
                return ResourceManager.GetString("OrderWizardCustomerStep_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string OrderWizardGeneralStep_Title
        {
            get
            {
                return ResourceManager.GetString("OrderWizardGeneralStep_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No contact.
        /// </summary>
        public static string OrderWizardNoContact
        {
            get
            {
                return ResourceManager.GetString("OrderWizardNoContact", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please choose person responsible for service task..
        /// </summary>
        public static string OrderWizardParticipansStep_PersonInChargeEmptyWarning
        {
            get
            {
                return ResourceManager.GetString("OrderWizardParticipansStep_PersonInChargeEmptyWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Participants.
        /// </summary>
        public static string OrderWizardParticipantsStep_Title
        {
            get
            {
                return ResourceManager.GetString("OrderWizardParticipantsStep_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Take the picture.
        /// </summary>
        public static string ORS40222_ID_TAKEPICTURE
        {
            get
            {
                return ResourceManager.GetString("ORS40222_ID_TAKEPICTURE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ferry.
        /// </summary>
        public static string OtherCosts_Ferry
        {
            get
            {
                return ResourceManager.GetString("OtherCosts_Ferry", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Parking.
        /// </summary>
        public static string OtherCosts_Parking
        {
            get
            {
                return ResourceManager.GetString("OtherCosts_Parking", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Toll road.
        /// </summary>
        public static string OtherCosts_TollRoad
        {
            get
            {
                return ResourceManager.GetString("OtherCosts_TollRoad", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Call/SMS.
        /// </summary>
        public static string ParticipantsList_CallSendSms
        {
            get
            {
                return ResourceManager.GetString("ParticipantsList_CallSendSms", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of participants.
        /// </summary>
        public static string ParticipantsList_Count
        {
            get
            {
                return ResourceManager.GetString("ParticipantsList_Count", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string ParticipantsList_Delete
        {
            get
            {
                return ResourceManager.GetString("ParticipantsList_Delete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Employees.
        /// </summary>
        public static string ParticipantsList_Employees
        {
            get
            {
                return ResourceManager.GetString("ParticipantsList_Employees", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Only me.
        /// </summary>
        public static string ParticipantsList_OnlyMe
        {
            get
            {
                return ResourceManager.GetString("ParticipantsList_OnlyMe", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Planning in office.
        /// </summary>
        public static string ParticipantsList_PlanAtOffice
        {
            get
            {
                return ResourceManager.GetString("ParticipantsList_PlanAtOffice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Set to main participant.
        /// </summary>
        public static string ParticipantsList_SetMainParticipantDefault
        {
            get
            {
                return ResourceManager.GetString("ParticipantsList_SetMainParticipantDefault", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Set participant &quot;{0}&quot; to main participant.
        /// </summary>
        public static string ParticipantsList_SetMainParticipantPattern
        {
            get
            {
                return ResourceManager.GetString("ParticipantsList_SetMainParticipantPattern", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t resize (retain original).
        /// </summary>
        public static string PictureResizing_NoResize
        {
            get
            {
                return ResourceManager.GetString("PictureResizing_NoResize", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Planned finish.
        /// </summary>
        public static string PlannedFinishDate
        {
            get
            {
                return ResourceManager.GetString("PlannedFinishDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Planned start.
        /// </summary>
        public static string PlannedStartDate
        {
            get
            {
                return ResourceManager.GetString("PlannedStartDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Agreed price.
        /// </summary>
        public static string Pricing_AgreedPrice
        {
            get
            {
                return ResourceManager.GetString("Pricing_AgreedPrice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Basis.
        /// </summary>
        public static string Pricing_Basis
        {
            get
            {
                return ResourceManager.GetString("Pricing_Basis", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cost price.
        /// </summary>
        public static string Pricing_CostPrice
        {
            get
            {
                return ResourceManager.GetString("Pricing_CostPrice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Customer price.
        /// </summary>
        public static string Pricing_CustomerPrice
        {
            get
            {
                return ResourceManager.GetString("Pricing_CustomerPrice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Discount.
        /// </summary>
        public static string Pricing_Discount
        {
            get
            {
                return ResourceManager.GetString("Pricing_Discount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fix.
        /// </summary>
        public static string Pricing_Fixed
        {
            get
            {
                return ResourceManager.GetString("Pricing_Fixed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pricing.
        /// </summary>
        public static string Pricing_Pricing
        {
            get
            {
                return ResourceManager.GetString("Pricing_Pricing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VAT.
        /// </summary>
        public static string Pricing_VAT
        {
            get
            {
                return ResourceManager.GetString("Pricing_VAT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Priority.
        /// </summary>
        public static string Priority
        {
            get
            {
                return ResourceManager.GetString("Priority", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase order.
        /// </summary>
        public static string Purchase_Order_Si
        {
            get
            {
                return ResourceManager.GetString("Purchase_Order_Si", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to receive this purchase order?.
        /// </summary>
        public static string PurchaseOrder_AcceptPurchaseorder_Confirmation
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_AcceptPurchaseorder_Confirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Receive.
        /// </summary>
        public static string PurchaseOrder_AcceptPurchaseorder_Title
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_AcceptPurchaseorder_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Article No..
        /// </summary>
        public static string PurchaseOrder_ArticleNumber
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_ArticleNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to open purchase order because no web, API or mobile URL has been set up on system administration..
        /// </summary>
        public static string PurchaseOrder_ConfigurationError
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_ConfigurationError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to remove this purchase order from order?.
        /// </summary>
        public static string PurchaseOrder_ConfirmReceiptDeleteConfirmation
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_ConfirmReceiptDeleteConfirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to complete the receipt process of stock. Once confirmed, items will be added to stock and delivery quantity cannot be changed..
        /// </summary>
        public static string PurchaseOrder_ConfirmReceiptFinishedConfirmation
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_ConfirmReceiptFinishedConfirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Opening purchase order failed, please check your internet connection..
        /// </summary>
        public static string PurchaseOrder_ConnectionError
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_ConnectionError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Opening purchase order failed because connection to the server failed for a reason that was not due to lack of connectivity (e.g. data mapping errors, HTTP error code, timeout. . .).
        /// </summary>
        public static string PurchaseOrder_DataError
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_DataError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delivery date.
        /// </summary>
        public static string PurchaseOrder_DeliveryDate
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_DeliveryDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Department.
        /// </summary>
        public static string PurchaseOrder_Department
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Department", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create purchase order.
        /// </summary>
        public static string PurchaseOrder_Edit_HeaderAdd
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Edit_HeaderAdd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy purchase order.
        /// </summary>
        public static string PurchaseOrder_Edit_HeaderCopy
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Edit_HeaderCopy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit purchase order.
        /// </summary>
        public static string PurchaseOrder_Edit_HeaderEdit
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Edit_HeaderEdit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string PurchaseOrder_Edit_Name
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Edit_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order name is required!.
        /// </summary>
        public static string PurchaseOrder_Edit_NameRequiredValidation
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Edit_NameRequiredValidation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order to.
        /// </summary>
        public static string PurchaseOrder_Edit_OrderTo
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Edit_OrderTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Department ordering.
        /// </summary>
        public static string PurchaseOrder_Edit_OrderTypeDepartment
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Edit_OrderTypeDepartment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Regular order.
        /// </summary>
        public static string PurchaseOrder_Edit_OrderTypeOrder
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Edit_OrderTypeOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ordering from own store.
        /// </summary>
        public static string PurchaseOrder_Edit_OrderTypeOwnStore
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Edit_OrderTypeOwnStore", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase order.
        /// </summary>
        public static string PurchaseOrder_Name
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ordered by.
        /// </summary>
        public static string PurchaseOrder_OrderedBy
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_OrderedBy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order from store.
        /// </summary>
        public static string PurchaseOrder_PurchaseOrderFrom
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_PurchaseOrderFrom", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quantity.
        /// </summary>
        public static string PurchaseOrder_Quantity
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_Quantity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sending purchase order failed, please check your internet connection..
        /// </summary>
        public static string PurchaseOrder_SendingError
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_SendingError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sending purchase order failed, please check your internet connection..
        /// </summary>
        public static string PurchaseOrder_SendOrderError
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrder_SendOrderError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you really want to transfer this purchase order to the office?.
        /// </summary>
        public static string PurchaseOrderConfirm_Message
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrderConfirm_Message", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm.
        /// </summary>
        public static string PurchaseOrderConfirmReceiptView_ConfirmButtonText
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrderConfirmReceiptView_ConfirmButtonText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm receipt.
        /// </summary>
        public static string PurchaseOrderConfirmReceiptView_Title
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrderConfirmReceiptView_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Created.
        /// </summary>
        public static string PurchaseOrderInfo_DateCreated
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrderInfo_DateCreated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Date sent.
        /// </summary>
        public static string PurchaseOrderInfo_DateSent
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrderInfo_DateSent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delivery information.
        /// </summary>
        public static string PurchaseOrderInfo_DeliveryInformation
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrderInfo_DeliveryInformation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recipient.
        /// </summary>
        public static string PurchaseOrderInfo_DeliveryRecepientLabel
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrderInfo_DeliveryRecepientLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Order partially delivered.
        /// </summary>
        public static string PurchaseOrderInfo_DeliveryStatusPartially
        {
            get
            {
                return ResourceManager.GetString("PurchaseOrderInfo_DeliveryStatusPartially", resourceCulture);
            }
        }
    }
}
