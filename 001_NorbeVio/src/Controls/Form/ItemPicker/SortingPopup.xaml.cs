/*
 * Backs a sorting popup. It shows the field list from its SortingPopupParameters context, tracks
 * the chosen field and sort order, and passes each new choice to the matching callback in the
 * context without awaiting it. OnInitializeAsync copies the starting selection into the backing
 * fields directly, so those values do not trigger the callbacks. It then raises change
 * notifications so that bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using Syncfusion.ListView.XForms;

namespace NorbeVio.Controls.Form.ItemPicker
{
    public class SortingPopupViewModel : ContentViewModel<SortingPopupParameters>
    {
        #region Private fields

        private FieldViewModel? _selectedItem;
        private SortingOrder _selectedDirection;

        #endregion

        #region Commands

        /// <summary>
        /// Each read of this property builds a new command object.
        /// </summary>
        public ICommand CloseCommand => new CustomCommand(async () =>
        {
            await Dialog.ClosePopupAsync();
        });

        #endregion

        #region Properties

        public IList<FieldViewModel>? Items => Context?.Items;

        public FieldViewModel? SelectedItem
        {
            get => _selectedItem;
            set
            {
                // A null selection is ignored, so clearing the selection keeps the previous field
                // and fires no callback.
                if (value is null) return;

                SetField(ref _selectedItem, value);
                // The callback runs whether or not SetField saw a change. It is handed to
                // ThreadHelper.FireAndForget, so the setter does not wait for it.
                if (Context.ItemSelectedCallback is not null)
                    ThreadHelper.FireAndForget(async () => await Context.ItemSelectedCallback(value));
            }
        }

        public SortingOrder SelectedDirection
        {
            get => _selectedDirection;
            set
            {
                // Every assignment reaches the callback, even when the order is unchanged.
                SetField(ref _selectedDirection, value);
                if (Context.DirectionSelectedCallback is not null)
                    ThreadHelper.FireAndForget(async () => await Context.DirectionSelectedCallback(value));
            }
        }

        public string LabelPath => nameof(FieldViewModel.Label);

        #endregion

        #region Overrides

        protected override Task OnInitializeAsync()
        {
            OnPropertyChanged(nameof(Items));

            _selectedItem = Context.SelectedItem;
            OnPropertyChanged(nameof(SelectedItem));

            _selectedDirection = Context.SelectedDirection;
            OnPropertyChanged(nameof(SelectedDirection));

            return Task.FromResult(false);
        }

        #endregion
    }
}
