/*
 * Travel log menu manager that adds nothing and takes all behaviour from AMenuManager.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class TravelLogMenuManager : AMenuManager
    {
        public TravelLogMenuManager(ISettingsManager settings) : base(settings)
        {
        }
    }
}
