/*
 * Adds a bulk delete of all Prisliste rows to the inherited repository operations.
 */
using System.Threading.Tasks;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class PrislisteRepository : BaseRepositoryAsync<Prisliste>, IPrislisteRepository
    {
        /// <summary>
        /// Opens its own Controller and awaits DeleteAllAsync on its async context; the controller
        /// is disposed after the delete completes.
        /// </summary>
        public async Task DeleteAll()
        {
            using (var controller = new Controller())
            {
                await controller.AsyncContext.DeleteAllAsync<Prisliste>();
            }
        }
    }
}
