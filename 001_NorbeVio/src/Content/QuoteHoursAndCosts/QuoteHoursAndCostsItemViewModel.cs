/*
 * Wraps a quote hours-and-costs record for display in a list. It resolves the record's salary code
 * once at construction, but looks up the income category on every read of the description.
 * Quantity and Description are recomputed from the model and current settings on each access. Key
 * exposes the model's Id as the item's key.
 */
using System.Diagnostics.CodeAnalysis;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Content.QuoteHoursAndCosts
{
    public class QuoteHoursAndCostsItemViewModel : BaseListItemViewModel, IListItemWithKey
    {
        /// <summary>
        /// Looked up only when the model has a non-default salary code id. It stays null otherwise,
        /// or when the lookup returns null, which Description then shows as unknown.
        /// </summary>
        private readonly SalaryCode _salaryCode;
        [JsonIgnore]
        private readonly IIncomeCategoryManager _incomeCategoryManager;
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        public QuoteOrderHoursAndCostsModel Model { get; }
        public bool ContextMenuVisible { get; set; }

        public string Quantity => TextFormatters.FormatHoursAmount(Model.Quantity, _salaryCode?.Unit, _salaryCode?.HoursType, _settingsManager.GetSettings().HoursMinutesInput);

        public string Description => GetDescription();
        public int SalaryCodeId => Model.SalaryCodeId;
        public int IncomeCategoryId => Model.IncomeCategoryId;

        /// <summary>
        /// A salary code takes precedence over an income category, so SalaryCodeId 5 with
        /// IncomeCategoryId 3 shows the salary code text. Only when both ids are 0 does it reach
        /// the formatted fallback string, which then receives 0.
        /// </summary>
        private string GetDescription()
        {
            if (Model.SalaryCodeId != default)
            {
                if (_salaryCode == null)
                {
                    return SharedStrings.Unknown;
                }

                return TextFormatters.FormatSalaryCode(_salaryCode.BackofficeId, _salaryCode.Description, _settingsManager.GetSettingsLocal().VisLonnNr);
            }

            if (Model.IncomeCategoryId != default)
            {
                var incomeCategory = _incomeCategoryManager.GetIncomeCategoryById(Model.IncomeCategoryId);

                if (incomeCategory == null)
                {
                    return SharedStrings.Unknown;
                }

                // A category with a non-empty IdBaksystem shows as "IdBaksystem - Name"; otherwise
                // just its name is shown.
                if (!string.IsNullOrEmpty(incomeCategory?.IdBaksystem))
                {
                    return incomeCategory.IdBaksystem + " - " + incomeCategory.Name;
                }

                return incomeCategory?.Name ?? SharedStrings.Unknown;
            }

            return string.Format(SharedStrings.QuoteHoursAndCosts_OtherIncomeCategory, Model.IncomeCategoryId);
        }

        public QuoteHoursAndCostsItemViewModel(IListItemMenuSupport menuSupport, QuoteOrderHoursAndCostsModel model, ISalaryCodeManager salaryCodeManager, IIncomeCategoryManager incomeCategoryManager, ISettingsManager settingsManager, bool contextMenuVisible) : base(menuSupport)
        {
            _incomeCategoryManager = incomeCategoryManager;
            _settingsManager = settingsManager;
            Model = model;
            ContextMenuVisible = contextMenuVisible;

            if (model.SalaryCodeId != default)
            {
                _salaryCode = salaryCodeManager.GetSalaryCodeById(model.SalaryCodeId);
            }
        }

        public int Key => Model.Id;
    }
}
