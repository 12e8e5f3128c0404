using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.OrderDetails.Categories
{
    /// <summary>
    /// View model for the screen that edits the main and two extra categories of an order or quote;
    /// loading and saving go through the context, which decides which record is touched.
    /// </summary>
    public class CategoriesCommonViewModel : ContentViewModel<ICategoriesCommonContext>
    {
        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        [JsonIgnore]
        private readonly ICategoryManager _categoryManager;

        private readonly ISettingsManager _settingsManager;

        private string _categoryTitle;
        private string _extra1CategoryTitle;
        private string _extra2CategoryTitle;
        private List<CategoryModel> _categories;
        private List<CategoryModel> _extra1Categories;
        private List<CategoryModel> _extra2Categories;
        private List<CategoryModel> _topCategories;
        private CategoryModel _selectedCategory;
        private CategoryModel _selectedExtra1Category;
        private CategoryModel _selectedExtra2Category;
        private string _selectedCategoryPlaceholder;
        private string _selectedExtra1CategoryPlaceholder;
        private string _selectedExtra2CategoryPlaceholder;


        #region Binding Properties

        public string CategoryTitle
        {
            get => _categoryTitle;
            set => SetField(ref _categoryTitle, value);
        }

        public string Extra1CategoryTitle
        {
            get => _extra1CategoryTitle;
            set => SetField(ref _extra1CategoryTitle, value);
        }

        public string Extra2CategoryTitle
        {
            get => _extra2CategoryTitle;
            set => SetField(ref _extra2CategoryTitle, value);
        }

        public List<CategoryModel> Categories
        {
            get => _categories;
            set => SetField(ref _categories, value);
        }

        public List<CategoryModel> Extra1Categories
        {
            get => _extra1Categories;
            set => SetField(ref _extra1Categories, value);
        }

        public List<CategoryModel> Extra2Categories
        {
            get => _extra2Categories;
            set => SetField(ref _extra2Categories, value);
        }

        public List<CategoryModel> TopCategories
        {
            get => _topCategories;
            set => SetField(ref _topCategories, value);
        }

        public CategoryModel SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                if (SetField(ref _selectedCategory, value))
                {
                    OnPropertyChanged(nameof(SelectedCategoryIsValid));
                    EvaluateIsValid();
                }
            }
        }

        public string SelectedCategoryPlaceholder
        {
            get => _selectedCategoryPlaceholder;
            set => SetField(ref _selectedCategoryPlaceholder, value);
        }

        public string SelectedExtra1CategoryPlaceholder
        {
            get => _selectedExtra1CategoryPlaceholder;
            set => SetField(ref _selectedExtra1CategoryPlaceholder, value);
        }

        public string SelectedExtra2CategoryPlaceholder
        {
            get => _selectedExtra2CategoryPlaceholder;
            set => SetField(ref _selectedExtra2CategoryPlaceholder, value);
        }

        public CategoryModel SelectedExtra1Category
        {
            get => _selectedExtra1Category;
            set
            {
                if (SetField(ref _selectedExtra1Category, value))
                {
                    OnPropertyChanged(nameof(SelectedExtra1CategoryIsValid));
                    EvaluateIsValid();
                }
            }
        }

        public CategoryModel SelectedExtra2Category
        {
            get => _selectedExtra2Category;
            set
            {
                if (SetField(ref _selectedExtra2Category, value))
                {
                    OnPropertyChanged(nameof(SelectedExtra2CategoryIsValid));
                    EvaluateIsValid();
                }
            }
        }

        public bool HasExtra1Categories => CollectionHasItems(Extra1Categories);

        public bool HasExtra2Categories => CollectionHasItems(Extra2Categories);

        public bool HasCategories => CollectionHasItems(Categories);

        public bool SelectedCategoryIsValid => SelectedItemIsValid(SelectedCategory);

        public bool SelectedExtra1CategoryIsValid => SelectedItemIsValid(SelectedExtra1Category);

        public bool SelectedExtra2CategoryIsValid => SelectedItemIsValid(SelectedExtra2Category);

        public bool IsEditable { get; private set; }


        /// <summary>
        /// Order of checks matters: no real categories or a read-only context disables editing
        /// before wizard mode or the role settings are consulted, so wizard mode never overrides
        /// read-only.
        /// </summary>
        private bool IsCategoryEnabled(bool hasCategories, AllowPDAToEditCategoryEnum allowPDAToEditOrderCategory, bool legacyEditAllowed)
        {
            if (!hasCategories || Context.IsReadOnly)
            {
                return false;
            }
            if (Context.Mode == CategoryControlMode.WizardMode)
            {
                return true;
            }

            // The participant and in-charge flags come from the context's model, so for a quote
            // context both are always true and every role setting lets the user edit.
            var categoriesModel = Context.LoadModel();

            switch (allowPDAToEditOrderCategory)
            {
                case AllowPDAToEditCategoryEnum.AllParticipants:
                    return true;
                case AllowPDAToEditCategoryEnum.MainParticipant:
                    return categoriesModel.IsMainParticipant;
                case AllowPDAToEditCategoryEnum.OfficialInCharge:
                    return categoriesModel.IsOfficialInCharge;
                default:
                    // categories is enabled if there are valid categories and the user can edit
                    return legacyEditAllowed;
            }
        }

        public bool IsOrderCategoryEnabled
        {
            get
            {
                var settings = _settingsManager.GetSettings();
                // Main category uses the Category1 settings, extra 1 uses Category0 and extra 2
                // uses Category999; keep these pairs matched with the labels in SetCategoryTitles.
                return IsCategoryEnabled(HasCategories, settings.AllowPDAToEditMainOrderCategory, settings.Category1_EditAllowed);
            }
        }

        public bool IsExtra1CategoryEnabled
        {
            get
            {
                var settings = _settingsManager.GetSettings();
                return IsCategoryEnabled(HasExtra1Categories, settings.AllowPDAToEditExtraOrderCategory1, settings.Category0_EditAllowed);
            }
        }

        public bool IsExtra2CategoryEnabled
        {
            get
            {
                var settings = _settingsManager.GetSettings();
                return IsCategoryEnabled(HasExtra2Categories, settings.AllowPDAToEditExtraOrderCategory2, settings.Category999_EditAllowed);
            }
        }

        /// <summary>
        /// Decides in OnInitializeAsync whether OkCommand is created at all; when all three are
        /// disabled the screen is view-only and OkCommand stays null.
        /// </summary>
        public bool IsEditableAtLeastOne => IsOrderCategoryEnabled || IsExtra1CategoryEnabled || IsExtra2CategoryEnabled;

        public ICommand CancelCommand { get; }

        public ICommand OkCommand { get; private set; }


        #endregion


        public CategoriesCommonViewModel(IOrderManager orderManager, ICategoryManager categoryManager, ISettingsManager settingsManager)
        {
            _orderManager = orderManager;
            _categoryManager = categoryManager;
            _settingsManager = settingsManager;

            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
        }

        protected override Task OnInitializeAsync()
        {
            SetCategoryTitles();
            SetCategories();

            var categoriesModel = Context.LoadModel();

            SetupPreselectedCategories(categoriesModel);

            // Easiest way to handle this, is by having the content load up and then evaluate its startup properties first,
            // then let the Database load in values and calculate these properties to allow property changed
            OnPropertyChanged(nameof(IsOrderCategoryEnabled));
            // These getters are computed and raise no change events themselves, so they must be
            // raised by hand once the categories and selections are loaded.
            OnPropertyChanged(nameof(IsExtra1CategoryEnabled));
            OnPropertyChanged(nameof(IsExtra2CategoryEnabled));
            OnPropertyChanged(nameof(IsEditableAtLeastOne));
            OnPropertyChanged(nameof(HasCategories));
            OnPropertyChanged(nameof(HasExtra1Categories));
            OnPropertyChanged(nameof(HasExtra2Categories));

            // Preselection already calls EvaluateIsValid through the setters, but only when a
            // value changes; a null match leaves the field unchanged, so validity is evaluated
            // once more here.
            EvaluateIsValid();

            if (IsEditableAtLeastOne)
            {
                // The command is enabled only while IsValid holds, and the IsValidChanged handler
                // re-queries that whenever validation flips.
                OkCommand = new CustomCommand(async () => await ExecuteOkCommand(), () => IsValid);
                OnPropertyChanged(nameof(OkCommand));

                IsValidChanged += (sender, args) => OkCommand.RaiseCanExecuteChanged();
            }

            return Task.FromResult(false);
        }


        private void SetCategoryTitles()
        {
            // An empty configured label falls back to the localized default text.
            CategoryTitle = _settingsManager.GetSettings().Category1Label.CoalesceEmpty(SharedStrings.Common_Category);
            Extra1CategoryTitle = _settingsManager.GetSettings().Category0Label.CoalesceEmpty(SharedStrings.Categories_Extra1);
            Extra2CategoryTitle = _settingsManager.GetSettings().Category999Label.CoalesceEmpty(SharedStrings.Categories_Extra2);
        }

        private void SetCategories()
        {
            Categories = _categoryManager.GetCategoriesForNewOrder();
            Extra1Categories = _categoryManager.GetExtra1CategoriesForNewOrder();
            Extra2Categories = _categoryManager.GetExtra2CategoriesForNewOrder();

            // The "none" entry is appended after the real categories, so it appears last in each
            // list. All three lists share the same instance, which SelectedItemIsValid compares by
            // reference.
            TopCategories = new List<CategoryModel> { new CategoryModel(SharedStrings.Common_OptionNone) };

            Categories.AddRange(TopCategories);
            Extra1Categories.AddRange(TopCategories);
            Extra2Categories.AddRange(TopCategories);
        }


        /// <summary>
        /// Checks whether the passed on categories collection has any elements inside it that has an ID greater than 0.
        /// </summary>
        /// <param name="categoryCollection">A collection of categories to check whether they have any elements greater than 0 in them.</param>
        /// <returns>Whether the collection has at least one element with an ID greater than 0.</returns>
        private bool CollectionHasItems(List<CategoryModel> categoryCollection)
        {
            // Only IDs above 0 count, so a list holding just the "none" entry (whose ID is
            // presumably not positive) reports no items and leaves that category disabled.
            return categoryCollection != null && categoryCollection.Any(model => model.Id > 0);
        }

        /// <summary>
        /// Checks whether the passed in category model is valid, where a model isn't valid when it's null or when it's the "none" entry, whereas a 
        /// valid category will return true.
        /// </summary>
        /// <param name="selectedItem">The selected item that determines whether it is valid or not.</param>
        /// <returns>Whether the selected item is valid or not, whereas null is false and the "none" entry is also false.</returns>
        private bool SelectedItemIsValid(CategoryModel selectedItem)
        {
            // Reference comparison against the shared "none" instance; a different object with the
            // same ID would count as valid.
            return selectedItem != null && selectedItem != TopCategories.FirstOrDefault();
        }

        /// <summary>
        /// Preselects the categories by finding the appropriate matching categories and assigning the matching models, as well as placeholders.
        /// </summary>
        /// <param name="categoriesModel"></param>
        private void SetupPreselectedCategories(CategoriesModel categoriesModel)
        {
            // find a matching category
            SelectedCategory = Categories.FirstOrDefault(c => c.Id == categoriesModel.DefaultCategory);
            // When the stored ID matches no entry the selection stays null, so in wizard mode the
            // stored category's name is shown as a placeholder instead.
            SelectedCategoryPlaceholder = SetPlaceholderForCategoryIfEmpty(SelectedCategory, categoriesModel.DefaultCategory);

            SelectedExtra1Category = Extra1Categories.FirstOrDefault(c => c.Id == categoriesModel.Extra1Category);
            SelectedExtra1CategoryPlaceholder = SetPlaceholderForCategoryIfEmpty(SelectedExtra1Category, categoriesModel.Extra1Category);

            SelectedExtra2Category = Extra2Categories.FirstOrDefault(c => c.Id == categoriesModel.Extra2Category);
            SelectedExtra2CategoryPlaceholder = SetPlaceholderForCategoryIfEmpty(SelectedExtra2Category, categoriesModel.Extra2Category);
        }


        /// <summary>
        /// In here, we're going to assign the placeholder that's going to be used in the renderer for the labels being used in the category renderers.
        /// </summary>
        /// <param name="model">The category that's going to be checked if it isn't null.</param>
        /// <param name="categoryId">The category used to get the placeholder if the <see cref="CategoryModel"/> is null.</param>
        /// <returns>A placeholder string that labels can use for the category renderers.</returns>
        private string SetPlaceholderForCategoryIfEmpty(CategoryModel model, int categoryId)
        {
            // if there is no matching entry, set placeholder (only in wizard mode), specifying the stored category as placeholder teext, otherwise keep the control empty
            if (model == null && Context.Mode == CategoryControlMode.WizardMode)
            {
                // Falls back to the "unknown" text when the stored ID is not a known category
                // either.
                return _categoryManager.GetCategory(categoryId)?.DisplayName ?? SharedStrings.Unknown;
            }
            return null;
        }



        /// <summary>
        /// Evaluates if the categories page should have validation checks enabled/disabled.
        /// </summary>
        private void EvaluateIsValid()
        {
            // A disabled category never blocks saving; only enabled ones need a real selection, so
            // choosing "none" on an enabled category keeps OK disabled.
            bool mainCategoryIsValid = !IsOrderCategoryEnabled || SelectedCategoryIsValid;
            bool extra1CategoryIsValid = !IsExtra1CategoryEnabled || SelectedExtra1CategoryIsValid;
            bool extra2CategoryIsValid = !IsExtra2CategoryEnabled || SelectedExtra2CategoryIsValid;

            IsValid = (mainCategoryIsValid && extra1CategoryIsValid && extra2CategoryIsValid);
        }


        /// <summary>
        /// Re-assigns the <see cref="CategoryModel"/> to the Id's if the controls are editable, then assigns them to the context to save them.
        /// </summary>
        private async Task ExecuteOkCommand()
        {
            if (IsValid)
            {
                var categoriesModel = Context.LoadModel();

                // Don't directly feed the IDs into the context, because they are bound to the visibility of the views, which are often not visible
                var defaultCategory = categoriesModel?.DefaultCategory ?? 0;
                // Id is an int, so the null test only fails when nothing is selected.
                if (IsOrderCategoryEnabled && SelectedCategory?.Id != null)
                {
                    defaultCategory = SelectedCategory.Id;
                }

                int extra1Category = categoriesModel?.Extra1Category ?? 0;
                if (IsExtra1CategoryEnabled && SelectedExtra1Category?.Id != null)
                {
                    extra1Category = SelectedExtra1Category.Id;
                }

                int extra2Category = categoriesModel?.Extra2Category ?? 0;
                if (IsExtra2CategoryEnabled && SelectedExtra2Category?.Id != null)
                {
                    extra2Category = SelectedExtra2Category.Id;
                }

                // The role flags are copied unchanged; only the three IDs are edited here. This
                // line reads categoriesModel directly, unlike the null-guarded reads above.
                var model = new CategoriesModel(defaultCategory, extra1Category, extra2Category, categoriesModel.IsMainParticipant, categoriesModel.IsOfficialInCharge);
                Context.SaveModel(model, _orderManager);

                // Returns this view model to the previous page so it can read the confirmed
                // selections.
                await Navigation.NavigateBackAsync<CategoriesCommonViewModel>(this);
            }
        }
    }
}
