/*
 * Shows a contact list that works either as a browser or as a picker. Each rebuild first lets the
 * derived class refresh Context.Contacts. It then filters those models with a predicate built from
 * the search bar text, orders them by the selected sorting field, and wraps each one in an item
 * view model. In picker mode a "no contact" entry goes at the top, and tapping an item navigates
 * back with its model. Otherwise tapping opens the contact edit screen. NavigationData brings
 * either an order id or a contact collection into the screen.
 */
namespace NorbeVio.Content.Contacts
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using NorbeVio.Bll.Enums;
    using NorbeVio.Bll.Interfaces;
    using NorbeVio.Bll.Models;
    using NorbeVio.Bll.SharedPreferences;
    using NorbeVio.Content.Shared;
    using NorbeVio.Core.Extensions;
    using NorbeVio.Core.Helpers;
    using NorbeVio.Core.ViewModels;
    using NorbeVio.Dal.Repository.Base;
    using NorbeVio.Resource.LocalizedStrings;

    #endregion

    public abstract class ContactListViewModelBase : ListViewModel<ContactListItemTemplateViewModel, ContactListViewModelBase.NavigationData>
    {
        #region Constants

        /// <summary>
        /// Id given to the synthetic entry that picker mode inserts at the top of the list, so the
        /// model returned by NavigateBackAsync can be recognised as "no contact".
        /// </summary>
        public const int IdNoContact = -1;

        #endregion

        #region Protected Methods

        /// <summary>
        /// When true, items get no context menu, the no-contact entry is prepended and a tap
        /// returns the model instead of opening the editor.
        /// </summary>
        protected abstract bool IsPicker { get; }

        /// <summary>
        /// Forwarded into ContactEditViewModel.NavigationData when a contact is tapped outside
        /// picker mode.
        /// </summary>
        protected abstract bool CanEditContacts { get; }

        /// <summary>
        /// Re-announced through OnPropertyChanged after every rebuild of Items, so bindings read
        /// its current value.
        /// </summary>
        public abstract bool IsAddButtonVisible { get; }

        /// <summary>
        /// Runs at the start of every rebuild, before Context.Contacts is read; a null collection
        /// afterwards is replaced by an empty list.
        /// </summary>
        protected abstract void UpdateContactModels();

        #endregion

        #region Public Properties

        public ICommand SearchActivatedCommand { get; }

        #endregion

        #region Constructors

        protected ContactListViewModelBase(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager) : base(sharedPreferences, menuController, settingsManager)
        {
            SearchActivatedCommand = new CustomCommand(SearchActivated);

            // BuildSearchExpression casts SearchBarVM back to ContactListSearchBarViewModel, which
            // holds because it is only ever set here.
            SearchBarVM = new ContactListSearchBarViewModel()
            {
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ExecuteSearch,
            };

            ReloadOnSortingChanged = true;
        }

        #endregion

        #region Properties

        public override SearchBarViewModelBase SearchBarVM { get; }

        #endregion

        #region Methods

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // Builds the list right after base initialization, so the screen is populated without
            // waiting for a user action.
            await UpdateItemsAsync(false);
        }

        protected override Task UpdateItemsImplAsync()
        {
            UpdateContactModels();

            if (Context.Contacts == null)
            {
                Context.Contacts = new List<ContactModel>();
            }

            // Filtering and ordering run on the models before wrapping. ContactName falls back to
            // CustomerName when Name is null or empty, and PhoneNumbers combines Telephone and
            // Mobile using ", ".
            var items = SortContacts(Context.Contacts).Select(contact => new ContactListItemTemplateViewModel(this, contact)
            {
                ContactName = string.IsNullOrEmpty(contact.Name) ? contact.CustomerName : contact.Name,
                PhoneNumbers = StringExtensions.AddWithOptionalDelimeter(contact.Telephone, ", ", contact.Mobile),
                Email = contact.Email,
                ShowContextMenu = !IsPicker

            }).ToList();

            // Inserted after sorting, so the no-contact entry stays first whatever field or
            // direction is chosen.
            if (IsPicker)
            {
                var noContact = new ContactListItemTemplateViewModel(this, new ContactModel() { Id = IdNoContact, Name = SharedStrings.OrderWizardNoContact });
                noContact.ContactName = SharedStrings.OrderWizardNoContact;
                items.Insert(0, noContact);
            }

            // Replaces the whole collection rather than editing it, so every rebuild hands the
            // view a fresh set of items.
            Items = new System.Collections.ObjectModel.ObservableCollection<ContactListItemTemplateViewModel>(items);
            OnPropertyChanged(nameof(IsAddButtonVisible));
            return Task.FromResult(true);
        }

        #endregion

        #region Private Properties

        protected override string ListItemNamePlural => SharedStrings.ContactList_Info_Contact_Pl;

        protected override string ListItemNameSingular => SharedStrings.ContactList_Info_Contact_Si;

        #endregion

        #region Private Methods

        protected override async Task ProcessItemTappedAsync(ContactListItemTemplateViewModel obj)
        {
            await base.ProcessItemTappedAsync(obj);
            var selectedContact = obj.Model;

            // A picker hands the tapped model, which may be the no-contact placeholder, back to
            // the previous page.
            if (IsPicker)
            {
                await Navigation.NavigateBackAsync(selectedContact);
            }
            else
            {
                var parameter = new ContactEdit.ContactEditViewModel.NavigationData(selectedContact, CanEditContacts);
                await Navigation.NavigateToAsync<ContactEdit.ContactEditViewModel, ContactEdit.ContactEditViewModel.NavigationData>(parameter);
            }
        }

        /// <summary>
        /// These three fields match the cases handled in GetSortingFieldDescriptors and
        /// SortContacts.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            return new List<SortingField>()
            {
                new SortingField(SortingFieldId.ContactList_Name, SharedStrings.ContactList_Name),
                new SortingField(SortingFieldId.ContactList_Telephone, SharedStrings.ContactList_Telephone),
                new SortingField(SortingFieldId.ContactList_Email, SharedStrings.ContactList_Email)
            };
        }

        /// <summary>
        /// Maps a sorting id to the matching item view model property. An id outside the three
        /// contact fields yields an empty list.
        /// </summary>
        protected override List<Controls.FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var fieldDescriptors = new List<Controls.FieldDescriptor>();
            switch (sortingId)
            {
                case SortingFieldId.ContactList_Name:
                    fieldDescriptors.Add(new Controls.FieldDescriptor(nameof(ContactListItemTemplateViewModel.ContactName), direction, null));
                    break;
                case SortingFieldId.ContactList_Telephone:
                    fieldDescriptors.Add(new Controls.FieldDescriptor(nameof(ContactListItemTemplateViewModel.PhoneNumbers), direction, null));
                    break;
                case SortingFieldId.ContactList_Email:
                    fieldDescriptors.Add(new Controls.FieldDescriptor(nameof(ContactListItemTemplateViewModel.Email), direction, null));
                    break;
            }
            return fieldDescriptors;
        }
        
        /// <summary>
        /// Flips the navigation bar's search flag. Opening also runs the bar's own search command,
        /// while closing only clears the flag, which makes BuildSearchExpression ignore the search
        /// text.
        /// </summary>
        private Task SearchActivated()
        {
            NavigationBarVM.SearchActivated = !NavigationBarVM.SearchActivated;

            if (NavigationBarVM.SearchActivated)
            {
                NavigationBarVM.SearchActivatedCommand?.Execute(null);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Starts from an always-true predicate, so no active search or blank text keeps every
        /// contact. Otherwise the text is lowercased and split on spaces. For "Ann 555" the tokens
        /// "ann" and "555" produce eight clauses (four fields times two tokens), joined with Or, so
        /// a contact matches when any token appears in any of Name, Telephone, Mobile or Email.
        /// CustomerName is not searched.
        /// </summary>
        private Expression<Func<ContactModel, bool>> BuildSearchExpression()
        {
            Expression<Func<ContactModel, bool>> searchExpr = (item => true);

            var searchText = NavigationBarVM.SearchActivated ? ((ContactListSearchBarViewModel)SearchBarVM).SearchText : null;

            if (!string.IsNullOrWhiteSpace(searchText))
            {
                var orExprComponents = new List<Expression<Func<ContactModel, bool>>>();
                Expression<Func<ContactModel, bool>> orExpr = null;
                foreach (var searchTextPart in searchText.ToLower().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Null fields are coalesced to empty strings so ToLower and Contains can be
                    // called on them.
                    orExprComponents.Add(item => (item.Name ?? string.Empty).ToLower().Contains(searchTextPart));
                    orExprComponents.Add(item => (item.Telephone ?? string.Empty).ToLower().Contains(searchTextPart));
                    orExprComponents.Add(item => (item.Mobile ?? string.Empty).ToLower().Contains(searchTextPart));
                    orExprComponents.Add(item => (item.Email ?? string.Empty).ToLower().Contains(searchTextPart));
                }

                foreach (var expr in orExprComponents)
                {
                    orExpr = orExpr.Or(expr);
                }

                // ANDed onto the always-true start, so the result behaves like the combined OR of
                // the token clauses.
                searchExpr = searchExpr.And(orExpr);
            }

            return searchExpr;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Public so the same filter and order can be applied outside the rebuild; the search
        /// predicate is compiled and applied before any ordering.
        /// </summary>
        public IEnumerable<ContactModel> SortContacts(IEnumerable<ContactModel> entities)
        {
            var queryResult = BuildSearchExpression().Compile();
            var result = entities.Where(queryResult).ToList();
            var sortInfo = GetSortingInfo();
            var orderByExpressions = new List<OrderByExpression<ContactModel>>();
            // The sort direction is taken from the stored sorting info, the same source as the
            // sorting id.
            var ascending = SortingOrder.Ascending.Equals(sortInfo.SortingOrder);
            switch (sortInfo.SortingId)
            {
                case SortingFieldId.ContactList_Name:
                {
                    orderByExpressions.Add(new OrderByExpression<ContactModel>(c => c.Name, ascending));
                    break;
                }
                case SortingFieldId.ContactList_Telephone:
                {
                    // Sort by Telephone or mobile (in case telephone is empty)
                    orderByExpressions.Add(new OrderByExpression<ContactModel>(c => string.IsNullOrEmpty(c.Telephone) ? c.Mobile : c.Telephone, ascending));
                    break;
                }
                case SortingFieldId.ContactList_Email:
                {
                    orderByExpressions.Add(new OrderByExpression<ContactModel>(c => c.Email, ascending));
                    break;
                }
            }

            foreach (var orderByCondition in orderByExpressions)
            {
                // Each pass orders the filtered list, not the previous ordering. Since each case
                // adds a single expression, one pass gives the final order.
                entities = orderByCondition.Ascending ?
                    result.OrderBy(orderByCondition.Expression.Compile()) :
                    result.OrderByDescending(orderByCondition.Expression.Compile());
            }

            return entities;
        }

        #endregion

        #region Helper classes

        /// <summary>
        /// The protected constructor means instances are made through FromOrder or FromCustomer, or
        /// by a subclass.
        /// </summary>
        public class NavigationData
        {
            #region Constructors

            protected NavigationData()
            {
            }

            #endregion

            #region Properties

            public IEnumerable<ContactModel> Contacts { get; set; }

            public int OrderId { get; set; }

            #endregion

            #region Methods

            /// <summary>
            /// Sets only OrderId, leaving Contacts null.
            /// </summary>
            public static NavigationData FromOrder(int orderId)
            {
                return new NavigationData() { OrderId = orderId };
            }

            /// <summary>
            /// Sets only Contacts; OrderId keeps its default of zero.
            /// </summary>
            public static NavigationData FromCustomer(IEnumerable<ContactModel> contacts)
            {
                return new NavigationData() { Contacts = contacts };
            }

            #endregion
        }

        #endregion
    }
}
