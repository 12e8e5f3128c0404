/*
 * Lists employees from the view whose Saksbehandler flag is 1. The view name comes from
 * nameof(AnsatteView), so renaming that type changes the SQL.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class AnsatteViewRepository : BaseRepositoryAsync<VAnsatte>, IAnsatteViewRepository
    {
        public List<VAnsatte> GetOfficialInCharges()
        {
            return GetRows<VAnsatte>($"SELECT * FROM {nameof(AnsatteView)} WHERE Saksbehandler = 1");
        }
    }
}
