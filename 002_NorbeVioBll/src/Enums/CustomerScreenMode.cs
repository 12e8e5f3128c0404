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
        CustomerPickerWorkLocation = 6
    }
}
