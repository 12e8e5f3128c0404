/*
 * Serves as the common base for material search results, each wrapping one search view row. Every
 * property reads straight from the wrapped entity on each access, so the model holds no copies and
 * shows any change to the entity. Subclasses add fields specific to their own row type.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models.MaterialSearch
{
    public abstract class BaseMaterialSearchItemModel
    {
        protected BaseMaterialSearchItemModel(VMaterialSearchBase entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// Fixed at construction; subclasses cast it back to the row type their constructor
        /// accepted.
        /// </summary>
        public VMaterialSearchBase Entity { get; }

        public string Description => Entity.Beskrivelse;

        public string ArticleNumber => Entity.VareNummer;

        public int FrSupplier => Entity.FR_Grossist;

        public double Price => Entity.Pris;

        public string Unit => Entity.Enhet;

        public bool IsFavourite => Entity.Favoritt;

        public string SortArticleNumber => Entity.SortVareNummer;

        public double PurchaseUnit => Entity.BestillingsEnhet;

        public double CostPrice => Entity.KostPris;

        public double VatRate => Entity.MVASats;

        public string URL => Entity.URL;
        public string Location1 => Entity.Location1;
        public string Location2 => Entity.Location2;
        public string Location3 => Entity.Location3;
    }
}
