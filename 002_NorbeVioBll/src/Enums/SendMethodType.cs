namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// OfficeViaSync to Ftp are 0 to 3. PurchaseFromStoreAnalysis is fixed at 4444, apart from that
    /// range, so treat these as codes and not as indexes.
    /// </summary>
    public enum SendMethodType
    {
        OfficeViaSync,
        FaxPrintout,
        Email,
        Ftp,
        PurchaseFromStoreAnalysis = 4444,
        // The send screen's names: online through the supplier's connection, and the printout read out by phone.
        Online = Ftp,
        Phone = FaxPrintout
    }
}
