/*
 * Presents the shared contact list as a picker, with a view that only loads its compiled XAML. Its
 * view model reuses the contact list base but turns on picker mode, turns off contact editing,
 * hides the add button and supplies no item menu parameters. After the base initialization it sets
 * a picker-specific title.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Shared;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Contacts.ContactPicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPickerView : StackLayout
    {
        public ContactPickerView()
        {
            InitializeComponent();
        }
    }

    public class ContactPickerViewModel : ContactListViewModelBase
    {
        protected override bool IsPicker => true;

        protected override bool CanEditContacts => false;

        public override bool IsAddButtonVisible => false;

        public ContactPickerViewModel
        (
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager
        )
        : base
        (
            sharedPreferences, menuController, settingsManager
        )
        {
        }

        protected override async Task OnInitializeAsync()
        {
            // The title is assigned only after the base initialization has finished.
            await base.OnInitializeAsync();

            Title = SharedStrings.ContactList_PickerTitle;
        }

        /// <summary>
        /// Returns null for every item instead of building menu parameters.
        /// </summary>
        protected override NorbeVio.Bll.Models.MenuParameters GetListItemMenuParameters(ContactListItemTemplateViewModel itemViewModel) => null;

        protected override void UpdateContactModels()
        {
            // Intentionally blank.
        }
    }
}
