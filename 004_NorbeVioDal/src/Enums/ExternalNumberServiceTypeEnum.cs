namespace NorbeVio.Dal.Enums
{
    /// <summary>
    /// Settings.ExternalOrderNumberServiceType; Undefined (0, the default) asks the office for no order number.
    /// </summary>
    public enum ExternalNumberServiceTypeEnum
    {
        Undefined = 0
    }
}
