/*
 * Wraps an OwnStoreItem for display as a list row, exposing its fields plus an amount formatted
 * with a normalised unit label. A tap is forwarded to the parent's ItemTappedCommand, with this
 * row as the argument, only when that command is set.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;

namespace NorbeVio.Content.StoreItemList
{
    public class StoreItemViewModel : BaseListItemViewModel
    {
        private const string UnitCodeI = "I";
        private const string UnitCodeLtr = "LTR";
        private const string UnitCodeM = "m";
        private const string UnitCodeMtr = "MTR";
        private const string UnitCodeZeros = "000";
        private const string UnitCodeStk = "Stk";
        private const string UnitCodeEa = "EA";
        private const string EmptyUnit = "";

        private readonly IListItemMenuSupport _parent;

        public string AricleNumber => Model.ItemNumber;
        public string Description => Model.Description;
        public double Amount => Model.Amount;

        /// <summary>
        /// The amount is rounded to two decimals before formatting. For example, an Amount of 3.456
        /// with unit "m" renders as 3.46 MTR, with the decimal separator taken from the current
        /// culture.
        /// </summary>
        public string AmountWithUnit => $"{System.Math.Round(Model.Amount, 2)} {GetUnit()}";

        /// <summary>
        /// Maps "I" to "LTR" and "m" to "MTR". Null, empty, "000" and "Stk" all become "EA", and
        /// any other code passes through unchanged. Matching is case-sensitive, so "M" is returned
        /// as it is.
        /// </summary>
        private string GetUnit()
        {
            switch (Model.Unit)
            {
                case UnitCodeI: return UnitCodeLtr;
                case UnitCodeM: return UnitCodeMtr;
                case EmptyUnit:
                case UnitCodeZeros:
                case UnitCodeStk:
                case null: return UnitCodeEa;
                default: return Model.Unit;
            }
        }

        public double OrderUnit => Model.OrderUnit;

        /// <summary>
        /// Shown only when the order unit is above 1, so a value of 0 or 1 hides it.
        /// </summary>
        public bool IsOrderUnitVisible => Model.OrderUnit > 1d;
        public bool StockCountingAvailable => Model.IsStockControlled;

        public string WholesalerName => Model.WholesalerName;
        public int WholesalerId => Model.WholesalerId;

        public OwnStoreItem Model { get; }
        public bool IsSupplierVisible { get; }

        public StoreItemViewModel(IListItemMenuSupport menuSupport, OwnStoreItem ownStoreItem, bool isSupplierIgnored) : base(menuSupport)
        {
            _parent = menuSupport;
            Model = ownStoreItem;
            // The supplier is shown only when it is not ignored and the wholesaler name is
            // non-empty. Model must be assigned first because WholesalerName reads from it.
            IsSupplierVisible = !isSupplierIgnored && !string.IsNullOrEmpty(WholesalerName);
        }

        protected override async Task ProcessTappedAsync()
        {
            if (_parent.ItemTappedCommand != null)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }

    }
}
