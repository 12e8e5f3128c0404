/*
 * Read-only view over a picklist picker row that exposes its id, name, goal, order id and
 * reference, reading each from the wrapped entity on every access.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models.MaterialSearch
{
    public class PicklistModel
    {
        public int Id => _entity.Id;
        public string Name=>_entity.Name;
        public int Goal=>_entity.Mal;
        public int OrderId => _entity.IdOrdre;
        public string Referense => _entity.Referanse;

        public PicklistModel(VMaterialSearchPicklistPicker entity)
        {
            _entity = entity;
        }

        private readonly VMaterialSearchPicklistPicker _entity;
    }
}
