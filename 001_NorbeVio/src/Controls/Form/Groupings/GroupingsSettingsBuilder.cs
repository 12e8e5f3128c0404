/*
 * Builds a GroupingsSettingsModel for either an order or a quote order in fixed steps: product
 * flags from the settings manager, then the per-level enabled and required flags, defaults and
 * value lists, then labels from the terminology manager, then the add-mode flag. An optional
 * salary code can hide a level or force its required flag either way. The order path also attaches
 * the last-used grouping values kept in shared preferences for that same order. Label preferences
 * pass between steps through builder fields, so FillFieldsFromOrder must run before FillLabels.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Controls.Form.Groupings
{
    public class GroupingsSettingsBuilder
    {
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// When true, the order's or quote order's own required flag is ignored, though a salary
        /// code rule of REQUIRED still makes a level required.
        /// </summary>
        private readonly bool _isAlwaysOptional;
        private readonly ITerminologyManager _terminologyManager;
        private readonly ISharedPreferences _sharedPreferences;
        /// <summary>
        /// These fields are set only by FillFieldsFromOrder for a non-null order and are read by
        /// FillLabels. They keep their values between builds on the same instance, so the
        /// quote-order path and a null order reuse whatever an earlier order build stored.
        /// </summary>
        private string _preferableHeaderLabel;
        private string _preferableLevel1Label;
        private string _preferableLevel2Label;
        private string _preferableLevel3Label;

        public GroupingsSettingsBuilder(ISettingsManager settingsManager, bool isAlwaysOptional, ITerminologyManager terminologyManager, ISharedPreferences sharedPreferences)
        {
            _settingsManager = settingsManager;
            _isAlwaysOptional = isAlwaysOptional;
            _terminologyManager = terminologyManager;
            _sharedPreferences = sharedPreferences;
        }

        /// <summary>
        /// Each label falls back to an empty string when there is no terminology manager or it
        /// returns null.
        /// </summary>
        private void FillLabels(GroupingsSettingsModel groupingsSettings)
        {
            groupingsSettings.LabelHeader = _terminologyManager?.GetGroupingsHeader(_preferableHeaderLabel) ?? "";
            groupingsSettings.LabelLevel1 = _terminologyManager?.GetGroupings1Label(_preferableLevel1Label) ?? "";
            groupingsSettings.LabelLevel2 = _terminologyManager?.GetGroupings2Label(_preferableLevel2Label) ?? "";
            groupingsSettings.LabelLevel3 = _terminologyManager?.GetGroupings3Label(_preferableLevel3Label) ?? "";
        }

        /// <summary>
        /// Unlike the quote-order overload, this path also fills LastUsedGroupingValues, which the
        /// quote path leaves null.
        /// </summary>
        public GroupingsSettingsModel BuildGroupingsSetting(OrderModel order, bool isAddMode,
            ISalaryCodeGroupingsSettings salaryCode = null)
        {
            var groupingsSettings = new GroupingsSettingsModel();
            FillFieldsFromSettings(groupingsSettings);
            FillFieldsFromOrder(groupingsSettings, order, salaryCode);
            FillLabels(groupingsSettings);
            groupingsSettings.IsAddMode = isAddMode;
            groupingsSettings.LastUsedGroupingValues = FillLastUsedGroupingValues(order);

            return groupingsSettings;
        }

        public GroupingsSettingsModel BuildGroupingsSetting(QuoteOrderModel quoteOrder, bool isAddMode,
            ISalaryCodeGroupingsSettings salaryCode = null)
        {
            var groupingsSettings = new GroupingsSettingsModel();
            FillFieldsFromSettings(groupingsSettings);
            FillFieldsFromQuoteOrderHoursAndCost(groupingsSettings, quoteOrder, salaryCode);
            FillLabels(groupingsSettings);
            groupingsSettings.IsAddMode = isAddMode;

            return groupingsSettings;
        }

        /// <summary>
        /// Each product flag is true when settings.Produkt equals its own code; the four codes
        /// differ, so at most one flag is set.
        /// </summary>
        private void FillFieldsFromSettings(GroupingsSettingsModel groupingsSettings)
        {
            var settings = _settingsManager.GetSettings();
            groupingsSettings.SettingIsBSUniMicro = settings.Produkt.Equals(316);
            groupingsSettings.SettingIsBSUniMicroDemo = settings.Produkt.Equals(416);
            groupingsSettings.SettingIsBSEMData = settings.Produkt.Equals(310);
            groupingsSettings.SettingIsBSEMDataDemo = settings.Produkt.Equals(410);
            groupingsSettings.SettingKBBrukDefault = settings.KBBrukDefault;
        }

        /// <summary>
        /// Starts from the order's or quote order's flag, blocked by _isAlwaysOptional, then lets
        /// the salary code rule override it: REQUIRED gives true and OPTIONAL gives false, while a
        /// null or any other rule keeps the start value. For example, with _isAlwaysOptional true
        /// and rule REQUIRED the result is true; with order.GroupingRequired true and rule OPTIONAL
        /// it is false.
        /// </summary>
        private bool GetGroupingRequiredFlag(GroupingRule? groupingRule, OrderModel order, QuoteOrderModel quoteOrder)
        {
            var required = !_isAlwaysOptional && ((order?.GroupingRequired == true) || (quoteOrder?.IsGroupingsRequired ?? false));
            if (groupingRule != null)
            {
                if (groupingRule.Equals(GroupingRule.REQUIRED))
                    required = true;
                if (groupingRule.Equals(GroupingRule.OPTIONAL))
                    required = false;
            }
            return required;
        }

        /// <summary>
        /// A level is enabled only when the order enables it and the salary code, if given, does
        /// not mark it HIDDEN; level 3's order flag is a number counted as enabled when above zero.
        /// Required flags are computed apart from the enabled flags, so a hidden level can still be
        /// marked required. A null order sets only empty value lists, leaving the flags false and
        /// the defaults null.
        /// </summary>
        private void FillFieldsFromOrder(GroupingsSettingsModel groupingsSettings, OrderModel order, ISalaryCodeGroupingsSettings salaryCode = null)
        {
            if (order != null)
            {
                _preferableHeaderLabel = order.LabelKBHeading;
                _preferableLevel1Label = order.LabelKB1;
                _preferableLevel2Label = order.LabelKB2;
                _preferableLevel3Label = order.LabelFase;
                groupingsSettings.Level1Enabled = order.Grouping1Enabled && (salaryCode == null || !salaryCode.Grouping1Rule.Equals(GroupingRule.HIDDEN));
                groupingsSettings.Level2Enabled = order.Grouping2Enabled && (salaryCode == null || !salaryCode.Grouping2Rule.Equals(GroupingRule.HIDDEN));
                groupingsSettings.Level3Enabled = (order.Grouping3Enabled > 0) && (salaryCode == null || !salaryCode.Grouping3Rule.Equals(GroupingRule.HIDDEN));
                groupingsSettings.Grouping1Required = GetGroupingRequiredFlag(salaryCode?.Grouping1Rule, order, null);
                groupingsSettings.Grouping2Required = GetGroupingRequiredFlag(salaryCode?.Grouping2Rule, order, null);
                groupingsSettings.Grouping3Required = GetGroupingRequiredFlag(salaryCode?.Grouping3Rule, order, null);

                groupingsSettings.Level1DefaultValue = order.StandardGrouping1;
                groupingsSettings.Level2DefaultValue = order.StandardGrouping2;
                groupingsSettings.Level3DefaultValue = order.StandardGrouping3;
                groupingsSettings.PossibleValuesListLevel1 = GetListGroupingValues(order.Grouping1Values);
                groupingsSettings.PossibleValuesListLevel2 = GetListGroupingValues(order.Grouping2Values);
                groupingsSettings.PossibleValuesListLevel3 = GetListGroupingValues(order.Grouping3Values);
            }
            else
            {
                groupingsSettings.PossibleValuesListLevel1 = new List<GroupingValueModel>();
                groupingsSettings.PossibleValuesListLevel2 = new List<GroupingValueModel>();
                groupingsSettings.PossibleValuesListLevel3 = new List<GroupingValueModel>();
            }
        }

        /// <summary>
        /// Mirrors the order path using the quote order's in-use flags, defaults and lists, and
        /// leaves the label preference fields untouched.
        /// </summary>
        private void FillFieldsFromQuoteOrderHoursAndCost(GroupingsSettingsModel groupingsSettings, QuoteOrderModel quoteOrder,
            ISalaryCodeGroupingsSettings salaryCode = null)
        {
            if (quoteOrder != null)
            {
                groupingsSettings.Level1Enabled = quoteOrder.IsGrouping1InUse && (salaryCode == null || !salaryCode.Grouping1Rule.Equals(GroupingRule.HIDDEN));
                groupingsSettings.Level2Enabled = quoteOrder.IsGrouping2InUse && (salaryCode == null || !salaryCode.Grouping2Rule.Equals(GroupingRule.HIDDEN));
                groupingsSettings.Level3Enabled = quoteOrder.IsGrouping3InUse && (salaryCode == null || !salaryCode.Grouping3Rule.Equals(GroupingRule.HIDDEN));
                groupingsSettings.Grouping1Required = GetGroupingRequiredFlag(salaryCode?.Grouping1Rule, null, quoteOrder);
                groupingsSettings.Grouping2Required = GetGroupingRequiredFlag(salaryCode?.Grouping2Rule, null, quoteOrder);
                groupingsSettings.Grouping3Required = GetGroupingRequiredFlag(salaryCode?.Grouping3Rule, null, quoteOrder);
                groupingsSettings.Level1DefaultValue = quoteOrder.Grouping1DefaultValue;
                groupingsSettings.Level2DefaultValue = quoteOrder.Grouping2DefaultValue;
                groupingsSettings.Level3DefaultValue = quoteOrder.Grouping3DefaultValue;
                groupingsSettings.PossibleValuesListLevel1 = GetListGroupingValues(quoteOrder.Grouping1List);
                groupingsSettings.PossibleValuesListLevel2 = GetListGroupingValues(quoteOrder.Grouping2List);
                groupingsSettings.PossibleValuesListLevel3 = GetListGroupingValues(quoteOrder.Grouping3List);
            }
            else
            {
                groupingsSettings.PossibleValuesListLevel1 = new List<GroupingValueModel>();
                groupingsSettings.PossibleValuesListLevel2 = new List<GroupingValueModel>();
                groupingsSettings.PossibleValuesListLevel3 = new List<GroupingValueModel>();
            }
        }

        /// <summary>
        /// Returns the stored values only when they belong to this order's Id and at least one of
        /// the three groupings is non-empty; otherwise it returns null. For example, stored OrderId
        /// 7 with only Grouping2 set is returned for order 7 and dropped for order 8.
        /// </summary>
        private LastUsedGroupingValuesForOrder FillLastUsedGroupingValues(OrderModel order)
        {
            var lastUsedGroupings = _sharedPreferences.LastUsedGroupingValuesForOrder;
            if (order?.Id == lastUsedGroupings.OrderId && (!string.IsNullOrEmpty(lastUsedGroupings.Grouping1) || !string.IsNullOrEmpty(lastUsedGroupings.Grouping2) || !string.IsNullOrEmpty(lastUsedGroupings.Grouping3)))
                return lastUsedGroupings;

            return null;
        }

        /// <summary>
        /// Wraps each source value in a new GroupingValueModel in a fresh list, keeping the source
        /// order.
        /// </summary>
        private List<GroupingValueModel> GetListGroupingValues(IEnumerable<GroupingValue> orderGroupingValues)
        {
            return orderGroupingValues.Select(ogv => new GroupingValueModel(ogv)).ToList();
        }
    }
}
