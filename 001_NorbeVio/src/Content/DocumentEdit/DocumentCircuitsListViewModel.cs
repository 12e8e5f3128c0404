/*
 * Shows a document's circuits as a list and keeps their CircuitNo values consistent as rows are
 * dragged, added, copied, inserted, edited or deleted. Add, copy, insert-after and tap all
 * navigate to DocumentCircuitDetailsViewModel. The edited circuit comes back through
 * ReactivateAsync, which applies it to Context.Circuits.Circuit according to its mode. The fields
 * _currentlyEditedItem and _originalItemForCopy carry the target row across that round trip. Drops
 * and returned results are saved through Context.SaverToDatabase and Items is then rebuilt, while
 * a delete saves and removes only the one row.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.CircuitList;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Timer;
using NorbeVio.Core.ViewModels;
using NorbeVio.Converters;
using NorbeVio.Resource.LocalizedStrings;
using Syncfusion.DataSource.Extensions;

namespace NorbeVio.Content.DocumentEdit
{
    [MasterViewModel]
    public class DocumentCircuitsListViewModel : ListViewModel<DocumentCircuitsListItemViewModel, DocumentCircuitsListViewModel.NavigationData>, IAcceptsResult<DocumentCircuitDetailsViewModel.ScreenResult>
    {
        /// <summary>
        /// We need to handle it in the IAcceptsResult interface implementation,
        /// hence i am saving the inner model right here.
        /// </summary>
        private Circuit _currentlyEditedItem;
        /// <summary>
        /// The row a copy or insert-after started from. It sets the new circuit's number, its
        /// insert position and the Copy mode passed to the details screen.
        /// </summary>
        private DocumentCircuitsListItemViewModel _originalItemForCopy;
        /// <summary>
        /// CircuitNo to select the next time Items is replaced. OnItemsChanged clears it after one
        /// use.
        /// </summary>
        private string _itemToBeSelectedAfterRefresh;
        private bool _isEditMode;

        public bool IsEditMode
        {
            get => _isEditMode;
            set => SetField(ref _isEditMode, value);
        }

        public ICommand AddNewCircuitCommand { get; }
        public ICommand ItemDropCommand { get; }

        public DocumentCircuitsListViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            Bll.Interfaces.ISettingsManager settingsManager,
            TimerMenuController timerMenuController) : base(sharedPreferences, menuController, settingsManager)
        {
            NavigationBarVM.Title = SharedStrings.DocumentCircuitsList_Title;
            NavigationBarVM.CanGoBack = true;
            NavigationBarVM.ShowTimerButton = true;
            NavigationBarVM.ShowTimerCommand = timerMenuController.GetTimerMenuCommand();

            ReloadOnSortingChanged = true;

            AddNewCircuitCommand = new CustomCommand(() =>
            {
                // A copy or insert left by cancelling must not turn this plain add into a copy.
                _originalItemForCopy = null;
                return AddNewCircuitCommandHandler();
            });
            ItemDropCommand = new CustomCommand<ListItemDraggingInfo>(ItemDropCommandHandler);
        }

        private Task ItemDropCommandHandler(ListItemDraggingInfo draggingInfo)
        {
            if (draggingInfo == null)
            {
                return Task.CompletedTask;
            }

            // The numbers are captured in list order before the move so they can be handed back by
            // position afterwards.
            var circuits = Context.Circuits.Circuit;
            var circuitNumbers = circuits.Select(item => item.CircuitNo).ToList();

            circuits.MoveTo(draggingInfo.OldIndex, draggingInfo.NewIndex);

            // Each slot keeps its old number and the moved circuits take it on. With A, B, C
            // numbered 1, 2, 3 and A dragged from 0 to 2, the order B, C, A gets 1, 2, 3.
            for (var i = 0; i < circuits.Count; i++)
            {
                circuits[i].CircuitNo = circuitNumbers[i];
            }

            Context.SaverToDatabase();

            UpdateItems(false);
            return Task.CompletedTask;
        }

        private async Task AddNewCircuitCommandHandler(Circuit copyFrom = null)
        {
            // A copy starts from a clone, so the source circuit stays untouched until
            // ReactivateAsync inserts the result. A new circuit defaults to characteristic C.
            var circuit = copyFrom?.Clone() ?? new Circuit
            {
                ProtectionCharacteristic = "C"
            };

            if (_originalItemForCopy == null)
            {
                // A plain add numbers after the last row: an empty list gives "1", and a last
                // SortingNumber of 7 gives "8".
                circuit.CircuitNo = ((Items.LastOrDefault()?.SortingNumber ?? 0) + 1).ToString();
            }
            else
            {
                // Copy and insert take the number right after the source row, which can equal the
                // next row's number. FixCircuitNoValues resolves that when the result returns.
                circuit.CircuitNo = (_originalItemForCopy.SortingNumber + 1).ToString();
            }

            var parameters = new DocumentCircuitDetailsViewModel.NavigationData(circuit, false)
            {
                Mode = _originalItemForCopy == null ? DocumentCircuitDetailsViewModel.NavigationData.EditMode.Add : DocumentCircuitDetailsViewModel.NavigationData.EditMode.Copy
            };

            await Navigation.NavigateToAsync<DocumentCircuitDetailsViewModel, DocumentCircuitDetailsViewModel.NavigationData>(parameters);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // A locked document opens the list read-only.
            IsEditMode = !Context.IsLocked;

            await UpdateItemsAsync(false);
        }

        protected override void OnItemsChanged(ObservableCollection<DocumentCircuitsListItemViewModel> oldValue, ObservableCollection<DocumentCircuitsListItemViewModel> newValue)
        {
            // UpdateItemsImplAsync replaces the whole collection, so the selection is restored
            // here by number after ReactivateAsync has recorded it.
            if (_itemToBeSelectedAfterRefresh != null)
            {
                SelectedItem = Items.FirstOrDefault(item => item.Number == _itemToBeSelectedAfterRefresh);
                _itemToBeSelectedAfterRefresh = null;
            }
        }

        protected override Task UpdateItemsImplAsync()
        {
            // A fresh row view model per circuit, in list order, so the circuit list alone decides
            // the displayed order.
            Items = Context.Circuits.Circuit.Select(circuit => new DocumentCircuitsListItemViewModel(this, circuit)).ToObservableCollection();
            return Task.FromResult(false);
        }

        protected override string ListItemNamePlural { get; }

        protected override string ListItemNameSingular { get; }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, DocumentCircuitsListItemViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);

            switch (menuItem.MenuId)
            {
                case MenuItemModelId.DocumentCircuitsListItemCopy:
                    // Copy and insert-after both record the source row and both return in Copy
                    // mode. Copy passes a clone of the source circuit, while insert-after starts
                    // from a blank circuit.
                    _originalItemForCopy = model;
                    await AddNewCircuitCommandHandler(model.InnerModel.Clone());
                    break;

                case MenuItemModelId.DocumentCircuitsInsertAfter:
                    _originalItemForCopy = model;
                    await AddNewCircuitCommandHandler();
                    break;

                case MenuItemModelId.DocumentCircuitsListItemDelete:
                    var result = await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry, null, SharedStrings.Yes, SharedStrings.No);
                    if (result)
                    {
                        // The circuit is found by number, so the first circuit with a matching
                        // CircuitNo is removed. If none matches, nothing is saved or removed from
                        // the list.
                        var item = Context.Circuits.Circuit.FirstOrDefault(circuit => circuit.CircuitNo == model.Number);
                        if (item != null)
                        {
                            Context.Circuits.Circuit.Remove(item);
                            Context.SaverToDatabase();

                            await RemoveItem(model);
                        }
                    }

                    break;
            }
        }

        protected override MenuParameters GetListItemMenuParameters(DocumentCircuitsListItemViewModel itemViewModel)
        {
            return new MenuParameters(MenuId.DocumentCircuitsListItemContextMenu, true);
        }

        protected override async Task ProcessItemTappedAsync(DocumentCircuitsListItemViewModel obj)
        {
            await base.ProcessItemTappedAsync(obj);

            // The tapped row must match a circuit by CircuitNo, or First throws. The circuit
            // itself, not a clone, is remembered for the write-back in ReactivateAsync.
            var circuit = Context.Circuits.Circuit.First(c => c.CircuitNo == obj.Number);
            _currentlyEditedItem = circuit;

            // Passing IsLocked lets the details screen open read-only for locked documents.
            var parameters = new DocumentCircuitDetailsViewModel.NavigationData(circuit, Context.IsLocked)
            {
                Mode = DocumentCircuitDetailsViewModel.NavigationData.EditMode.Edit
            };

            await Navigation.NavigateToAsync<DocumentCircuitDetailsViewModel, DocumentCircuitDetailsViewModel.NavigationData>(parameters);
        }

        public async Task ReactivateAsync(DocumentCircuitDetailsViewModel.ScreenResult result)
        {
            if (result == null)
            {
                return;
            }

            if (result.Mode == DocumentCircuitDetailsViewModel.NavigationData.EditMode.Edit)
            {
                // Edit writes the returned values into the same Circuit instance, so its list
                // position is kept. Without a remembered target, the result is dropped.
                if (_currentlyEditedItem == null)
                {
                    return;
                }

                _currentlyEditedItem.CableLength = result.CircuitModel.CableLength;
                _currentlyEditedItem.CableRefInst = result.CircuitModel.CableRefInst;
                _currentlyEditedItem.CableSize = result.CircuitModel.CableSize;
                _currentlyEditedItem.CircuitNo = result.CircuitModel.CircuitNo;
                _currentlyEditedItem.Description = result.CircuitModel.Description;
                _currentlyEditedItem.EarthLeakageBreakerDropOutCurrent = result.CircuitModel.EarthLeakageBreakerDropOutCurrent;
                _currentlyEditedItem.ProtectionCharacteristic = result.CircuitModel.ProtectionCharacteristic;
                _currentlyEditedItem.ProtectionNominalCurrent = result.CircuitModel.ProtectionNominalCurrent;
                _currentlyEditedItem.ProtectionType = result.CircuitModel.ProtectionType;
                _currentlyEditedItem.TerminalStrip = result.CircuitModel.TerminalStrip;
                _currentlyEditedItem.Description = result.CircuitModel.Description;

                _currentlyEditedItem = null;
            }
            else if (result.Mode == DocumentCircuitDetailsViewModel.NavigationData.EditMode.Copy)
            {
                if (_originalItemForCopy == null)
                {
                    return;
                }

                // The result goes right after the source circuit, which is found by reference
                // through InnerModel.
                var i = Context.Circuits.Circuit.IndexOf(_originalItemForCopy.InnerModel);
                Context.Circuits.Circuit.Insert(i + 1, result.CircuitModel);

                _originalItemForCopy = null;
            }
            else
            {
                // Any other mode, such as Add, appends the circuit to the end.
                Context.Circuits.Circuit.Add(result.CircuitModel);
            }

            // Renumbering runs before the selection is recorded, so the row is selected by its
            // final number.
            FixCircuitNoValues(Context.Circuits.Circuit);

            _itemToBeSelectedAfterRefresh = result.CircuitModel.CircuitNo;
            Context.SaverToDatabase();

            await UpdateItemsAsync(false);
        }

        /// <summary>
        /// Walks the circuits in order and lets the first holder of each number keep it. A later
        /// duplicate gets the first unused number above the first digit run in it, or, without
        /// digits, its text plus _1, _2 and so on. Inserting "5" ahead of existing "5" and "6"
        /// renames those to "6" and then "7", since only earlier numbers count as used.
        /// </summary>
        private void FixCircuitNoValues(System.Collections.Generic.List<Circuit> circuits)
        {
            var intRegex = new Regex("[0-9]+");
            var usedSet = new System.Collections.Generic.HashSet<string>();

            foreach (var circuit in circuits)
            {
                if (usedSet.Contains(circuit.CircuitNo))
                {
                    string newCircuitNo;
                    var match = intRegex.Match(circuit.CircuitNo);
                    // Only the digits are kept, so a duplicate "L2" becomes "3". A digit run too
                    // long for int fails TryParse and takes the suffix branch.
                    if (match.Success && int.TryParse(match.Value, out var intValue))
                    {
                        do
                        {
                            ++intValue;
                            newCircuitNo = intValue.ToString();
                        } while (usedSet.Contains(newCircuitNo));
                    }
                    else
                    {
                        var i = 0;
                        do
                        {
                            ++i;
                            newCircuitNo = circuit.CircuitNo + "_" + i;
                        } while (usedSet.Contains(newCircuitNo));
                    }

                    circuit.CircuitNo = newCircuitNo;
                }

                usedSet.Add(circuit.CircuitNo);
            }
        }

        /// <summary>
        /// What the list works on: the circuit list, edited in place, the lock flag and a callback
        /// that persists the document. The callback's return value is not used here.
        /// </summary>
        public class NavigationData
        {
            public CircuitList Circuits { get; }
            public bool IsLocked { get; }
            public Func<DocumentModel> SaverToDatabase { get; }

            public NavigationData(CircuitList circuits, bool isLocked, Func<DocumentModel> saverToDatabase)
            {
                Circuits = circuits;
                IsLocked = isLocked;
                SaverToDatabase = saverToDatabase;
            }
        }

        public class ScreenResult
        {
        }
    }
}
