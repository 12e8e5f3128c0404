/*
 * Holds three repositories over material data. MaterialsRepository reads per-order material
 * aggregates and stocktaking counts from tables and views. MateriellKategoriRepository looks up an
 * article's category without regard to case. MottakRepository adds nothing to its base class.
 * Lookups through FirstOrDefault return null when nothing matches.
 */
#region Using Directives

using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Dal.Repository.Base;

using System;
using System.Linq;

using static System.Globalization.CultureInfo;

#endregion

namespace NorbeVio.Dal.Repository
{
    internal class MaterialsRepository : BaseRepositoryAsync<Materiell>, IMaterialsRepository
    {
        public StocktakingStatus GetOwnStoreStocktakingStatus()
        {
            return GetRows<StocktakingStatus>("SELECT CountedItems, AllItems FROM OwnStoreStocktakingStatusView", Array.Empty<object>())[0];
        }

        public UsedMaterialsInfo GetUsedMaterialsInfo(int orderId)
        {
            // Each total() counts the order's material lines: Items those with Innstalled 0,
            // Installed those above 0, Planned those with PlannedQuantity above 0, and Remaning
            // the planned ones with PlukkFerdig 0. The aggregate always gives one row, with 0.0
            // totals for an order without materials.
            return GetRows<UsedMaterialsInfo>("SELECT total(CASE WHEN Materiell.Innstalled=0 THEN 1 ELSE 0 END) AS Items, total(CASE WHEN Materiell.Innstalled>0 THEN 1 ELSE 0 END) AS Installed,total(CASE WHEN Materiell.PlannedQuantity>0 THEN 1 ELSE 0 END) AS Planned,total(CASE WHEN Materiell.PlannedQuantity>0 AND PlukkFerdig = 0 THEN 1 ELSE 0 END) AS Remaning FROM Materiell WHERE Ordrenummer = " + orderId.ToString(), Array.Empty<object>())[0];
        }

        public TotalForArticleResult GetTotalForArticle( int orderNumber, string articleNumber)
        {
            // Returns null when the view has no row for this order and article pair.
            return GetRows<TotalForArticleResult>("SELECT OldQuantity, NewQuantity FROM get_TotalForArticle WHERE Ordrenummer = ? And Varenummer = ?", orderNumber, articleNumber).FirstOrDefault<TotalForArticleResult>();
        }

        public VCheckMatAndHours GetMaterialsAndHoursInfo(int orderId)
        {
            return GetRows<VCheckMatAndHours>("SELECT * From Checklist_CheckMatAndHours Where IdOrdre = ?", orderId).FirstOrDefault<VCheckMatAndHours>();
        }

    }

    internal class MateriellKategoriRepository : BaseRepositoryAsync<MateriellKategori>, IMateriellKategoriRepository
    {

        public string GetCategoryName(string articleNumber)
        {
            // VareNr is compared in lower case on both sides. The LEFT JOIN keeps the
            // MateriellKategori row, so an entry with no matching Kategori yields a NULL name.
            return ExecuteScalar<string>("SELECT Kategori.Navn FROM MateriellKategori LEFT JOIN Kategori On Kategori.ID_Kategori = MateriellKategori.FR_Kategori WHERE LOWER(VareNr) = LOWER(?)", articleNumber);
        }

        public MateriellKategori GetCategory(string articleNumber)
        {
            return GetRows<MateriellKategori>("SELECT * FROM MateriellKategori WHERE LOWER(VareNr) = LOWER(?)", articleNumber).FirstOrDefault<MateriellKategori>();
        }
    }

    public class MottakRepository : BaseRepositoryAsync<Mottak>, IMottakRepository
    {
    }
}
