using NorbeVio.Bll.Services.Calendar;
using NorbeVio.Core.Data.Model;
using NorbeVio.Core.Managers.Interface;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LanguageResources;
using Unity;

namespace BOL.Utilities
{
    internal class EventUtility
    {

    }
}
