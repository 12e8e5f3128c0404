/*
 * Copies a wholesaler project row's id, name, wholesaler-side id and address into settable
 * properties, and keeps the row in Project, whose setter is private.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    public class WholesalerProjectModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string WholesalerId { get; set; }
        public string Address { get; set; }
        public string StreetNumber { get; set; }
        public string Address2 { get; set; }
        public string PostalCode { get; set; }
        public string Town { get; set; }

        public GrossistProsjekt Project { get; private set; }

        /// <summary>
        /// Values are copied once here, so editing the properties later does not change the stored
        /// row.
        /// </summary>
        public WholesalerProjectModel(GrossistProsjekt project)
        {
            Id = project.IdGrossistProsjekt;
            Name = project.Navn;
            WholesalerId = project.IdFraGrossist;
            Address = project.Adresse1;
            StreetNumber = project.Gatenummer;
            Address2 = project.Adresse2;
            PostalCode = project.Postnummer;
            Town = project.PostSted;

            Project = project;
        }
    }
}
