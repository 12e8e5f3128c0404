namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Values of an order's KundeSignaturNoneReason; NotApplicable (0) means no reason was given.
    /// </summary>
    public static class CustomerSignatureType
    {
        public const int NotApplicable = 0;
    }
}
