/*
 * Decides whether an item number counts as a miscellaneous item, looks up material data for an
 * item number across three stores, and rounds quantities up to whole purchase packages. A lookup
 * searches the price list, then own stock, then main stock. In each store it prefers the requested
 * supplier, then the preferred supplier from settings, then optionally any row. Settings are read
 * from the settings manager on every call, so a change there applies from the next call. The
 * string overload of the quantity adjustment reuses the lookup to find the package size, then
 * applies the numeric rounding.
 */
using System;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Managers
{
    internal class MaterialHelperManager : IMaterialHelperManager
    {
        readonly ISettingsManager _settingsManager;
        readonly IEgetLagerRepository _egetLagerRepository;
        readonly IHovedLagerRepository _hovedLagerRepository;
        readonly IPrislisteRepository _prislisteRepository;

        public MaterialHelperManager(ISettingsManager settingsManager, IEgetLagerRepository egetLagerRepository, IHovedLagerRepository hovedLagerRepository, IPrislisteRepository prislisteRepository)
        {
            _settingsManager = settingsManager;
            _egetLagerRepository = egetLagerRepository;
            _hovedLagerRepository = hovedLagerRepository;
            _prislisteRepository = prislisteRepository;
        }

        /// <summary>
        /// Checks if an item number is a miscellaneous item.
        /// </summary>
        public bool IsMiscellaneousItem(string itemNumber)
        {
            // Null or empty item numbers count as miscellaneous, and returning here keeps the
            // later length and comparison checks from ever seeing null.
            if (string.IsNullOrEmpty(itemNumber)) return true;

            var canParseInt = int.TryParse(itemNumber, out int itemNumberInt);
         
            // With the local flag set, any text that parses to zero, such as "0" or "000", counts
            // as miscellaneous.
            if (_settingsManager.GetSettingsLocal().VisTallKeysVarenr && canParseInt && itemNumberInt == 0) return true;

            var settings = _settingsManager.GetSettings();
         
            // The single configured miscellaneous number is matched ignoring case.
            if (!string.IsNullOrEmpty(settings.EMVareNrDiv) && settings.EMVareNrDiv.Equals(itemNumber, StringComparison.OrdinalIgnoreCase)) return true;
         
            // The range checks run only when both bounds are configured.
            if (!string.IsNullOrEmpty(settings.DivVareMin) && !string.IsNullOrEmpty(settings.DivVareMax))
            {
         
                // Numeric range: with bounds "100" and "199", item "150" parses and falls inside,
                // so it is miscellaneous. Item "250" fails here and falls through to the text
                // check below.
                if (canParseInt && int.TryParse(settings.DivVareMin, out int divVareMin) && int.TryParse(settings.DivVareMax, out int divVareMax) && divVareMin <= itemNumberInt && itemNumberInt <= divVareMax) return true;
         
                // Text range for values that are not plain integers. The item's length must lie
                // between the two bound lengths, and the item must sort between the bounds by
                // culture-sensitive string comparison, so bounds "A100" and "A199" accept "A150".
                if (settings.DivVareMin.Length <= itemNumber.Length && settings.DivVareMax.Length >= itemNumber.Length && settings.DivVareMin.CompareTo(itemNumber) <= 0 && settings.DivVareMax.CompareTo(itemNumber) >= 0) return true;
            }
         
            return false;
        }

        /// <summary>
        /// Fetches material information in multiple sources based on item number and/or item number 2.
        /// </summary>
        public FindMaterialModel FindMaterialInMultipleSources(string articleNumber, int fkSupplier, bool useArticleNr2, bool strictSupplierId)
        {
            // The first search is by item number. The second item number is tried only when
            // nothing was found and the caller allows it.
            FindMaterialModel findMaterialResult = FindInItemNrOrItemNr2(shouldUseItemNumber2: false, articleNumber, fkSupplier, strictSupplierId);
            if (findMaterialResult == null && useArticleNr2) findMaterialResult = FindInItemNrOrItemNr2(shouldUseItemNumber2: true, articleNumber, fkSupplier, strictSupplierId);
            return findMaterialResult;
        }

        /// <summary>
        /// Searches the price list, own stock and main stock in that order and returns from the
        /// first store that yields a row. Matching is on the second item number when the flag is
        /// set. Returns null when no store yields a row.
        /// </summary>
        FindMaterialModel FindInItemNrOrItemNr2(bool shouldUseItemNumber2, string articleNumber, int fkSupplier, bool strictSupplierId)
        {
            var preferredSupplierId = _settingsManager.GetSettings().ForetrukketGrossist;

            var prisListe = !shouldUseItemNumber2
                    ? _prislisteRepository.Get(x => x.VareNummer == articleNumber).ToList()
                    : _prislisteRepository.Get(x => x.VareNummer2 == articleNumber).ToList();

         
            if (prisListe.Any())
            {
         
                // Within a store, a row for the requested supplier wins. LastOrDefault takes the
                // last such row in the order the repository returned them.
                var prisItem = prisListe.LastOrDefault(x => x.FR_Grossist == fkSupplier);
         
                if (prisItem != null) return MapPricelistToFindMaterialModel(prisItem);
         
                // Otherwise it falls back to the supplier marked as preferred in settings.
                prisItem = prisListe.LastOrDefault(x => x.FR_Grossist == preferredSupplierId);
         
                if (prisItem != null) return MapPricelistToFindMaterialModel(prisItem);
         
                // Without strict supplier matching, any row will do and the first one is taken.
                // With it, the search moves on to the next store.
                if (!strictSupplierId)
                    return MapPricelistToFindMaterialModel(prisListe.First());
            }

            
            var ownStoreItems = !shouldUseItemNumber2
                    ? _egetLagerRepository.Get(x => x.VareNummer == articleNumber).ToList()
                    : _egetLagerRepository.Get(x => x.VareNummer2 == articleNumber).ToList();
            
            if (ownStoreItems.Any())
            {
                var egetLagerItem = ownStoreItems.LastOrDefault(x => x.FR_Grossist == fkSupplier);
                if (egetLagerItem != null) return MapOwnStoreToFindMaterialModel(egetLagerItem);
                egetLagerItem = ownStoreItems.LastOrDefault(x => x.FR_Grossist == preferredSupplierId);
                if (egetLagerItem != null) return MapOwnStoreToFindMaterialModel(egetLagerItem);
                if (!strictSupplierId)
                    return MapOwnStoreToFindMaterialModel(ownStoreItems.First());
            }

            var mainStoreItems = !shouldUseItemNumber2
                    ? _hovedLagerRepository.Get(x => x.VareNummer == articleNumber).ToList()
                    : _hovedLagerRepository.Get(x => x.VareNummer2 == articleNumber).ToList();
            
            if (mainStoreItems.Any())
            {
                var hovedLagerItem = mainStoreItems.LastOrDefault(x => x.FR_Grossist == fkSupplier);
                if (hovedLagerItem != null) return MapDepartmentStoreToFindMaterialModel(hovedLagerItem);
                hovedLagerItem = mainStoreItems.LastOrDefault(x => x.FR_Grossist == preferredSupplierId);
                if (hovedLagerItem != null) return MapDepartmentStoreToFindMaterialModel(hovedLagerItem);

                if (!strictSupplierId)
                    return MapDepartmentStoreToFindMaterialModel(mainStoreItems.First());
            }
           
            // Reached when every store is empty for this number, or, under strict matching, no
            // store has a row for either supplier.
            return null;
        }

        /// <summary>
        /// Each mapper tags its result with its store through StorePlacement: own stock here, and
        /// main stock and price list in the two mappers below.
        /// </summary>
        FindMaterialModel MapOwnStoreToFindMaterialModel(Dal.Models.EgetLager ownStoreItem) => new FindMaterialModel
        {
            ArticleNumber = ownStoreItem.VareNummer,
            Description = ownStoreItem.Beskrivelse,
            Unit = ownStoreItem.Enhet,
            CustomerPrice = ownStoreItem.Pris,
            VATRate = ownStoreItem.MVASats,
            FK_Supplier = ownStoreItem.FR_Grossist,
            PurchasingUnit = ownStoreItem.BestillingsEnhet,
            ArticleNumber2 = ownStoreItem.VareNummer2,
            CostPrice = ownStoreItem.KostPris,
            ItemGroup = ownStoreItem.VareGruppe,
            URL = ownStoreItem.URL,
            StorePlacement = StorePlacement.OwnStore
        };

        FindMaterialModel MapDepartmentStoreToFindMaterialModel(Dal.Models.Hovedlager mainStoreItem) => new FindMaterialModel
        {
            ArticleNumber = mainStoreItem.VareNummer,
            Description = mainStoreItem.Beskrivelse,
            Unit = mainStoreItem.Enhet,
            CustomerPrice = mainStoreItem.Pris,
            VATRate = mainStoreItem.MVASats,
            FK_Supplier = mainStoreItem.FR_Grossist,
            PurchasingUnit = mainStoreItem.BestillingsEnhet,
            ArticleNumber2 = mainStoreItem.VareNummer2,
            CostPrice = mainStoreItem.KostPris,
            ItemGroup = mainStoreItem.Varegruppe,
            URL = mainStoreItem.URL,
            StorePlacement = StorePlacement.DepartmentStore
        };

        FindMaterialModel MapPricelistToFindMaterialModel(Dal.Models.Prisliste pricelistItem) => new FindMaterialModel
        {
            ArticleNumber = pricelistItem.VareNummer,
            Description = pricelistItem.Beskrivelse,
            Unit = pricelistItem.Enhet,
            CustomerPrice = pricelistItem.Pris,
            VATRate = pricelistItem.MVASats,
            FK_Supplier = pricelistItem.FR_Grossist,
            PurchasingUnit = pricelistItem.BestillingsEnhet,
            ArticleNumber2 = pricelistItem.VareNummer2,
            CostPrice = pricelistItem.KostPris,
            ItemGroup = pricelistItem.Varegruppe,
            URL = pricelistItem.URL,
            StorePlacement = StorePlacement.Supplier
        };

        public double AdjustQuantityWithPurchaseUnit(string articleNumber, int supplierId, double originalQuantity)
        {
            // A non-strict lookup by primary item number only, so a row from any store and any
            // supplier can supply the package size.
            var findMaterialModel = FindMaterialInMultipleSources(articleNumber, supplierId, useArticleNr2: false, strictSupplierId: false);
            // Items found in no store keep their quantity unchanged.
            return findMaterialModel != null
                ? AdjustQuantityWithPurchaseUnit(originalQuantity, findMaterialModel.PurchasingUnit)
                : originalQuantity;
        }

        public bool IsMiscOrInPriceList(string itemNumber)
        {
            // The upper-cased number is compared with the stored upper-case number. The
            // miscellaneous check runs first and short-circuits, so a null or empty number returns
            // true without querying the price list.
            string itemNumberUpper = itemNumber?.ToUpper();
            return IsMiscellaneousItem(itemNumber) || _prislisteRepository.Any(x => x.VarenummerUpper == itemNumberUpper);
        }

        /// <summary>
        /// Adjust the quantity of a single materials item with package size if necessary.
        /// </summary>
        public double AdjustQuantityWithPurchaseUnit(double quantity, double purchaseUnit)
        {
            double materialsListRowQuantityAdjustedForPackageSize = quantity;
         
            // Package rounding applies only when it is enabled in settings and a package holds
            // more than one unit. Otherwise the quantity is returned as given.
            if (_settingsManager.GetSettings().LagerInnstillingerFlags.UsePackageSize && purchaseUnit > 1)
            {
                // Rounds up to whole packages: quantity 7 with package 5 gives ceil(1.4) = 2
                // packages, so 10.
                materialsListRowQuantityAdjustedForPackageSize = Math.Ceiling(quantity / purchaseUnit) * purchaseUnit;
            }
         
            return materialsListRowQuantityAdjustedForPackageSize;
        }
    }
}
