namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Identifies each menu or context menu. The values are numbered by declaration order from 0.
    /// Add new members at the end so that existing numbers do not shift, since any stored or
    /// compared number depends on them. Main menus and their item context menus usually come in
    /// pairs, for example OrderListMenu and OrderListItemContextMenu.
    /// </summary>
    public enum MenuId
    {
        MainMenu,
        OrderMenuScreenContent,
        OrderMenuScreenMenu,
        OrderListMenu,
        OrderListItemContextMenu,
        DescriptionListMenu,
        DescriptionListItemContextMenu,
        HoursAndCostListItemContextMenu,
        TimerMenu,
        HoursAndCostListMenu,
        SignatureMenu,
        UnsignedItemsMenu,
        MaterialListMenu,
        MaterialListItemContextMenu,
        MaterialSearchMenu,
        MaterialSearchListItemContextMenu,
        DocumentListMenu,
        DocumentListItemContextMenu,
        ChecklistListMenu,
        ChecklistListItemContextMenu,
        CommonItemContentMenu,
        EquipmentListContextMenu,
        EquipmentListContextSubMenu,
        HoursSummaryReportMenu,
        ArticleQueryContextMenu,
        ParticipantsListItemContextMenu,
        CustomerListContextMenu,
        CustomerListItemContextMenu,
        AddressListItemContextMenu,
        MapContextMenu,
        GroupingsListsItemContextMenu,
        ContactListItemContextMenu,
        InstallationListScreenMenu,
        AbsenceListItemContextMenu,
        EventListMenu,
        EventListItemContextMenu,
        InstallationDetailsPictureContextMenu,
        TravelLogContextMenu,
        PurchaseOrderListMenu,
        PurchaseOrderListItemContextMenu,
        PurchaseOrderListItemListMenu,
        PurchaseOrderListItemListContextMenu,
        DocumentCircuitsListItemContextMenu,
        StoreManagementMenu,
        StoreManagementItemContextMenu,
        /// <summary>
        /// Unlike its neighbours this name has no Menu suffix, but it is still a MenuId value.
        /// </summary>
        StockTaking,
        StoreRequestListItemContextMenu,
        QuoteListContextMenu,
        QuoteListItemContextMenu,
        QuoteHoursAndCostsListMenu,
        QuoteHoursAndCostsListItemContextMenu,
        QuoteMenu,
        QuoteContextMenu,
        QuoteMaterialsListMenu,
        QuoteMaterialsListItemContextMenu,
        ReportMenu,
        MyTasksListItemContextMenu,
        MyTasksListMenu,
        QuickListMenu,
        QuickListContextMenu,
        QuickListItemContextMenu,
        DeliveryNoteListMenu,
        DeliveryNoteSuppliersListMenu,
        EquipmentCommentListItemContextMenu,
        MaterialDetailsNFCScanningMenu
    }
}
