/*
 * Presents one purchase order line in a list, reading from the line model. When the list is in
 * CheckSupplier mode and supplier data was given, it replaces item number, description, store,
 * amount, colors and delivery information with that supplier answer or its alternate article.
 * Display values are computed on each read rather than stored. The parent list view model supplies
 * the quantity value picker, the tap command and the resolver for lead-time text.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Core.Extensions;
using NorbeVio.Resource;
using Xamarin.Forms;
using NorbeVio.Bll.SharedPreferences;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.PurchaseOrders
{
	public class PurchaseOrderListItemListTemplate : BaseListItemViewModel
	{
		private PurchaseOrderListItemListViewModel _parent { get; }
		public PurchaseOrderItemsListItemModel Model { get; }
		public PurchaseOrderListItemListViewModel.Mode Mode { get; }
		public string SortItemNumber => ItemNumber?.ToLower();
		public string SortDescription => Description?.ToLower();
		/// <summary>
		/// In CheckSupplier mode an alternate article shows the connections icon. Otherwise a line
		/// whose Lagersted is not 1 shows the department store icon, and the rest show the plain
		/// store icon when stock covers Antall or the orange one when it does not, e.g. stock 3 for
		/// Antall 5.
		/// </summary>
		public string TopIcon
		{
			get
			{
				if (isCheckSupplierMode)
				{
					if (CheckSupplier?.AlternateArticle != null)
					{
						return Graphics.Menu.Connections;
					}
				}
				if (Model.Lagersted != 1)
				{
					return Graphics.Forms.DepartmentStore;
				}

				return Model.StockLevel >= Model.Antall ? Graphics.ListItem.Store : Graphics.ListItem.PurchaseOrderListItemStoreOrange;
			}
		}

		public bool IsReadOnly { get; set; }

		/// <summary>
		/// A new command instance is created on every read of this property.
		/// </summary>
		public ICommand ChangeQuantityCommand => new CustomCommand(async () =>
		{
			await ChangeQuantityCommandHandler();
		});

		private CheckSupplierStatusResponse.Article CheckSupplier { get; set; }

		private bool isCheckSupplierApplyAlternate
		{
			get
			{
				return CheckSupplier?.AlternateArticle != null;
			}
		}

		private bool isCheckSupplierMode
		{
			get
			{
				return Mode == PurchaseOrderListItemListViewModel.Mode.CheckSupplier;
			}
		}

		/// <summary>
		/// Alternate article data replaces the line's number and description only in CheckSupplier
		/// mode.
		/// </summary>
		public string ItemNumber
		{
			get
			{
				if (isCheckSupplierMode && isCheckSupplierApplyAlternate)
				{
					return CheckSupplier?.AlternateArticle.ArticleNumber;
				}

				return Model.ItemNumber;
			}
		}

		public string Description
		{
			get
			{
				if (isCheckSupplierMode && isCheckSupplierApplyAlternate)
				{
					return CheckSupplier?.AlternateArticle.ArticleName;
				}

				return Model.Description;
			}
		}

		public Color DescriptionColor
		{
			get
			{
				if (isCheckSupplierMode)
				{
					return GetColor();
				}

				return Color.Black;
			}
		}

		/// <summary>
		/// Green when the supplier can deliver at least Antall, blue for any other non-zero
		/// quantity, red for 0. Example: Antall 5 with 2 deliverable gives blue. With no supplier
		/// data the lifted comparison makes the second test true, so the color is blue.
		/// </summary>
		private Color GetColor()
		{
			if (CheckSupplier?.QuantityForDelivery >= Model.Antall)
			{
				return Color.Green;
			}    
			else if (CheckSupplier?.QuantityForDelivery != 0)
			{
				return Color.Blue;
			}

			return Color.Red;
		}

		private Color _storeNameColor = Color.Black;
		public Color StoreNameColor
		{
			get => _storeNameColor;
			set => SetField(ref _storeNameColor, value);
		}
		public string StoreName => GetStoreName();

		/// <summary>
		/// In CheckSupplier mode, reading the name also sets StoreNameColor to red, even when it
		/// falls back to the model's store name. Missing supplier data, or an unknown article
		/// without an alternate, shows Unknown.
		/// </summary>
		private string GetStoreName()
		{
			if (isCheckSupplierMode)
			{
				StoreNameColor = Color.Red;
				if (CheckSupplier == null || (CheckSupplier.UnknownArticle && !isCheckSupplierApplyAlternate))
				{
					return LocalizedStrings.SharedStrings.Unknown;
				}
				else if (!String.IsNullOrEmpty(CheckSupplier.WareHouseName))
				{
					return CheckSupplier.WareHouseName;
				}
			}

			return Model.StoreName;
		}

		public string Amount => GetAmount();
		/// <summary>
		/// Shows deliverable/ordered when they differ, e.g. 3/5. When they match but stock is
		/// positive and below the deliverable quantity, it shows stock/ordered, e.g. stock 2 with 5
		/// deliverable and 5 ordered gives 2/5. The alternate article's figures are used when one
		/// exists; otherwise the model's Amount text is returned.
		/// </summary>
		private string GetAmount()
		{
			if (isCheckSupplierMode && CheckSupplier != null)
			{
				if (isCheckSupplierApplyAlternate)
				{
					if (CheckSupplier.AlternateArticle.QuantityForDelivery != Model.Antall)
					{
						return CheckSupplier.AlternateArticle.QuantityForDelivery.ToString() + "/" + Model.Antall.ToString();
					}
					else if (CheckSupplier.AlternateArticle.StockLevel > 0 && CheckSupplier.AlternateArticle.StockLevel < CheckSupplier.AlternateArticle.QuantityForDelivery)
					{
						return CheckSupplier.AlternateArticle.StockLevel.ToString() + "/" + Model.Antall.ToString();
					}
				}
				else
				{
					if (CheckSupplier.QuantityForDelivery != Model.Antall)
					{
						return CheckSupplier.QuantityForDelivery.ToString() + "/" + Model.Antall.ToString();
					}
					else if (CheckSupplier.StockLevel > 0 && CheckSupplier.StockLevel < CheckSupplier.QuantityForDelivery)
					{
						return CheckSupplier.StockLevel.ToString() + "/" + Model.Antall.ToString();
					}
				}
			}

			return Model.Amount;
		}

		/// <summary>
		/// Needs a lead time or a real delivery date, and then shows only when supply falls short
		/// of Antall or the line's own stock is below the deliverable quantity.
		/// </summary>
		public bool IsDeliveryDateVisible
		{
			get
			{
				if (isCheckSupplierMode && CheckSupplier != null)
				{
					if (CheckSupplier.LeadTime > 0 || CheckSupplier.DeliveryDate > DateTime.MinValue)
					{
						return CheckSupplier.QuantityForDelivery < Model.Antall || Model.StockLevel < CheckSupplier.QuantityForDelivery;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// An actual date wins; otherwise the lead time is passed with the Common_Day and
		/// Common_Days strings to the parent's LingvoResolver. This getter does not check the mode.
		/// </summary>
		public string DeliveryDate
		{
			get
			{
				if (CheckSupplier != null)
				{
					if (CheckSupplier.DeliveryDate > DateTime.MinValue)
					{
						return CheckSupplier.DeliveryDate.ToShortDateString();
					}

					return _parent.LingvoResolver.Resolve(CheckSupplier.LeadTime, 
						LocalizedStrings.SharedStrings.Common_Day, 
						LocalizedStrings.SharedStrings.Common_Days);
				}

				return String.Empty;
			}
		}

		public bool IsWarningVisible
		{
			get
			{
				if (isCheckSupplierMode)
				{
					// A null supplier gives false through the lifted comparison.
					return CheckSupplier?.DeliveryDate > DateTime.MinValue;
				}

				return false;
			}
		}

		public PurchaseOrderListItemListTemplate(
			PurchaseOrderListItemListViewModel parent,
			PurchaseOrderItemsListItemModel model,
			PurchaseOrderListItemListViewModel.Mode mode,
			bool isReadOnly = false,
			CheckSupplierStatusResponse.Article supplierData = null) : base(parent)
		{
			_parent = parent;
			IsReadOnly = isReadOnly;
			Model = model;
			Mode = mode;
			CheckSupplier = supplierData;
		}

		private async Task ChangeQuantityCommandHandler()
		{
			await _parent.OpenValuePicker(this);
		}

		/// <summary>
		/// Base tap handling runs first, then the parent's item command, when set, receives this
		/// item.
		/// </summary>
		protected override async Task ProcessTappedAsync()
		{
			await base.ProcessTappedAsync();

			if (_parent.ItemTappedCommand != null)
			{
				await _parent.ItemTappedCommand.ExecuteAwaitable(this);
			}
		}
	}
}
