namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Value of an order's Lest field for active and moved orders.
    /// </summary>
    public enum OrderIsActive
    {
        Active = 1,
        Moved = 2
    }
}
