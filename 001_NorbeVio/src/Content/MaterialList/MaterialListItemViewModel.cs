/*
 * Presents one material list entry. Most properties read straight through to the wrapped model, so
 * they reflect its current values each time they are read. The quick-pick command either fills the
 * entry with its planned quantity and hands it to the parent list, or falls back to the same
 * handling as a tap. Refresh then re-announces the values that quick pick changes.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.Graphics;
using System.Windows.Input;

namespace NorbeVio.Content.MaterialList
{
    public class MaterialListItemViewModel : BaseListItemViewModel, IListItemWithKey
    {
        /// <summary>
        /// The owning list, which receives quick-pick updates and supplies the tap command.
        /// </summary>
        private readonly MaterialListViewModel _parent;

        public MaterialListItemViewModel(MaterialListItemModel innerModel,
            MaterialListViewModel parent) : base(parent)
        {
            _parent = parent;
            InnerModel = innerModel;
            QuickPickCommandHandler = new CustomCommand(OnQuickPickCommandAsync);
            // Id is copied from the model once here, so a later change to Id alters Key without
            // touching the model.
            Id = innerModel.Id;
        }

        public ICommand QuickPickCommandHandler { get; set; }

        public MaterialListItemModel InnerModel { get; }

        public int Id { get; set; }

        public string ArticleNumber => InnerModel.ArticleNumber;

        public bool IsLocked => InnerModel.IsLocked;

        /// <summary>
        /// A locked entry never counts as finished, even when its pick is marked finished.
        /// </summary>
        public bool IsFinished => InnerModel.PickFinished && !IsLocked;

        public bool IsPurchased => InnerModel.IsPurchased;

        public string DescriptionText => InnerModel.Description;

        public string OptionalContent => InnerModel.OptionalContent;

        public bool IsOptionalContentVisible => !string.IsNullOrEmpty(InnerModel.OptionalContent);

        public string QuantityText => InnerModel.QuantityFormatted;

        public double Quantity => InnerModel.Quantity;

        public bool IsInstallationOrder => InnerModel.IsInstallationOrder;

        public bool IsInstalledMaterial => InnerModel.Type == MaterialListType.Installed;

        public double Price => InnerModel.TotalPrice;

        public string PriceText => NumberHelper.FormatToFourDigitsAfterSeparator(InnerModel.TotalPrice);

        public bool ShowPrice => InnerModel.ShowPrice;

        public string StoreName => InnerModel.StoreName;

        public bool ShowStoreName => InnerModel.ShowStoreName;

        public string SupplierBackofficeId => InnerModel.SupplierBackofficeId;

        public int SupplierId => InnerModel.SupplierId;

        public double PlannedQuantity => InnerModel.PlannedQuantity;

        /// <summary>
        /// Only the All count status counts as full; None and Some do not.
        /// </summary>
        public bool IsFull => InnerModel.MaterialCountStatusStatus == MaterialsCountStatus.All;

        public bool IsAddedToOrder => InnerModel.IsAddedToOrder;

        public bool IsMoveToOrderFailedVisible { get; set; }

        public string InstallationDisplayName => InnerModel.InstallationDisplayName;

        public string MaterialCountIcon
        {
            get
            {
                switch (InnerModel.MaterialCountStatusStatus)
                {
                    case MaterialsCountStatus.None:
                        return ListItem.ListItemMaterialNone;
                    case MaterialsCountStatus.Some:
                        return ListItem.ListItemMaterialSome;
                    case MaterialsCountStatus.All:
                        return ListItem.ListItemMaterialAll;
                    default:
                        // Any status other than None, Some or All yields no icon.
                        return null;
                }
            }
        }

        private async Task OnQuickPickCommandAsync()
        {
            // Quick pick fills the quantity only when nothing has been counted yet; entries with
            // Some or All go through the normal tap path instead.
            if (InnerModel.MaterialCountStatusStatus == MaterialsCountStatus.None)
            {
                InnerModel.Quantity = InnerModel.PlannedQuantity;
                InnerModel.PickFinished = true;
                // The total is recomputed from the unit price, for example a price of 2.5 with a
                // planned quantity of 4 gives 10.
                InnerModel.TotalPrice = InnerModel.Price * InnerModel.Quantity;
                _parent.UpdateMaterial(this);
            }
            else
            {
                await ProcessTappedAsync();
            }
        }

        /// <summary>
        /// Raises change notifications for the displayed values that quick pick alters.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged("Quantity");
            OnPropertyChanged("IsFinished");
            OnPropertyChanged("MaterialCountIcon");
            OnPropertyChanged("PriceText");
        }

        protected override async Task ProcessTappedAsync()
        {
            // With no tap command on the parent, a tap does nothing.
            if (_parent.ItemTappedCommand != null)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }

        public void RaiseAllPropertiesChanged()
        {
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// The list key is the Id, not the model's own id read afresh.
        /// </summary>
        public int Key => Id;
    }
}
