/*
 * Represents a store choice, built either from a Lager record, which it keeps in Store, or from
 * separate id, code and name values, which leave Store null.
 */
namespace NorbeVio.Bll.Models
{
    using Dal.Models;
    using Resource.LocalizedStrings;

    public class StoreItemModel
    {
        public Lager Store { get; set; }

        public int Id { get; set; }

        public string BackOfficeId { get; set; }

        public string Name { get; set; }

        public StoreItemModel(int id, string backOfficeId, string name)
        {
            Id = id;
            BackOfficeId = backOfficeId;
            Name = name;
        }

        public StoreItemModel(Lager store)
        {
            Store = store;
            Id = store.LagerNr;
            BackOfficeId = store.IdBaksystem;
            Name = store.LagerNavn;
        }

        public string FormattedStoreName
        {
            get
            {
                if (string.IsNullOrEmpty(BackOfficeId))
                {
                    return Name;
                }

                // With BackOfficeId "12" and Name "Main" the result is "12 - Main"; a null or
                // empty BackOfficeId gives Name alone.
                return BackOfficeId + " - " + Name;
            }
        }

        /// <summary>
        /// Each read builds a new instance with id -1, an empty BackOfficeId and no Store, so its
        /// formatted name is just the localized text.
        /// </summary>
        public static StoreItemModel FromWholesaler => new StoreItemModel(-1, string.Empty, SharedStrings.StoreItemEdit_FromWholesaler);
    }
}
