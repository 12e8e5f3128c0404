/*
 * Edits a material's details on a page of its own. Initialization takes the object returned by
 * cloning the navigation context, wires dictionary and pricing-info support to this page's
 * navigation, and exposes it as Common. Changes to Common's validity refresh whether
 * ApplyInfoCommand can run. Apply navigates back handing Common to the previous page, while Back
 * navigates back with nothing, and both detach the validity handler first.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using NorbeVio.Sync;
using Newtonsoft.Json;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using Task = System.Threading.Tasks.Task;

namespace NorbeVio.Content.MaterialDetails
{
    public class MaterialDetailsOtherViewModel : ContentViewModel<MaterialDetailsCommonViewModel>
    {
        #region Fields

        private MaterialDetailsCommonViewModel _common;
        private ICommand _applyInfoCommand;
        private ICommand _backCommand;

        #endregion //Fields

        #region Properties

        public MaterialDetailsCommonViewModel Common
        {
            get => _common;
            private set => SetField(ref _common, value);
        }

        public ICommand BackCommand
        {
            get => _backCommand;
            set => SetField(ref _backCommand, value);
        }

        public ICommand ApplyInfoCommand
        {
            get => _applyInfoCommand;
            set => SetField(ref _applyInfoCommand, value);
        }

        #endregion //Properties

        #region Private Functions

        /// <summary>
        /// Re-queries the Apply command's CanExecute, so its enabled state follows Common.IsValid.
        /// </summary>
        private void OnCommonIsValidChanged(object sender, EventArgs eventArgs)
        {
            ApplyInfoCommand.RaiseCanExecuteChanged();
        }

        #endregion //Private Functions

        #region ContentViewModel<MaterialDetailsCommonViewModel> Overrides

        protected override Task OnInitializeAsync()
        {
            // Edits are made on the object Clone returns, and only Apply hands that object back to
            // the previous page.
            var common = Context.Clone();
            common.DictionarySupport = new DictionarySupport(Navigation);
            common.PricingInfoSettings.IsVisible = true;
            common.PricingInfoSettings.Navigation = Navigation;
            common.IsValidChanged += OnCommonIsValidChanged;
            Common = common;
            Common.EvaluateIsValid();

            // CanExecute is false while Common is null or invalid.
            ApplyInfoCommand = new CustomCommand(async () => {
                Common.IsValidChanged -= OnCommonIsValidChanged;
                await Navigation.NavigateBackAsync(Common);
            }, () => Common?.IsValid ?? false);

            BackCommand = new CustomCommand(async () =>
            {
                Common.IsValidChanged -= OnCommonIsValidChanged;
                await Navigation.NavigateBackAsync();
            });

            // All setup is synchronous, so a task that has already completed is returned.
            return Task.FromResult(false);
        }

        #endregion //ContentViewModel<MaterialDetailsCommonViewModel> Overrides
    }
}
