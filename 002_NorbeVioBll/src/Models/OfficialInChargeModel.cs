/*
 * Represents an official in charge, built either from a VAnsatte row or from a name alone.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    public class OfficialInChargeModel
    {
        private VAnsatte _entity;

        public OfficialInChargeModel(VAnsatte entity)
        {
            this._entity = entity;
            Name = entity.Navn;
            Id = _entity.IdAns;
            Department = _entity.AvdelingNavn;
        }
        /// <summary>
        /// The name-only form also fills DisplayName and leaves Id 0 and Department null. The
        /// entity form leaves DisplayName and DisplayDepartment null.
        /// </summary>
        public OfficialInChargeModel(string name)
        {
            Name = name;
            DisplayName = name;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Department { get; set; }
        public string DisplayDepartment { get; set; }
    }

}
