/*
 * Answers through IsMaster whether a given ContentViewModel counts as master.
 */
namespace NorbeVio.Core.ViewModels
{
	public interface IDynamicMasterViewModel
	{
		bool IsMaster(ContentViewModel navigationTargetViewModel);
	}
}
