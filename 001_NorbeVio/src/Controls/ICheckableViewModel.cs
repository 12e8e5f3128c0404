/*
 * A view model with a checked flag that can be read and set.
 */
namespace NorbeVio.Controls
{
	public interface ICheckableViewModel
	{
		bool Checked { get; set; }
	}
}
