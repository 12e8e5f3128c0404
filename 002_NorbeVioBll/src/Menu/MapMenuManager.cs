/*
 * Decides which map context-menu entries to hide. GetHiddenItems gathers item ids into a set, so
 * an id added by more than one rule shows up only once in the returned array.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using Xamarin.Forms;

namespace NorbeVio.Bll.Menu
{
    public class MapMenuManager : AMenuManager
    {
        public MapMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            // The caller must pass MapContextMenuParameters, because any other subtype makes this
            // cast throw.
            MapContextMenuParameters parameters = (MapContextMenuParameters) menuParams;
            var hiddenItems = new HashSet<MenuItemModelId>();
            // On UWP, street view and terrain are hidden whatever the pin state.
            if (Device.RuntimePlatform == Device.UWP)
            {
                hiddenItems.Add(MenuItemModelId.MapStreetView);
                hiddenItems.Add(MenuItemModelId.MapTerrain);
            }

            // Street view needs a selected pin and is hidden while already in street view mode. A
            // duplicate from the UWP rule is simply absorbed by the set.
            if (!parameters.IsPinSelected || parameters.IsStreetViewMode)
            {
                hiddenItems.Add(MenuItemModelId.MapStreetView);
            }

            if (!parameters.IsPinSelected)
            {
                hiddenItems.Add(MenuItemModelId.MapShowPath);
            }

            return hiddenItems.ToArray();
        }
    }
}
