/*
 * Drives a popup in which the user picks one of several value triples and then hands that choice
 * to a callback supplied by the caller. The navigation parameter supplies the title, the triples
 * and the callback. OnInitializeAsync turns the triples into radio items and preselects the first
 * one. Confirm closes the popup and then invokes the callback with the second and third items of
 * the chosen tuple. Cancel signals the token source, closes the popup and disposes the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;


namespace NorbeVio.Content.Shared
{
    public class WriteValuesToNfcPopupViewModel : NavigationContentViewModel<WriteValuesToNfcPopupViewModel.NavigationParameter>
    {
        /// <summary>
        /// Passed in through navigation. In each tuple, Item1 and Item2 form the visible label, and
        /// Item2 and Item3 are the values handed to ConfirmAction.
        /// </summary>
        public class NavigationParameter
        {
            public string Title { get; set; }
            public IEnumerable<Tuple<string, string, string>> ValuesToWrite { get; set; }
            public Func<string, string, Task> ConfirmAction { get; set; }
        }

        private IList<RadioButtonModel> _ValuesToWrite;
        private RadioButtonModel _SelectedValue;

        /// <summary>
        /// Public, so holders of the view model can watch its token. It is cancelled only in Cancel
        /// and released in Dispose(bool).
        /// </summary>
        public CancellationTokenSource Cancellation { get; }

        public WriteValuesToNfcPopupViewModel(MenuController menuController)
            : base(menuController)
        {
            Cancellation = new CancellationTokenSource();

            NavigationBarVM.ForceHideHamburger = true;
        }

        #region BINDING
        public IList<RadioButtonModel> ValuesToWrite
        {
            get { return _ValuesToWrite; }
            set { SetField(ref _ValuesToWrite, value); }
        }
        public Func<string, string, Task> ConfirmAction { get; set; }
        public RadioButtonModel SelectedValue
        {
            get { return _SelectedValue; }
            set { SetField(ref _SelectedValue, value); }
        }

        #endregion

        #region LIFECYCLE HANDLERS
        protected override Task OnInitializeAsync()
        {
            NavigationBarVM.Title = Context.Title;

            // Each triple becomes an enabled, visible radio item labelled "Item1 - Item2", and the
            // whole tuple is passed along so ConfirmCommand can read it back from Tag. For
            // example, ("A","B","C") shows as "A - B".
            ValuesToWrite = Context.ValuesToWrite
                                   .Select(x => new RadioButtonModel($"{x.Item1} - {x.Item2}", x) { IsEnabled = true, Visible = true })
                                   .ToList();
            // With an empty list, SelectedValue is null, and Confirm then passes two null
            // arguments.
            SelectedValue = ValuesToWrite.FirstOrDefault();

            ConfirmAction = Context.ConfirmAction;
            return Task.CompletedTask;
        }
        #endregion

        #region Commands

        /// <summary>
        /// Unlike the cached clear command, a new command instance is built on every read.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new CustomCommand(async () => await Cancel()); }
        }

        public ICommand ConfirmCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    // Without a callback, Confirm does nothing at all, and the popup stays open.
                    if (ConfirmAction != null)
                    {
                        var writeValues = SelectedValue?.Tag as Tuple<string, string, string>;

                        // The popup is closed before the callback runs. If there is no selection,
                        // or the Tag is not this tuple type, writeValues is null and both
                        // arguments become null.
                        await Dialog.ClosePopupAsync();

                        await ConfirmAction(writeValues?.Item2, writeValues?.Item3);
                    }
                });
            }
        }
        #endregion

        public async Task Cancel()
        {
            Cancellation.Cancel();
            await Dialog.ClosePopupAsync();
            Dispose();
        }

        /// <summary>
        /// Extends the base disposal by also releasing the cancellation token source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Cancellation.Dispose();
        }
    }
}
