/*
 * Base view model for editing one checklist item's state. Init stores the item, remembers its
 * starting State so RestoreState can put it back, and builds the scan command. Subclasses write
 * Item.State and raise StateChanged with a flag that tells listeners whether to move on to the
 * next item. HandleResponseUpdateModel passes an update response and the current item to the
 * delegate given at construction. A scan raises the async Scanned event, and its result comes back
 * through ScanCompleted, which does nothing here; each subclass constructor turns on one
 * ContentType visibility flag.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Models;
using NorbeVio.Content.CommonItemContent.StateBehaviors;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.ChecklistItemDetails.States
{
	public class BaseChecklistItemStateViewModel : ViewModelBase
	{
		/// <summary>
		/// Captured in Init and written back to Item.State by RestoreState.
		/// </summary>
		private string _initialState;
		private readonly Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> _handleModelStateChange;

		public event EventHandler<bool> StateChanged;
		public event AsyncEventHandler Scanned;

		protected CommonItemContentItemModel Item { get; set; }

		public ICommand ScanCommand { get; set; }

		public bool IsEnabled { get; set; }

		public bool ContentTypeRadioButtonIsVisible { get; set; }
		public bool ContentTypePickerIsVisible { get; set; }
		public bool ContentTypeTextIsVisible { get; set; }
		public bool ContentTypeNumericIsVisible { get; set; }
		public bool ContentTypeDateIsVisible { get; set; }

		/// <summary>
		/// Calls the two-argument constructor with isEnabled set to true.
		/// </summary>
		public BaseChecklistItemStateViewModel(Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> handleModelStateChange) : this(true, handleModelStateChange)
		{
		}

		public BaseChecklistItemStateViewModel(bool isEnabled, Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> handleModelStateChange)
		{
			IsEnabled = isEnabled;
			_handleModelStateChange = handleModelStateChange;
		}

		/// <summary>
		/// Must run before RestoreState, ClearState or HandleResponseUpdateModel, which all use the
		/// Item set here; ScanCommand stays null until this runs.
		/// </summary>
		public virtual void Init(CommonItemContentItemModel checklistItem)
		{
			Item = checklistItem;
			_initialState = checklistItem.State;

			ScanCommand = new CustomCommand(async () => await OnScanCommand());
		}

		protected virtual void OnStateChanged(bool goToNextItem = true)
		{
			StateChanged?.Invoke(this, goToNextItem);
		}

		protected Task<bool> HandleResponseUpdateModel(CommonItemUpdateResponseModel updateResponseModel)
		{
			return _handleModelStateChange.Invoke(updateResponseModel, Item);
		}

		/// <summary>
		/// With no subscribers this completes at once; otherwise it awaits the task the handler
		/// invocation returns.
		/// </summary>
		public async Task OnScanCommand()
		{
			if (Scanned != null)
			{
				await Scanned.Invoke(this, EventArgs.Empty);
			}
		}

		public virtual void RestoreState()
		{
			Item.State = _initialState;
		}

		public virtual void ClearState()
		{
			Item.State = string.Empty;
		}

		public virtual void ScanCompleted(ScanResult result)
		{
		}

		public virtual void ReloadMeasuringValue()
		{
		}

		public virtual void ReloadDiscrepancy()
		{
		}

		public virtual void ReloadAdditionalInfo()
		{
		}

		public virtual void OnUnsubscribe()
		{
		}
	}
}
