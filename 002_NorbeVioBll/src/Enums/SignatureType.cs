namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Who signs what. Multiple is for signing several items at once.
    /// </summary>
    public enum SignatureType
    {
        Order_User,
        Order_Customer,
        Checklist_User,
        Checklist_Customer,
        Quote_Customer,
        Multiple
    }
}
