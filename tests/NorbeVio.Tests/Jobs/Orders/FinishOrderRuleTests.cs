/*
 * Exercises the finish screen for order 5001, checking the repair cause and finish date it writes
 * back to the order. The constructor seeds the order with one hour line and a finished checklist.
 * Each test adjusts the order or settings, opens FinishOrderViewModel, presses OK, then re-reads
 * the order in a new Controller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Content.FinishOrder;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Jobs.Orders
{
    /// <summary>
    /// Job 11's finish screen: the repair cause and finish date it stores with the order.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class FinishOrderRuleTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();

        public FinishOrderRuleTests()
        {
            JobScreen.Install(_app);
            using (var controller = new Controller())
            {
                controller.Context.Execute("UPDATE Settings SET IdAns = 101");
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", Hovedeier = true, IdAns = 101 });
                controller.Context.Insert(new TidAnnet { IdTid = 1, Ordrenummer = 5001, Antall = 2 });
                controller.Context.Insert(new SluttReg { ID_Sluttkontrollreg = 1, Ordrenummer = 5001, Navn = "Check", Ferdig = true });
            }
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Reads the order in its own Controller after OK, so the test sees what was stored.
        /// </summary>
        private static Ordre Order()
        {
            using (var controller = new Controller())
            {
                return controller.Context.Find<Ordre>(5001);
            }
        }

        private Task<FinishOrderViewModel> OpenAsync() =>
            _app.InitializeAsync<FinishOrderViewModel, FinishOrderViewModel.FinishOrderParams>(new FinishOrderViewModel.FinishOrderParams(5001));

        [Fact]
        public async Task ARepairOrderNeedsARepairCause()
        {
            using (var controller = new Controller())
            {
                // As a repair order, the screen stays invalid until a repair-cause category is
                // chosen; category 31 is the only one seeded.
                controller.Context.Execute("UPDATE Ordre SET OrdreType = ? WHERE IdOrdre = 5001", (int)OrderType.Repair);
                controller.Context.Insert(new Kategori { ID_Kategori = 31, Kategoritype = (int)KategoriType.RepairCause, Navn = "Worn out" });
            }
            var finish = await OpenAsync();

            Assert.False(finish.IsValid);
            finish.SelectedRepairCause = finish.RepairCauseCategories.Single(c => c.Id == 31);
            Assert.True(finish.IsValid);
            await ((CustomCommand)finish.OkCommand).ExecuteAwaitable(null);

            // The chosen category's id is stored on the order.
            Assert.Equal(31, Order().FRRepairCause);
        }

        [Fact]
        public async Task ThePlannedFinishIsStoredWhenChosen()
        {
            // Yesterday at 15:00; start and real start are set 7 hours earlier, at 08:00, with
            // date correction turned on in the settings.
            var planned = DateTime.Today.AddDays(-1).AddHours(15);
            using (var controller = new Controller())
            {
                controller.Context.Execute("UPDATE Settings SET AllowDateCorrection = 1");
                var order = controller.Context.Find<Ordre>(5001);
                order.StartDate = planned.AddHours(-7);
                order.FinishDate = planned;
                order.RealStartDate = planned.AddHours(-7);
                controller.Context.Update(order);
            }
            var finish = await OpenAsync();

            // Exactly one finish date option must be checked, and it must be the planned finish.
            Assert.True(finish.FinishDateItems.Single(d => d.Checked).Date == planned);
            await ((CustomCommand)finish.OkCommand).ExecuteAwaitable(null);

            // Pressing OK stores the checked option as the actual finish date.
            Assert.Equal(planned, Order().ActualFinishDateConverted);
        }
    }
}
