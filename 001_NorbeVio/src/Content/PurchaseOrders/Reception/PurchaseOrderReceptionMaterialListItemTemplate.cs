/*
 * Represents one row in the purchase-order reception list and wraps a PurchaseOrderItemModel. The
 * row holds the outstanding amount (Quantity minus RestAntall) and a user-adjustable
 * AdjustedQuantity, and derives a status icon, a flag for showing the adjustment, and a display
 * string from them. Setters re-derive these only when a value actually changes, and the
 * constructor recomputes them explicitly at the end. Checking a row notifies the parent's info
 * bar, and the change-quantity command hands the row to the parent's value picker.
 */
using System;
using System.Windows.Input;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.PurchaseOrders.Reception
{
	public class PurchaseOrderReceptionMaterialListItemTemplate : BaseListItemViewModel
	{
		/// <summary>
		/// The parent list receives selection changes and opens the value picker for this row.
		/// </summary>
		private readonly PurchaseOrderReceptionMaterialListViewModel _parent;
		private bool _isChecked;
		private PurchaseOrderItemModel _model;
		private string _statusIcon;
		private double _amountToReceive;
		private string _amountToReceiveString;
		private double _adjustedQuantity;
		private string _itemNumber;
		private string _description;
		private bool _isAdjustedQuantityVisible;
		private bool _isStoreMovements;

		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				// The parent is notified only on a real change of the check state.
				if (SetField(ref _isChecked, value)) _parent.UpdateInfoBarForSelected();
			}
		}

		public PurchaseOrderItemModel Model
		{
			get { return _model; }
			set { SetField(ref _model, value); }
		}

		public PurchaseOrderReceiveType ReceiveType { get; set; }

		public string StatusIcon
		{
			get { return _statusIcon; }
			set { SetField(ref _statusIcon, value); }
		}

		public double AmountToReceive
		{
			get { return _amountToReceive; }
			set
			{
				// The string, icon and adjustment flag all depend on this amount.
				if (SetField(ref _amountToReceive, value))
				{
					UpdateAmountToReceiveString();
					UpdateStatusIcon();
					UpdateAdjustedQuantityVisible();
				}
			}
		}

		public string AmountToReceiveString
		{
			get { return _amountToReceiveString; }
			set { SetField(ref _amountToReceiveString, value); }
		}

		public double AdjustedQuantity
		{
			get { return _adjustedQuantity; }
			set
			{
				if (SetField(ref _adjustedQuantity, value))
				{
					UpdateStatusIcon();
					UpdateAdjustedQuantityVisible();
				}
			}
		}

		public bool IsAdjustedQuantityVisible
		{
			get { return _isAdjustedQuantityVisible; }
			set { SetField(ref _isAdjustedQuantityVisible, value); }
		}

		public string ItemNumber
		{
			get { return _itemNumber; }
			set { SetField(ref _itemNumber, value); }
		}

		public string Description
		{
			get { return _description; }
			set { SetField(ref _description, value); }
		}

		public bool IsStoreMovements
		{
			get { return _isStoreMovements; }
			set
			{
				if (SetField(ref _isStoreMovements, value))
				{
					UpdateAmountToReceiveString();
				}
			}
		}

		public ICommand ChangeQuantityCommand => new CustomCommand(async () => await ChangeQuantityCommandHandler());

		public PurchaseOrderReceptionMaterialListItemTemplate(PurchaseOrderReceptionMaterialListViewModel parent,
			PurchaseOrderItemModel model,
			PurchaseOrderReceiveType receiveType,
			bool isStoreMovements)
			: base(parent)
		{
			_parent = parent;
			// Sets the field directly so the parent is not notified while the row is being built.
			_isChecked = true;
			// Model is assigned before the amounts because UpdateAmountToReceiveString reads it.
			Model = model;
			ReceiveType = receiveType;
			// Both start at the outstanding amount, e.g. Quantity 10 and RestAntall 4 give 6, an
			// All icon and a hidden adjustment.
			AmountToReceive = Model.Quantity - Model.RestAntall;
			AdjustedQuantity = Model.Quantity - Model.RestAntall;
			ItemNumber = model.ArticleNumber;
			Description = model.Description;
			IsStoreMovements = isStoreMovements;
			// Called explicitly because setters skip updates when a value equals its default, e.g.
			// an amount of 0.
			UpdateAmountToReceiveString();
			UpdateStatusIcon();
			UpdateAdjustedQuantityVisible();
		}

		private void UpdateStatusIcon()
		{
			// With an amount of 6, an adjusted 0 shows None, 6 shows All and 3 shows Some.
			if (AdjustedQuantity == 0)
			{
				StatusIcon = Graphics.ListItem.ListItemMaterialNone;
			}
			else if (AdjustedQuantity == AmountToReceive)
			{
				StatusIcon = Graphics.ListItem.ListItemMaterialAll;
			}
			else
			{
				StatusIcon = Graphics.ListItem.ListItemMaterialSome;
			}
		}

		private void UpdateAdjustedQuantityVisible()
		{
			// Shown whenever the adjusted quantity differs from the outstanding amount.
			IsAdjustedQuantityVisible = Math.Abs(AdjustedQuantity - AmountToReceive) > 0;
		}

		private async System.Threading.Tasks.Task ChangeQuantityCommandHandler()
		{
			await _parent.OpenValuePicker(this);
		}

		private void UpdateAmountToReceiveString()
		{
			if (IsStoreMovements)
			{
				// Store movements show the absolute quantity, so -5 is displayed as 5.
				AmountToReceiveString = Math.Abs(Model.Quantity).ToString();
			}
			else if (Model.IsNotReceived)
			{
				AmountToReceiveString = Model.Quantity.ToString();
			}
			else
			{
				if (ReceiveType == PurchaseOrderReceiveType.Pakkseddel)
				{
					// With AntallPakkseddel 8 and RestAntall 3 this shows 5/8; with RestAntall 0
					// it shows 8. If Quantity is 10, the order quantity is appended, as in 5/8(10)
					// or 8/8(10).
					double amountCleared = Model.AntallPakkseddel - Model.RestAntall;
					bool displayQuantity = Math.Abs(Model.AntallPakkseddel - Model.Quantity) > 0;
					AmountToReceiveString = amountCleared == Model.AntallPakkseddel ? $"{amountCleared}" : $"{amountCleared}/{Model.AntallPakkseddel}";
					if (displayQuantity)
					{
						AmountToReceiveString = $"{amountCleared}/{Model.AntallPakkseddel}({Model.Quantity})";
					}
				}
				else
				{
					// Shows received over ordered, e.g. Quantity 10 and RestAntall 4 give 6/10.
					double amountCleared = Model.Quantity - Model.RestAntall;
					AmountToReceiveString = $"{amountCleared}/{Model.Quantity}";
				}
			}
		}
	}
}
