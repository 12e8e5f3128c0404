/*
 * Reads and writes the material lines of a quote through the quote-material repository and turns
 * them into list or edit models. After each material save or delete, MarkQuoteAsChanged is called
 * on the quote repository for the quote that owns the line. SaveQuoteMaterialModels builds one
 * QuoteMaterialModel per creation item and sends each through SaveQuoteMaterialModel. That method
 * updates when the model's Id is non-zero; otherwise it creates the row with a fresh id, the
 * parent quote's installation, and unit and price data from the material lookup.
 * BuildMaterialModel is the entity-to-model mapping used by both single and list reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class QuoteOrderMaterialManager : IQuoteOrderMaterialManager
    {
        #region Dependencies

        private readonly ISettingsManager _settingsManager;
        private readonly IQuoteOrderMaterialRepository _quoteOrderMaterialRepository;
        private readonly IQuoteOrderRepository _quoteOrderRepository;
        private readonly IGrossistRepository _grossistRepository;
        private readonly IMaterialHelperManager _materialHelperManager;

        #endregion

        #region Constructor(s)

        public QuoteOrderMaterialManager(IQuoteOrderMaterialRepository quoteOrderMaterialRepository, IQuoteOrderRepository quoteOrderRepository, IGrossistRepository grossistRepository, IMaterialHelperManager materialHelperManager, ISettingsManager settingsManager)
        {
            _settingsManager = settingsManager;
            _quoteOrderMaterialRepository = quoteOrderMaterialRepository;
            _quoteOrderRepository = quoteOrderRepository;
            _grossistRepository = grossistRepository;
            _materialHelperManager = materialHelperManager;
        }

        #endregion

        public List<MaterialListItemModel> GetQuoteMaterialsList(int quoteId)
        {
            // Filters only on FR_QuoteOrder, so a quote with no lines yields an empty list rather
            // than an error.
            return _quoteOrderMaterialRepository.Get(material => material.FR_QuoteOrder == quoteId)
                .Select(x => new MaterialListItemModel(x)).ToList();
        }

        public MaterialListItemModel GetQuoteMaterial(int id)
        {
            // Returns null when no row has this id instead of throwing.
            var entity = _quoteOrderMaterialRepository.FirstOrDefault(material => material.ID_QuoteOrderMaterial == id);

            return entity == null ? null : new MaterialListItemModel(entity);
        }

        public void DeleteMaterial(int modelId, int quoteId)
        {
            // The delete runs before the quote is marked changed, so if the delete throws, the
            // quote is not flagged.
            _quoteOrderMaterialRepository.DeleteMaterial(modelId);
            _quoteOrderRepository.MarkQuoteAsChanged(quoteId);
        }

        public QuoteMaterialModel GetQuoteMaterialModel(int quoteMaterialId)
        {
            var entity = _quoteOrderMaterialRepository.FindById(quoteMaterialId);
            return BuildMaterialModel(entity);
        }

        public List<SupplierItemModel> GetSuppliersForPicker()
        {
            // Drops suppliers whose Navn both starts with '<' and ends with '>'; for example "<x>"
            // is dropped while "<x" is kept. It also drops any supplier whose MayBeUsedInQuotes is
            // false.
            return
                _grossistRepository.Get(
                        supplier => !(supplier.Navn.StartsWith(@"<") && supplier.Navn.EndsWith(@">")) &&
                                    supplier.MayBeUsedInQuotes)
                    .Select(grossist => new SupplierItemModel(grossist.ID_Grossist, grossist.IdBaksystem, grossist.Navn, grossist.AntallPoster,
                        grossist.OrgNummer, grossist.Innstillinger))
                    .ToList();
        }

        public void SaveQuoteMaterialModel(QuoteMaterialModel model)
        {
            // These fields are shared by update and create. Changed is set to 1 and PricesSynced
            // to 0 on every save, so a saved line is always flagged as changed and not
            // price-synced.
            var quoteOrder = new QuoteOrderMaterial
            {
                ID_QuoteOrderMaterial = model.Id,
                FR_QuoteOrder = model.QuoteId,
                ItemNr = model.ArticleNumber,
                Description = model.Description,
                Quantity = model.Quantity,
                VATRate = model.Vat,
                AgreedPrice = model.AgreedPrice,
                Price = model.CustomerPrice,
                Cost = model.CostPrice,
                Grouping1 = model.Grouping1,
                Grouping2 = model.Grouping2,
                Grouping3 = model.Grouping3,
                FR_Grossist = model.SupplierId,
                Changed = 1,
                PricesSynced = 0,
                Unit = model.Unit
            };

            //update
            if (quoteOrder.ID_QuoteOrderMaterial != 0)
            {
                // On update, the installation, serial number, second item number, item group and
                // basis price are taken from the model as given.
                quoteOrder.FR_Installation = model.InstallationId;
                quoteOrder.Unit = model.Unit;
                quoteOrder.SerialNo = model.SerialNumber;
                quoteOrder.ItemNr2 = model.ItemNumber2;
                quoteOrder.ItemGroup = model.ItemGroup;
                quoteOrder.BasisPrice = model.BasisPrice;

                _quoteOrderMaterialRepository.Update(quoteOrder);
            }
            //create
            else
            {
                // On create, the model's InstallationId is ignored and the installation is copied
                // from the parent quote, so a quote with model.QuoteId has to exist.
                var parentQuoteOrder = _quoteOrderRepository.FindById(model.QuoteId);

                quoteOrder.FR_Installation = parentQuoteOrder.FR_Installation;
                // The 0 id that selected this branch is replaced by GetNextId before Create.
                quoteOrder.ID_QuoteOrderMaterial = _quoteOrderMaterialRepository.GetNextId();

                // Looks the article up by number and supplier. When a match is found, its unit,
                // second article number, item group and customer price override the values set
                // above. When nothing is found, the model's Unit stays and ItemNr2, ItemGroup and
                // BasisPrice keep their defaults.
                var materialUnit = _materialHelperManager.FindMaterialInMultipleSources(model.ArticleNumber, model.SupplierId, true, false);

                if (materialUnit != null)
                {
                    quoteOrder.Unit = materialUnit.Unit;
                    quoteOrder.ItemNr2 = materialUnit.ArticleNumber2;
                    quoteOrder.ItemGroup = materialUnit.ItemGroup;
                    quoteOrder.BasisPrice = materialUnit.CustomerPrice;
                }
                // The creation time is local time from DateTime.Now.
                quoteOrder.CreationDateValue = DateTime.Now;

                _quoteOrderMaterialRepository.Create(quoteOrder);
            }

            // FR_QuoteOrder equals model.QuoteId in both branches, so the quote flagged is always
            // the one the line was saved under.
            _quoteOrderRepository.MarkQuoteAsChanged(quoteOrder.FR_QuoteOrder);
        }

        public List<QuoteMaterialModel> GetQuoteMaterialsNotAddedToOrderByQuoteId(int quoteId)
        {
            // AddedToOrder == 0 keeps only lines not yet carried to an order; lines with any other
            // value are left out.
            return _quoteOrderMaterialRepository.Get(material => material.FR_QuoteOrder == quoteId && material.AddedToOrder == 0)
               .Select(BuildMaterialModel)
               .ToList();
        }

        public void SaveQuoteMaterialModels(MaterialsCreationModel creationModel)
        {

            // Each item is saved separately through SaveQuoteMaterialModel and gets its own
            // MarkQuoteAsChanged. Id is never set, so it stays 0 and every item takes the create
            // branch. An empty item list saves nothing and marks nothing.
            foreach (var materialInfoItem in creationModel.MaterialInfoItems)
            {
                // QuoteId.Value throws InvalidOperationException when QuoteId has no value. A
                // SupplierId above 0 replaces each item's supplier, and a QuantityMultiplier above
                // 0 scales quantities, otherwise 1 is used; item quantity 3 with multiplier 4
                // saves 12, and with multiplier 0 saves 3. A VATRate of -1 is replaced by the
                // MVASats setting.
                var quoteMaterial = new QuoteMaterialModel()
                {
                    QuoteId = creationModel.QuoteId.Value,
                    InstallationId = creationModel.InstallationId,
                    SupplierId = creationModel.SupplierId > 0 ? creationModel.SupplierId : materialInfoItem.SupplierId,
                    ArticleNumber = materialInfoItem.ArticleNumber,
                    Description = materialInfoItem.Description,
                    Quantity = materialInfoItem.Quantity * (creationModel.QuantityMultiplier > 0 ? creationModel.QuantityMultiplier : 1),
                    Unit = materialInfoItem.Unit,
                    Grouping1 = creationModel.Kb1,
                    Grouping2 = creationModel.Kb2,
                    Grouping3 = creationModel.Phase,
                    ItemNumber2 = materialInfoItem.ArticleNumber2,
                    CustomerPrice = materialInfoItem.Price,
                    CostPrice = materialInfoItem.CostPrice,
                    Vat = materialInfoItem.VATRate != -1 ? materialInfoItem.VATRate : _settingsManager.GetSettings().MVASats //-1 er om den ikke har funnet noen mva-rate

                };

                SaveQuoteMaterialModel(quoteMaterial);
            }
        }

        /// <summary>
        /// OverallPrice is computed as Quantity times Price, so 2.5 units at 40 gives 100.
        /// </summary>
        private QuoteMaterialModel BuildMaterialModel(QuoteOrderMaterial entity)
        {
            return new QuoteMaterialModel
            {
                Id = entity.ID_QuoteOrderMaterial,
                ArticleNumber = entity.ItemNr,
                Description = entity.Description,
                Quantity = entity.Quantity,
                Unit = entity.Unit,
                OverallPrice = entity.Quantity * entity.Price,
                AgreedPrice = entity.AgreedPrice,
                BasisPrice = entity.BasisPrice,
                BasisPriceOrigin = entity.BasisPriceOrigin,
                CostOrigin = entity.CostOrigin,
                CostPrice = entity.Cost,
                CustomerPrice = entity.Price,
                DiscountOrigin = entity.DiscountOrigin,
                PriceDiscount = entity.Discount,
                Vat = entity.VATRate,
                Grouping1 = entity.Grouping1,
                Grouping2 = entity.Grouping2,
                Grouping3 = entity.Grouping3,
                SupplierId = entity.FR_Grossist,
                InstallationId = entity.FR_Installation,
                QuoteId = entity.FR_QuoteOrder
            };
        }
    }
}
