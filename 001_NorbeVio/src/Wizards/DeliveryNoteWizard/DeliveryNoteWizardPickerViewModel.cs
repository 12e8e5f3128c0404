/*
 * Item picker used by the delivery note wizard. It keeps the base picker's behaviour except when
 * closing.
 */
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Controls.Form.ItemPicker;
using System.Threading.Tasks;

namespace NorbeVio.Wizards.DeliveryNoteWizard
{
    public class DeliveryNoteWizardPickerViewModel : ItemPickerViewModel
    {
        public DeliveryNoteWizardPickerViewModel(ISharedPreferences sharedPreferences) : base(sharedPreferences)
        {
        }

        /// <summary>
        /// Overrides the base close handling without calling it and returns a completed task, so
        /// closing runs no base logic.
        /// </summary>
        protected override Task OnClose()
        {
            return Task.FromResult(false);
        }
    }
}
