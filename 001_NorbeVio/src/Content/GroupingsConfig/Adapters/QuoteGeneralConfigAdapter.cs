/*
 * Links the grouping configuration screen to a quote object supplied by the caller. LoadModel maps
 * its three grouping lists into config models. SaveModel writes the edited values back onto the
 * same object and saves it through the quote manager. A quote holds a single list per grouping.
 * The grouping used for pricing is locked at the config level rather than item by item. Header and
 * labels are null, and list editing is never forced off.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.GroupingsConfig.Adapters.Base;
using NorbeVio.Core.Helpers;
using System.Linq;

namespace NorbeVio.Content.GroupingsConfig.Adapters
{
    internal class QuoteGeneralConfigAdapter : GeneralConfigAdapterBase, IGroupingsConfigAdapter
    {
        private readonly QuoteOrderModel _storage;
        private readonly IQuoteOrderManager _quoteOrderManager;

        public QuoteGeneralConfigAdapter(IQuoteOrderManager quoteOrderManager, QuoteOrderModel quote)
        {
            // The caller's object is kept by reference, so SaveModel's changes are visible to
            // whoever passed it in.
            _storage = quote;
            _quoteOrderManager = quoteOrderManager;
            // Any amount-limit status other than NotExceeded locks the whole configuration.
            IsLocked = quote.AmountLimitExceededStatus != QuoteOrderAmountLimitExceededStatus.NotExceeded; 
        }

        public GroupingsConfigSetModel LoadModel()
        {
            return new GroupingsConfigSetModel
            {
                ValuesAreRequired = _storage.IsGroupingsRequired,
                Grouping1Config = BuildGroupingConfigModel(
                    _storage.IsGrouping1InUse,
                    _storage.Grouping1DefaultValue,
                    _storage.Grouping1List,
                    _storage.GroupingForPricing == Bll.Enums.QuoteOrderGrouping.Grouping1),
                Grouping2Config = BuildGroupingConfigModel(
                    _storage.IsGrouping2InUse,
                    _storage.Grouping2DefaultValue,
                    _storage.Grouping2List,
                    _storage.GroupingForPricing == Bll.Enums.QuoteOrderGrouping.Grouping2),
                Grouping3Config = BuildGroupingConfigModel(
                    _storage.IsGrouping3InUse,
                    _storage.Grouping3DefaultValue,
                    _storage.Grouping3List,
                    _storage.GroupingForPricing == Bll.Enums.QuoteOrderGrouping.Grouping3),
            };
        }

        private GroupingConfigModel BuildGroupingConfigModel(bool isEnabled,
                                                              string defaultValue,
                                                              IEnumerable<Dal.Models.GroupingValue> groupingValues,
                                                              bool isLocked)
        {
            return new GroupingConfigModel
            {
                DefaultValue = defaultValue,
                IsEnabled = isEnabled,
                IsLocked = isLocked,
                ListItemValues = groupingValues.Select(groupingValue =>
                    new GroupingValueModel(groupingValue.Value, groupingValue.Description)
                    {
                        DependOnValue = groupingValue.Parent,
                        FixedPrice = NumberHelper.GetDouble(groupingValue.FixedPrice).GetValueOrDefault(),
                    })
                    .ToList(),
                };
        }

        public void SaveModel(GroupingsConfigSetModel model)
        {
            _storage.IsGroupingsRequired = model.ValuesAreRequired;
            _storage.Grouping1DefaultValue = model.Grouping1Config.DefaultValue;
            _storage.Grouping2DefaultValue = model.Grouping2Config.DefaultValue;
            _storage.Grouping3DefaultValue = model.Grouping3Config.DefaultValue;
            _storage.IsGrouping1InUse = model.Grouping1Config.IsEnabled;
            _storage.IsGrouping2InUse = model.Grouping2Config.IsEnabled;
            _storage.IsGrouping3InUse = model.Grouping3Config.IsEnabled;
            
            // The lists are rebuilt from the edited configs, and any items marked locked are
            // dropped by the base helper.
            _storage.Grouping1List = BuildGroupingValues(model.Grouping1Config);
            _storage.Grouping2List = BuildGroupingValues(model.Grouping2Config);
            _storage.Grouping3List = BuildGroupingValues(model.Grouping3Config);

            // The quote is only saved; no separate change mark is made.
            _quoteOrderManager.SaveQuoteOrderModel(_storage);
        }

        // hide property for quote
        public string PreferableHeader => null;

        public string PreferableGrouping1Label => null;

        public string PreferableGrouping2Label => null;

        public string PreferableGrouping3Label => null;

        /// <summary>
        /// Fixed at construction from the amount-limit status.
        /// </summary>
        public bool IsLocked { get; }

        /// <summary>
        /// Quotes never force list editing off.
        /// </summary>
        public bool ForceDisablingEditLists => false;
    }
}
