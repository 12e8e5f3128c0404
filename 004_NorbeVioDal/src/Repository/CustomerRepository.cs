/*
 * Finds a Kunde by KundeNummer and deletes every Kunde row through a Controller's async context.
 */
using System.Threading.Tasks;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class CustomerRepository : BaseRepositoryAsync<Kunde>, ICustomerRepository
    {
        public Kunde GetCustomer(int customerNumber)
        {
            return FirstOrDefault(customer => customer.KundeNummer == customerNumber);
        }

        public async Task DeleteAll()
        {
            // The using block keeps the Controller alive until the awaited delete completes, then
            // disposes it, even if the delete throws.
            using (var controller = new Controller())
            {
                await controller.AsyncContext.DeleteAllAsync<Kunde>();
            }
        }
    }
}
