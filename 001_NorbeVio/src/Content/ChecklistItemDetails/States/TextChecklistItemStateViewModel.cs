/*
 * Holds a free-text checklist answer in a validatable Text value seeded from Item.State. Scans and
 * edits change only Text until ValidateTextCommand copies it back to the item and refreshes the
 * item's description.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Models;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Enums;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Content.CommonItemContent.StateBehaviors;

namespace NorbeVio.Content.ChecklistItemDetails.States
{
    public class TextChecklistItemStateViewModel : BaseChecklistItemStateViewModel
    {
        private readonly CommonItemDetailsViewModel _parent;

        public NorbeVio.Core.Validation.Validatable<string> Text { get; } = new NorbeVio.Core.Validation.Validatable<string>();

        public ICommand ValidateTextCommand { get; set; }

        public DictionaryType SelectedDictionary { get; set; }

        /// <summary>
        /// A new DictionarySupport is built on each read, using the parent's navigation.
        /// </summary>
        public IDictionarySupport DictionarySupport =>
            new DictionarySupport(_parent.Navigation);

        public TextChecklistItemStateViewModel(bool isReadOnly,
            Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> handleModelStateChange,
            CommonItemDetailsViewModel parent)
            : base(isReadOnly, handleModelStateChange)
        {
            ContentTypeTextIsVisible = true;
            _parent = parent;

            ValidateTextCommand = new CustomCommand(OnValidateTextCommand);
        }

        public override void ScanCompleted(ScanResult result)
        {
            // A null scan result clears the text; Item.State is not written until the validate
            // command runs.
            Text.Value = result?.Text;
            OnStateChanged(true);
        }

        public override void Init(CommonItemContentItemModel checklistItem)
        {
            base.Init(checklistItem);
            Text.Value = checklistItem.State;

            // A required value makes empty text fail validation.
            if (Item.ItemValueRequired)
            {
                Text.AddRule(new IsNotNullOrEmptyRule<string>());
            }
        }

        /// <summary>
        /// Item.State takes the text as is, since no validation result is checked here.
        /// </summary>
        private Task OnValidateTextCommand()
        {
            var state = Text.Value;

            Item.State = state;
            Item.ReloadDescription();
            OnStateChanged(false);

            return Task.CompletedTask;
        }
    }
}
