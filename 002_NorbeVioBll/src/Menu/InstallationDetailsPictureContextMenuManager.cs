/*
 * Picks which picture actions to hide in the installation details context menu, using two flags on
 * the parameters: whether a local picture exists and whether one exists on the server.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Menu.Parameters;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;

namespace NorbeVio.Bll.Menu
{
    /// <summary>
    /// Choose menu items to hide
    /// </summary>
    public class InstallationDetailsPictureContextMenuManager :  AMenuManager
    {
        public InstallationDetailsPictureContextMenuManager(ISettingsManager settings)
            : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hidden = new List<MenuItemModelId>();


            // Parameters of any other type are not rejected; the method then hides nothing and
            // returns an empty array.
            if (menuParams is InstallationDetailsPictureContextMenuParameters)
            {
                System.Diagnostics.Debug.Assert(menuParams is InstallationDetailsPictureContextMenuParameters, "Wrong parm type!");
                var parms = menuParams as InstallationDetailsPictureContextMenuParameters;

                if (!parms.HasPicture)
                {
                    // Delete is hidden when there is no picture; take picture stays, so a first
                    // picture can be added.
                    hidden.Add(MenuItemModelId.InstallationDetailsDeletePicture);
                }

                // Fetching the picture is offered only when the server has one.
                if (!parms.HasPictureOnServer)
                {
                    hidden.Add(MenuItemModelId.InstallationDetailsGetPicture);
                }
            }

            return hidden.ToArray();
        }
    }
}
