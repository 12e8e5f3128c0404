/*
 * Flags that choose which order list fields are visible, one bit each from 1 to 256. Zero has no
 * name.
 */
using System;

namespace NorbeVio.Dal.Enums
{
    [Flags]
    public enum OrderListFieldsVisibility
    {
        OrderNameAndNumber = 1,
        WorkplaceName = 2,
        WorkplaceAddress = 4,
        CustomerName = 8,
        Dates = 16,
        Contact = 32,
        Description = 64,
        Equipment = 128,
        SlackDates = 256,

    }
}
