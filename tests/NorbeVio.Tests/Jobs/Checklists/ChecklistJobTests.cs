/*
 * Runs the order-checklist and conformity-declaration screens end to end against the shared test
 * database. The constructor makes employee 101 the current user and seeds order 5001 with a single
 * checklist type that has one point. Each test drives view models through AppFixture, then reads
 * rows back through a fresh Controller to check what was saved. The class belongs to the
 * TestDatabase collection, so xUnit does not run its tests in parallel with the collection's other
 * classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Content.ChecklistAdd;
using NorbeVio.Content.ChecklistItemDetails;
using NorbeVio.Content.ChecklistList;
using NorbeVio.Content.ChecklistName;
using NorbeVio.Content.CommonItemContent;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Jobs.Checklists
{
    /// <summary>
    /// Jobs 32-33: order checklists and the declaration of conformity.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class ChecklistJobTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own fixture,
        /// and Dispose releases it afterwards.
        /// </summary>
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public ChecklistJobTests()
        {
            // The screen recorder is installed before seeding and before any view model is
            // initialized.
            _screen = JobScreen.Install(_app);
            using (var controller = new Controller())
            {
                // Pointing Settings at employee 101 makes that employee the current user, which
                // matches the IdAns on the seeded order.
                controller.Context.Execute("UPDATE Settings SET IdAns = 101");
                controller.Context.Insert(new Ansatte { IdAns = 101, Navn = "Ola Nordmann", Innstillinger = 64 | 2 });
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "P-5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", Hovedeier = true, IdAns = 101 });
                controller.Context.Insert(new SluttkontrollType { ID_SluttkontrollType = 1, Navn = "Earth fault check" });
                // There is exactly one checklist type and it has one point at position 1, so Job32
                // can call Single on the add screen's items and on the content items.
                controller.Context.Insert(new Sluttkontroll { id = 1, FR_SluttkontrollType = 1, Pos = 1, Datatype = ChecklistItemType.CarriedoutNotrelevant, Tekst = "Earth electrode connected" });
            }
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Uses a fresh Controller so it sees what the view models committed; ToArray reads the
        /// rows before the controller is disposed.
        /// </summary>
        private static SluttReg[] Checklists()
        {
            using (var controller = new Controller())
            {
                return controller.Context.Table<SluttReg>().ToArray();
            }
        }

        [Fact]
        public async Task Job32_AddAChecklistToAnOrderAndTickAPoint()
        {
            var added = new List<int>();
            // The callback collects the ids the add screen reports and returns a completed task so
            // the command can finish.
            var add = await _app.InitializeAsync<ChecklistAddViewModel, ChecklistAddViewModel.NavigationData>(
                new ChecklistAddViewModel.NavigationData(5001, (ids, mode) => { added.AddRange(ids); return Task.CompletedTask; }));
            // Tapping the only checklist type creates one SluttReg row for the order.
            await add.ItemTappedCommand.ExecuteAwaitable(add.Items.Single());

            var checklist = Assert.Single(Checklists());
            // The row's Ordrenummer holds the order's IdOrdre, 5001, not its "P-5001" number.
            Assert.Equal((5001, 1), (checklist.Ordrenummer, checklist.FR_SluttkontrollType));
            Assert.Equal(new[] { checklist.ID_Sluttkontrollreg }, added);

            var content = await _app.InitializeAsync<CommonItemContentChecklistViewModel, CommonItemContentViewModel.NavigationData>(
                new CommonItemContentChecklistViewModel.NavigationDataChecklist { OrderId = 5001, ChecklistId = checklist.ID_Sluttkontrollreg, SourceType = ChecklistSourceType.Standard });
            // The content items load after initialization returns, so the test polls until the
            // single point is there.
            await WaitFor(() => content.Items?.Count == 1);
            // One tap on the point's state command is expected to store "2" as the state of point
            // 1.
            await ((CustomCommand)content.Items.Single().ChangeStateCommand).ExecuteAwaitable(null);

            Assert.Equal("2", Assert.Single(Checklists()).GetState(1));
        }

        [Fact]
        public async Task Job33_DeclareConformityForTheOrder()
        {
            var conformity = await _app.InitializeAsync<ChecklistItemConformityViewModel, ChecklistItemConformityViewModelParameters>(
                new ChecklistItemConformityViewModelParameters(5001));
            // With nothing selected yet, the declaration is not valid.
            Assert.False(conformity.IsValid);

            conformity.SelectedRegulationValue = conformity.RegulationList[0];
            conformity.SelectedStandardValue = conformity.StandardList[1];
            conformity.SelectedAppliesToItem = conformity.AppliesToList[2];
            conformity.HasAdditionalDocumentation = true;
            await ((CustomCommand)conformity.SubmitCommand).ExecuteAwaitable(null);

            Ordre order;
            using (var controller = new Controller())
            {
                order = controller.Context.Find<Ordre>(5001);
            }
            // The selected regulation and standard texts go to DokumentTekst1 and DokumentTekst2,
            // and Dokumentinfo is expected to be 1002 for these picks with additional
            // documentation set.
            Assert.Equal((conformity.RegulationList[0].Text, conformity.StandardList[1].Text, 1002), (order.DokumentTekst1, order.DokumentTekst2, order.Dokumentinfo));
            // A second screen on the same order has to load the same choices from the saved order.
            var reopened = await _app.InitializeAsync<ChecklistItemConformityViewModel, ChecklistItemConformityViewModelParameters>(
                new ChecklistItemConformityViewModelParameters(5001));
            Assert.Equal((conformity.RegulationValue, conformity.StandardListValue, conformity.AppliesToList[2].Key, true),
                (reopened.RegulationValue, reopened.StandardListValue, reopened.SelectedAppliesToItem.Key, reopened.HasAdditionalDocumentation));
        }

        /// <summary>
        /// Checks the condition up to 100 times with 50 ms between checks, about five seconds in
        /// all, then asserts it one last time, so a condition that never holds fails the test.
        /// </summary>
        private static async Task WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(50);
            }
            Assert.True(condition());
        }
    }
}
