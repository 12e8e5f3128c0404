namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Selects which context the customer screen is shown for.
    /// </summary>
    public enum CustomerScreenMode
    {
        Customer,
        Order,
        OrderInvoice,
        Workplace,
        Quote,
        SelectAddress = Workplace,
        WizardAddressPicker = Workplace,
        OfflineAll = 5,
        CustomerPickerWorkLocation = 6,
        // The order's own customer, opened from the order menu: shown for the order, without the
        // Edit that changes the customer (OrderInvoice offers that).
        ViewOnly = Order,
        // The order's invoice customer (Customer2), opened from the order menu with its Edit.
        EditableCustomer2 = OrderInvoice
    }
}
