/*
 * Signature kinds; the primary members are 0 to 5.
 */
namespace NorbeVio.Bll.Enums
{
    public enum SignatureType
    {
        Order_User,
        Order_Customer,
        Checklist_User,
        Checklist_Customer,
        Quote_Customer,
        Multiple,
        WorkUser = Order_User,
        WorkCustomer = Order_Customer,
        UserChecklist = Checklist_User,
        CustomerChecklist = Checklist_Customer,
        Quote = Quote_Customer,
        Order = Order_Customer,
        Checklist = Checklist_Customer,
        Both = Order_Customer,
        Comply = Checklist_Customer,
        /// <summary>
        /// None is -1, outside the range of the primary members. Among the aliases, Order and Both
        /// equal Order_Customer (1), Comply equals Checklist_Customer (3), and Customer equals
        /// Quote_Customer (4).
        /// </summary>
        None = -1,
        Customer = Quote_Customer
    }
}
