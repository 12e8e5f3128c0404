/*
 * Links the grouping configuration screen to an order. The constructor loads the order model once
 * and caches it. LoadModel turns the model's three groupings into config models. SaveModel writes
 * the edited configs back onto the same cached model, saves it, then marks the order as changed.
 * The order's fixed values appear as locked list items that SaveModel does not write back, while
 * the editable values are replaced wholesale.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.GroupingsConfig.Adapters.Base;
using NorbeVio.Core.Helpers;
using System.Linq;

namespace NorbeVio.Content.GroupingsConfig.Adapters
{
    internal class OrderGeneralGroupingsConfigAdapter : GeneralConfigAdapterBase, IGroupingsConfigAdapter
    {
        private readonly OrderModel _storage;
        private readonly IOrderManager _orderManager;

        public OrderGeneralGroupingsConfigAdapter(IOrderManager orderManager, int orderId)
        {
            _orderManager = orderManager;
            _storage = _orderManager.GetOrderModel(orderId);
            // List editing is forced off for orders whose model reports IsFree.
            ForceDisablingEditLists = _storage.IsFree;
            // The lock state is read once at construction and is not refreshed afterwards.
            IsLocked = orderManager.OrderHasEditLock(orderId);
        }

        public GroupingsConfigSetModel LoadModel()
        {
            return new GroupingsConfigSetModel
            {
                ValuesAreRequired = _storage.GroupingRequired,
                Grouping1Config = BuildGroupingConfigModel(
                    _storage.Grouping1Enabled,
                    _storage.StandardGrouping1,
                    _storage.FixedGrouping1Values,
                    _storage.EditableGrouping1Values),
                Grouping2Config =  BuildGroupingConfigModel(
                    _storage.Grouping2Enabled,
                    _storage.StandardGrouping2,
                    _storage.FixedGrouping2Values,
                    _storage.EditableGrouping2Values),
                Grouping3Config =  BuildGroupingConfigModel(
                    _storage.Grouping3Enabled > 0,
                    _storage.StandardGrouping3,
                    _storage.FixedGrouping3Values,
                    _storage.EditableGrouping3Values),
            };
        }

        public void SaveModel(GroupingsConfigSetModel model)
        {
            _storage.GroupingRequired = model.ValuesAreRequired;
            // BuildGroupingValues strips the locked items, which are the fixed values added in
            // LoadModel. The fixed lists on the order model are never touched here.
            _storage.EditableGrouping1Values = BuildGroupingValues(model.Grouping1Config);
            _storage.EditableGrouping2Values = BuildGroupingValues(model.Grouping2Config);
            _storage.EditableGrouping3Values = BuildGroupingValues(model.Grouping3Config);
            _storage.StandardGrouping1 = model.Grouping1Config.DefaultValue;
            _storage.StandardGrouping2 = model.Grouping2Config.DefaultValue;
            _storage.StandardGrouping3 = model.Grouping3Config.DefaultValue;
            _storage.Grouping1Enabled = model.Grouping1Config.IsEnabled;
            _storage.Grouping2Enabled = model.Grouping2Config.IsEnabled;
            // The bool is written back as 1 or 0 to match the numeric storage.
            _storage.Grouping3Enabled = model.Grouping3Config.IsEnabled ? 1 : 0;

            // The model is saved before the order is marked as changed, so the mark refers to data
            // already stored.
            _orderManager.SaveOrderModel(_storage);
            _orderManager.MarkOrderAsChanged(_storage.Id);
        }

        private static GroupingConfigModel BuildGroupingConfigModel(
            bool isEnabled,
            string defaultValue,
            IEnumerable<Dal.Models.GroupingValue> fixedValues,
            IEnumerable<Dal.Models.GroupingValue> editableValues)
        {
            return new GroupingConfigModel
            {
                DefaultValue = defaultValue,
                IsEnabled = isEnabled,
                ListItemValues = fixedValues
                    .Select(
                        v => new GroupingValueModel(v.Value, v.Description)
                        {
                            DependOnValue = v.Parent,
                            FixedPrice = NumberHelper.GetDouble(v.FixedPrice).GetValueOrDefault(),
                            IsLocked = true
                        })
                    .Union(
                        editableValues.Select(v => new GroupingValueModel(v.Value, v.Description)
                        {
                            DependOnValue = v.Parent,
                            FixedPrice = NumberHelper.GetDouble(v.FixedPrice).GetValueOrDefault(),
                        }))
                    .ToList(),                
            };
        }

        /// <summary>
        /// The header and the three labels come from labels stored on the order itself.
        /// </summary>
        public string PreferableHeader => _storage.LabelKBHeading;
    
        public string PreferableGrouping1Label => _storage.LabelKB1;

        public string PreferableGrouping2Label => _storage.LabelKB2;

        public string PreferableGrouping3Label => _storage.LabelFase;

        public bool IsLocked { get; }

        public bool ForceDisablingEditLists { get; }
    }
}
