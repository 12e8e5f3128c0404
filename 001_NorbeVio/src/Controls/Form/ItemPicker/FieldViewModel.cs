/*
 * Immutable pair of a name and a display label, set through the constructor, for binding.
 */
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Controls.Form.ItemPicker
{
    public class FieldViewModel : ViewModelBase
	{
		public string Name { get; }
		public string Label { get; }

		public FieldViewModel(string name, string label)
		{
			Name = name;
			Label = label;
		}
	}
}
