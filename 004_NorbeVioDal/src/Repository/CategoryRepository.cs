/*
 * Reads Kategori rows and related views for order list filters, reject reasons, discrepancies and
 * replacement causes. Most queries select from a view whose name comes from nameof, so renaming
 * one of those types changes the SQL. The rest filter Kategori on KategoriType values, either in
 * SQL or through the inherited Get predicate.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    internal class CategoryRepository : BaseRepositoryAsync<Kategori>, ICategoryRepository
    {
        private const int DiscrepancyCategoryType = 14;
        private const int EventDismissalReasonCategoryType = 21;

        /// <summary>
        /// Derives NewOrder and DefaultValue from Innstillinger. A ones digit of 1 makes NewOrder
        /// 0, and any value of 10 or more makes DefaultValue 1. So Innstillinger 11 gives NewOrder
        /// 0 and DefaultValue 1, while 2 gives NewOrder 1 and DefaultValue 0.
        /// </summary>
        public List<Kategori> GetAllOrderCategories()
        {
            return GetRows<Kategori>($@"SELECT ID_Kategori, IdBaksystem, Navn, CASE WHEN ( Innstillinger % 10 ) = 1 THEN 0 ELSE 1 END AS NewOrder, 
                CASE WHEN Innstillinger >= 10 THEN 1 ELSE 0 END AS DefaultValue, KB1, KB2, Fase, KBInputKreves, Std_KB1, Std_KB2, Std_Fase, StdSjekklister, Verdier_KB1, Verdier_KB2, 
                Verdier_Fase, FR_Avdeling, StdLonnsArt, KundeSignaturKreves FROM Kategori WHERE KategoriType = 1");

        }

        public List<Kategori> GetCategoriesForOrderListFilter()
        {
            return GetRows<Kategori>($@"SELECT * FROM {nameof(CategoryOrderView)}");
        }

        /// <summary>
        /// Asks only whether the view has a row, using EXISTS with LIMIT 1, instead of loading the
        /// list; the two Has methods below do the same for their views.
        /// </summary>
        public bool HasCategoriesForOrderListFilter()
        {
            return ExecuteScalar<bool>($@"select exists (SELECT 1 FROM {nameof(CategoryOrderView)} limit 1)");
        }

        public List<Kategori> GetExtra1CategoriesForOrderListFilter()
        {
            return GetRows<Kategori>($@"SELECT * FROM {nameof(CategoryOrderExtra1View)}");
        }

        public bool HasExtra1CategoriesForOrderListFilter()
        {
            return ExecuteScalar<bool>($@"select exists (SELECT 1 FROM {nameof(CategoryOrderExtra1View)} limit 1)");
        }

        public List<Kategori> GetExtra2CategoriesForOrderListFilter()
        {
            return GetRows<Kategori>($@"SELECT * FROM {nameof(CategoryOrderExtra2View)}");
        }

        public bool HasExtra2CategoriesForOrderListFilter()
        {
            return ExecuteScalar<bool>($@"select exists (SELECT 1 FROM {nameof(CategoryOrderExtra2View)} limit 1)");
        }

        public List<Kategori> GetPriorityCategoriesForOrderListFilter()
        {
            return GetRows<Kategori>($@"SELECT ID_Kategori, IdBaksystem, Navn FROM Kategori WHERE KategoriType = 10");
        }

        /// <summary>
        /// Counts only categories whose Kategoritype is 0, 1 or 999.
        /// </summary>
        public int GetNumberOfCategories()
        {
            return ExecuteScalar<int>($@"SELECT COUNT(*) FROM Kategori WHERE Kategoritype IN (0, 1, 999)");
        }

        /// <summary>
        /// Returns discrepancy categories for the given department plus those whose FR_Avdeling is
        /// 0, which match whatever departmentId is passed.
        /// </summary>
        public List<Kategori> GetCategoryDiscrepancies(int departmentId)
        {
            return Get(kategori => (kategori.Kategoritype == DiscrepancyCategoryType
                                    && (kategori.FR_Avdeling == departmentId || kategori.FR_Avdeling == 0))).ToList();
        }

        public List<Kategori> GetRejectReasonCategoriesForOrder()
        {
            return GetRows<Kategori>($@"SELECT * FROM {nameof(CategoryReasonsToRejectView)}");
        }

        public List<Kategori> GetRejectReasonCategoriesForQuote()
        {
            return GetRows<Kategori>($@"SELECT * FROM {nameof(CategoryReasonsToRejectQuotesView)}");
        }

        /// <summary>
        /// This overload takes no department; it reads CategoryDiscrepancyView and returns
        /// VBaseCategory rows instead of Kategori.
        /// </summary>
        public List<VBaseCategory> GetCategoryDiscrepancies()
        {
            return GetRows<VBaseCategory>($@"SELECT * FROM {nameof(CategoryDiscrepancyView)}");
        }

        /// <summary>
        /// Uses the inherited Get predicate with the dismissal type constant, so no SQL text is
        /// written here.
        /// </summary>
        public List<Kategori> GetEventDismissalCategories()
        {
            return Get(category => category.Kategoritype == EventDismissalReasonCategoryType).ToList();
        }

        public List<VCategoryReplacementCause> GetCategoryReplacementCauses()
        {
            return GetRows<VCategoryReplacementCause>($@"SELECT * FROM {nameof(CategoryReplacementCauseView)}");
        }
    }
}
