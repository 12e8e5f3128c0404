/*
 * View model behind the equipment name-and-type editor. The constructor builds two validatable
 * fields with their rules and wires each field's validity changes to EvaluateIsValid.
 * OnInitializeAsync then uses the installation passed in NavigationData to load the categories and
 * seed both fields. The overall IsValid therefore follows the two fields, with the category
 * requirement dropped when no categories are available.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Resource.LocalizedStrings;
using JetBrains.Annotations;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Exceptions;

namespace NorbeVio.Shared.Equipment
{
    public class EquipmentNameAndTypeEditorViewModel : ContentViewModel<EquipmentNameAndTypeEditorViewModel.NavigationData>
    {
        /// <summary>
        /// The injected managers are services and are kept out of JSON serialization of this view
        /// model.
        /// </summary>
        [JsonIgnore]
        private readonly ICategoryManager _categoryManager;

        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        public class NavigationData
        {
            [NotNull]
            public InstallationModel Installation { get; set; }
        }

        private List<CategoryModel> _categories;

        public bool CategoryPickerIsVisible { get; private set; }

        public List<CategoryModel> Categories
        {
            get => _categories;
            private set => SetField(ref _categories, value);
        }

        public Validatable<CategoryModel> SelectedCategory { get; }
        
        public Validatable<string> EquipmentName { get; }

        public EquipmentNameAndTypeEditorViewModel(ICategoryManager categoryManager, IInstallationManager installationManager, ISettingsManager settingsManager)
        {
            _categoryManager = categoryManager;
            _settingsManager = settingsManager;

            SelectedCategory = new Validatable<CategoryModel>().AddRule(new IsNotNullOrEmptyRule<CategoryModel>());

            EquipmentName = new Validatable<string>()
                .AddRule(new IsNotNullOrEmptyRule<string>())
                .AddRule(new ListContainsValidationRule<string>(installationManager.InstallationNameExists, true));

            SelectedCategory.SubscribeValidityChange(EvaluateIsValid);
            EquipmentName.SubscribeValidityChange(EvaluateIsValid);
        }

        protected override Task OnInitializeAsync()
        {
            // The department comes from the stored settings, and the category id falls back to 0
            // when the installation has no category.
            Categories = _categoryManager.GetEquipmentCategories(_settingsManager.GetSettings().FR_Avdeling, Context.Installation?.Category?.Id ?? 0);

            // Set before the field values below, so that EvaluateIsValid reads the final
            // visibility if their validity changes trigger it.
            CategoryPickerIsVisible = Categories.Any();

            if (Context.Installation?.Category != null)
            {
                var selectedCategoryId = Context.Installation.Category.Id;
                // FirstOrDefault yields null when no loaded category matches, which leaves the
                // not-null rule to fail.
                SelectedCategory.Value = Categories.FirstOrDefault(category => category.Id == selectedCategoryId);
            }

            EquipmentName.Value = Context.Installation?.InstallationName;

            // Needed because CategoryPickerIsVisible is an auto-property that raises no change
            // notification on its own.
            OnPropertyChanged(nameof(CategoryPickerIsVisible));
            
            return Task.FromResult(false);
        }

        private void EvaluateIsValid()
        {
            // Example: with the picker hidden (no categories) and a valid name, this gives true
            // even though no category is chosen; with the picker shown and no category, it gives
            // false.
            IsValid = (SelectedCategory.IsValid || !CategoryPickerIsVisible) && EquipmentName.IsValid;
        }
    }
}
