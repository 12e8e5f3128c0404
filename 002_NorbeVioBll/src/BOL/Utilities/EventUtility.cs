/*
 * Declares an internal class with no fields, properties or methods.
 */
using NorbeVio.Bll.Services.Calendar;
using NorbeVio.Dal.Models;
using Unity;

namespace BOL.Utilities
{
    internal class EventUtility
    {

    }
}
