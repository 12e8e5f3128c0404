/*
 * Three distinct roles; Single aliases Standalone and Details aliases Detail.
 */
namespace NorbeVio.Core.ViewModels
{
	public enum ContentViewRole
	{
		Standalone,
		Master,
		Detail,
		Single = Standalone,
		Details = Detail
	}
}
