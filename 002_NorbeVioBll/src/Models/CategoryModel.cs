/*
 * Holds a category with its grouping rules, default grouping values and allowed values. It can be
 * built from a full category row, from a replacement-cause view, or from a name alone. Only the
 * full-row constructor fills the grouping and flag fields; the other two leave them at their
 * defaults.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    public class CategoryModel
    {
        /// <summary>
        /// The KB1, KB2 and KBInputKreves flags count as set only when exactly 1, so a stored 2
        /// reads as false. Fase is copied as a number into Grouping3.
        /// </summary>
        public CategoryModel(Kategori kategori)
        {
            Id = kategori.ID_Kategori;
            IdBaksystem = kategori.IdBaksystem;
            Name = kategori.Navn;
            Grouping1 = kategori.KB1 == 1;
            Grouping2 = kategori.KB2 == 1;
            Grouping3 = kategori.Fase;
            GroupingRequired = kategori.KBInputKreves == 1;
            StandardGrouping1 = kategori.Std_KB1;
            StandardGrouping2 = kategori.Std_KB2;
            StandardGrouping3 = kategori.Std_Fase;
            ValuesGrouping1 = kategori.Grouping1Values;
            ValuesGrouping2 = kategori.Grouping2Values;
            ValuesGrouping3 = kategori.Grouping3Values;
            HasEvents = kategori.CategoryHasEvents;
            // Unlike the flags above, any nonzero NewOrder value counts as true.
            NewOrder = kategori.NewOrder == 0 ? false : true;
        }
        /// <summary>
        /// Only Id, IdBaksystem and Name are filled here, so the groupings, value lists and flags
        /// stay false or null.
        /// </summary>
        public CategoryModel(VCategoryReplacementCause kategori)
        {
            Id = kategori.CategoryId;
            IdBaksystem = kategori.IdBaksystem;
            Name = kategori.Name;
        }
        public CategoryModel(string name)
        {
            Name = name;
        }
        public int Id { get; set; }
        public string IdBaksystem { get; set; }
        public string Name { get; set; }
        public bool Grouping1 { get; set; }
        public bool Grouping2 { get; set; }
        public int Grouping3 { get; set; }
        public bool GroupingRequired { get; set; }
        public string StandardGrouping1 { get; set; }
        public string StandardGrouping2 { get; set; }
        public string StandardGrouping3 { get; set; }
        public IReadOnlyCollection<GroupingValue> ValuesGrouping1 { get; set; }
        public IReadOnlyCollection<GroupingValue> ValuesGrouping2 { get; set; }
        public IReadOnlyCollection<GroupingValue> ValuesGrouping3 { get; set; }
        public bool HasEvents { get; set; }
        public bool NewOrder { get; set; }
        /// <summary>
        /// Built on every read, so "10" and "Travel" give "10 - Travel"; a null IdBaksystem gives "
        /// - Travel".
        /// </summary>
        public string DisplayName => $"{IdBaksystem} - {Name}";
    }
}
