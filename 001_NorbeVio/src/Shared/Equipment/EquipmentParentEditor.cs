/*
 * Code-behind for a parent-equipment subform button; its constructor only loads the compiled XAML
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorbeVio.Controls.Form;

namespace NorbeVio.Shared.Equipment {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class EquipmentParentEditor : SubformButton {
		public EquipmentParentEditor () {
			InitializeComponent ();
		}
	}
}
