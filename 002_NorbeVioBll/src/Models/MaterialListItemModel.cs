/*
 * Builds one material-list row from one of three data-access entities: a material-list view, a
 * quote-order material, or a quote-order material view. Every public constructor goes through the
 * private one, which fills the shared fields and the formatted quantity text. Each public
 * constructor then adds only the fields its source has. The view constructor passes its entity on
 * as a QuoteOrderMaterial, so both quote forms get MaterialListType.Quotes.
 * MaterialCountStatusStatus compares Quantity with PlannedQuantity to grade how much has been
 * counted.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Dal.Models;
using System;

namespace NorbeVio.Bll.Models
{
    public class MaterialListItemModel
    {
        /// <summary>
        /// QuantityFormatted is the raw quantity, a space, then the text
        /// TextFormatters.GetMaterialUnitForUI returns for the unit. It is built once here, so
        /// later changes to Quantity or Unit leave it stale.
        /// </summary>
        private MaterialListItemModel(MaterialListType type, int id, string articleNumber, string articleNumber2, string description, double price, int installationId, double quantity, string unit, int supplierId)
        {
            Type = type;
            Id = id;
            ArticleNumber = articleNumber;
            ArticleNumber2 = articleNumber2;
            Description = description;
            TotalPrice = price;
            InstallationId = installationId;
            Quantity = quantity;
            QuantityFormatted = $"{quantity} {TextFormatters.GetMaterialUnitForUI(unit, false)}";
            Unit = unit;
            SupplierId = supplierId;
        }

        /// <summary>
        /// Missing nullable view values fall back to 0: TotalPrice, Pris, PlannedQuantity and
        /// Bestilling. The list type comes from the caller, not from the entity.
        /// </summary>
        public MaterialListItemModel(VMaterialList entity, MaterialListType type)
            : this(type, entity.IdMatr, entity.Varenummer, entity.Varenummer2, entity.Beskrivelse, entity.TotalPrice ?? 0, entity.FR_Installation, entity.Antall, entity.Enhet, entity.FR_Grossist)
        {
            MaterialId = entity.IdMatr;
            Price = entity.Pris ?? 0;
            PlannedQuantity = entity.PlannedQuantity ?? 0;
            PickFinished = entity.PlukkFerdig;
            IsLocked = entity.Locked;
            Purchasing = entity.Bestilling ?? 0;
            // Any ordered count above zero marks the row purchased; a null count or 0 leaves it
            // unpurchased.
            IsPurchased = (entity.BestiltAntall ?? 0) > 0;
            RelatedMaterialId = entity.FR_RelatedMaterial;
            CategoryName = entity.CategoryName;
            OrderNumber = entity.Ordrenummer;
            StoreName = entity.StoreName;
            SupplierBackofficeId = entity.GrossistID;
            SerialNumber = entity.SerieNummer;
        }

        /// <summary>
        /// SupplierBackofficeId is set only on this path; a plain QuoteOrderMaterial leaves it
        /// null.
        /// </summary>
        public MaterialListItemModel(VQuoteOrderMaterialList entity)
            : this(entity as QuoteOrderMaterial)
        {
            SupplierBackofficeId = entity.WholesalerId;
        }

        /// <summary>
        /// The unit price goes to the shared constructor as TotalPrice, while OverallPrice is
        /// quantity times price. For quantity 3 and price 10, TotalPrice is 10 and OverallPrice is
        /// 30. MaterialId, StoreName and PlannedQuantity stay at their defaults for quote rows.
        /// </summary>
        public MaterialListItemModel(QuoteOrderMaterial entity)
            : this(MaterialListType.Quotes, entity.ID_QuoteOrderMaterial, entity.ItemNr, entity.ItemNr2, entity.Description, entity.Price, entity.FR_Installation, entity.Quantity, entity.Unit, entity.FR_Grossist)
        {
            OverallPrice = entity.Quantity * entity.Price;
            VatRate = entity.VATRate;
            Grouping1 = entity.Grouping1;
            Grouping2 = entity.Grouping2;
            Grouping3 = entity.Grouping3;
            CostPrice = entity.Cost;
            AgreedPrice = entity.AgreedPrice;
            SerialNumber = entity.SerialNo;
            ItemGroup = entity.ItemGroup;
            // Only AddedToOrder equal to 1 counts as added.
            IsAddedToOrder = entity.AddedToOrder == 1;
            FR_QuoteOrder = entity.FR_QuoteOrder;
        }

        public MaterialListType Type { get; }
        public int Id { get; set; }
        public string ArticleNumber { get; set; }
        public string ArticleNumber2 { get; set; }
        public string Description { get; set; }
        public string QuantityFormatted { get; set; }
        public string OptionalContent { get; set; }
        public bool ShowPrice { get; set; }
        public double TotalPrice { get; set; }
        public double Price { get; set; }
        public bool IsInstallationOrder { get; set; }
        public double Quantity { get; set; }
        public bool PickFinished { get; set; }
        public string Unit { get; set; }
        public int InstallationId { get; set; }
        public int SupplierId { get; set; }
        public int FR_QuoteOrder { get; set; }
        public bool IsPurchased { get; set; }
        public bool IsLocked { get; set; }
        public int Purchasing { get; set; }
        public int RelatedMaterialId { get; set; }
        public string InstallationDisplayName { get; set; }
        /// <summary>
        /// The result is None when Quantity is exactly 0, All when Quantity equals PlannedQuantity
        /// exactly, and Some otherwise. Quantity 4 with planned 5 gives Some, and 5 with 5 gives
        /// All. Quantity 6 with planned 5 also gives Some. The double comparison is exact, so
        /// 4.9999 against 5 is Some.
        /// </summary>
        public MaterialsCountStatus MaterialCountStatusStatus
        {
            get
            {
                if (!Quantity.Equals(0))
                {
                    if (Quantity.Equals(PlannedQuantity))
                        return MaterialsCountStatus.All;

                    return MaterialsCountStatus.Some;
                }
                return MaterialsCountStatus.None;
            }
        }
        public double PlannedQuantity { get; set; }
        public string CategoryName { get; set; }
        /// <summary>
        /// Get-only, so it is assigned only in the material-list constructor and is 0 on quote
        /// rows; StoreName works the same way and stays null there.
        /// </summary>
        public int MaterialId { get; }
        public int? OrderNumber { get; set; }
        public string StoreName { get; }
        public bool ShowStoreName { get; set; }
        public string SupplierBackofficeId { get; set; }
        public int IdInstalledMaterial { get; set; }
        public double OverallPrice { get; set; }
        public string Grouping1 { get; set; }
        public string Grouping2 { get; set; }
        public string Grouping3 { get; set; }
        public double VatRate { get; set; }
        public double CostPrice { get; set; }
        public bool AgreedPrice { get; set; }
        public string SerialNumber { get; set; }
        public string ItemGroup { get; set; }
        public bool IsAddedToOrder { get; set; }
    }
}
