/*
 * Gives a service tasks menu the installation id and a history flag, passing true as the base
 * context flag; MenuId is reached through Enums.
 */
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class ServiceTasksParameters : MenuParameters
	{
		public int InstallationId { get; set; }
		public bool IsHistoryMode { get; }

		public ServiceTasksParameters(Enums.MenuId menuId, int installationId, bool isHistoryMode) : base(menuId, true)
		{
			InstallationId = installationId;
			IsHistoryMode = isHistoryMode;
		}
	}
}
