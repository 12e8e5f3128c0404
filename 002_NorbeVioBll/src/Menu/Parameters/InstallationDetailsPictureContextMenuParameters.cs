/*
 * Reports to the installation picture context menu whether a picture exists and whether one exists
 * on the server.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class InstallationDetailsPictureContextMenuParameters : MenuParameters
	{
		public bool HasPicture { get; }
		public bool HasPictureOnServer { get; }

		public InstallationDetailsPictureContextMenuParameters(bool hasPicture, bool hasPictureOnServer) : base(MenuId.InstallationDetailsPictureContextMenu)
		{
			// The context flag is set after calling the one-argument base constructor instead of
			// being passed to it.
			IsContextMenu = true;
			HasPicture = hasPicture;
			HasPictureOnServer = hasPictureOnServer;
		}
	}
}
