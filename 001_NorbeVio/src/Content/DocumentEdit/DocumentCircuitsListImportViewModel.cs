/*
 * Shows the circuit lists handed over in the navigation data as tappable items. On a tap it builds
 * a new circuit-list document from the chosen entry and opens it in the document details screen.
 * Items are built directly from Context.Circuits rather than fetched from a service, so each
 * reload rebuilds the same list. The order id from the same navigation data is passed on to the
 * details screen.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.CircuitList;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Syncfusion.DataSource.Extensions;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Content.DocumentEdit
{
    /// <summary> View model for document circuits import list view. </summary>
    public class DocumentCircuitsListImportViewModel : ListViewModel<DocumentCircuitsListImportItemViewModel, DocumentCircuitsListImportViewModel.NavigationData>
    {
        #region NavigationData class

        /// <summary>
        /// Carries the order id and the circuit lists to show into this screen; Circuits can only
        /// be set through the constructor.
        /// </summary>
        public class NavigationData
        {
            #region Properties

            public int OrderId { get; set; }

            public GetCircuitListsXmlModel Circuits { get; private set; }
            #endregion

            #region Methods

            public NavigationData(int orderId, GetCircuitListsXmlModel circuits)
            {
                OrderId = orderId;
                Circuits = circuits;
            }
            #endregion
        }
        #endregion

        #region Fields

        private readonly IDocumentManager _documentManager;
        #endregion

        #region Properties
        protected override string ListItemNamePlural { get; }

        protected override string ListItemNameSingular { get; }
        #endregion

        #region Methods

        public DocumentCircuitsListImportViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IDocumentManager documentManager)
            : base(
                sharedPreferences,
                menuController,
                settingsManager)
        {
            _documentManager = documentManager;
            // Sorting changes trigger a reload, which here rebuilds Items from Context.
            ReloadOnSortingChanged = true;
            NavigationBarVM.CanGoBack = true;
            NavigationBarVM.Title = SharedStrings.DocumentsList_ImportCircuitListTitle;
        }

        /// <summary>
        /// Returns null, so list items get no per-item menu parameters.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(DocumentCircuitsListImportItemViewModel itemViewModel) {
	        return null;
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // The list is filled only after base initialization has finished.
            await UpdateItemsAsync(false);
        }

        protected override Task UpdateItemsImplAsync()
        {
            // Each circuit becomes one item, in source order; Context, Circuits and CircuitList
            // must all be set before this runs.
            Items = Context.Circuits.CircuitList.Select(circuit => new DocumentCircuitsListImportItemViewModel(this, circuit)).ToObservableCollection();
            return Task.FromResult(false);
        }

        protected override async Task ProcessItemTappedAsync(DocumentCircuitsListImportItemViewModel obj)
        {
            await base.ProcessItemTappedAsync(obj);
            // Items built from a null model produce no document and no navigation.
            if (obj.CircuitListModel != null)
            {
                // The returned bytes are the new document's content; they are handed to the
                // details screen rather than saved here.
                var documentByteArray = _documentManager.CreateNewCircuitlist(obj.CircuitListModel);

                // These parameters tie the new bytes to the navigation data's order id and mark
                // them as a circuit-list document.
                var docParams = SingleDocumentDetailsParameters.CreateParameters(Context.OrderId, DocumentType.CircuitList, documentByteArray, 0, null, 0, true);
                await Navigation.NavigateToAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(docParams);
            }
        }
        #endregion
    }
}
