namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Index of the selected button in a search and filter bar, from 0 to 4. There is no member
    /// meaning none.
    /// </summary>
    public enum ListSearchFilterBarSelectedButton
    {
        Button1,
        Button2,
        Button3,
        Button4,
        Button5,
        // The order list's names for its buttons: order (its number and name), customer, address,
        // equipment and all.
        OrderButton = Button1,
        Order = Button1,
        Name = Button1,
        Number = Button1,
        CustomerButton = Button2,
        Customer = Button2,
        AddressButton = Button3,
        Address = Button3,
        EquipmentButton = Button4,
        Equipment = Button4,
        AllButton = Button5
    }
}
