/*
 * Tests data-access repositories against a reset test database. Each test creates only its own
 * tables and rows through Run, then resolves a repository from a container that holds just the
 * data-access module. Raw SQL is used where a table has no model class here.
 */
using System;
using System.Linq;
using NorbeVio.Dal;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using Unity;
using Xunit;

namespace NorbeVio.Tests.Dal
{
    [Collection(TestDatabase.Collection)]
    public class RepositoryTests
    {
        /// <summary>
        /// A field initializer, so each test's new class instance gets its own container.
        /// </summary>
        private readonly UnityContainer _container = new UnityContainer();

        public RepositoryTests()
        {
            TestDatabase.StartEmpty();
            new DataAccessRegistration().InitializeModule(_container);
        }

        /// <summary>
        /// Hands the action the Controller's SQLite connection and disposes the Controller
        /// afterwards. Each call opens its own Controller.
        /// </summary>
        private static void Run(Action<SQLite.SQLiteConnection> action)
        {
            using (var controller = new Controller())
            {
                action(controller.Context);
            }
        }

        [Fact]
        public void EventsOfAnOrderLeaveOutHiddenDeletedAndMobileHiddenOnes()
        {
            Run(db =>
            {
                db.CreateTable<OrderEvent>();
                // Only event 1 is expected back. Event 2 is hidden, event 3 is deleted, event 4 is
                // hidden on mobile and event 5 belongs to order 8.
                db.Insert(new OrderEvent { ID_OrderEvent = 1, FR_Order = 7 });
                db.Insert(new OrderEvent { ID_OrderEvent = 2, FR_Order = 7, Status = (int)OrderEventStatus.Hidden });
                db.Insert(new OrderEvent { ID_OrderEvent = 3, FR_Order = 7, Status = (int)OrderEventStatus.Deleted });
                db.Insert(new OrderEvent { ID_OrderEvent = 4, FR_Order = 7, HideEventOnMobile = 1 });
                db.Insert(new OrderEvent { ID_OrderEvent = 5, FR_Order = 8 });
            });

            var events = _container.Resolve<IOrderEventRepository>().GetEventsLinkedToOrder(7);

            Assert.Equal(new[] { 1 }, events.Select(e => e.ID_OrderEvent));
        }

        [Fact]
        public void DistanceForOrderSumsOnlyKilometreSalaryCodesOfThatOrder()
        {
            Run(db =>
            {
                db.CreateTable<LonnsArt>();
                db.CreateTable<Timeliste>();
                // Salary code 1 is measured in kilometres and code 2 in hours.
                db.Insert(new LonnsArt { IdLonn = 1, Enhet = (int)UnitsOfMeasure.Kilometers });
                db.Insert(new LonnsArt { IdLonn = 2, Enhet = (int)UnitsOfMeasure.Time });
                db.Insert(new Timeliste { IdOrdre = 5, IdLonn = 1, Antall = 12 });
                db.Insert(new Timeliste { IdOrdre = 5, IdLonn = 1, Antall = 8 });
                db.Insert(new Timeliste { IdOrdre = 5, IdLonn = 2, Antall = 3 });
                db.Insert(new Timeliste { IdOrdre = 6, IdLonn = 1, Antall = 100 });
            });

            var repository = _container.Resolve<IHoursAndCostsRepository>();

            // Order 5 has 12 + 8 = 20 on the kilometre code. The 3 on the hour code and order 6's
            // 100 are left out.
            Assert.Equal(20, repository.GetDistanceForOrder(5, 0));
            // Passing 2 as the second argument, which is the id of the hour-based salary code, is
            // expected to give 0.
            Assert.Equal(0, repository.GetDistanceForOrder(5, 2));
        }

        [Fact]
        public void RemovedFavouriteIsNotPickedAsTheOldest()
        {
            var repository = _container.Resolve<IFavoriteItemRepository>();
            Run(db => db.CreateTable<Favorittvare>());
            // Rows are created through the repository itself. By date, "A" is the older favourite.
            repository.Create(new Favorittvare { Varenummer = "A", Status = 1, Datolagttil = "2020-01-01 00:00:00" });
            repository.Create(new Favorittvare { Varenummer = "B", Status = 1, Datolagttil = "2021-01-01 00:00:00" });

            // Removing sets Status to 2 and keeps the row, which is why the next line can still
            // find "A".
            repository.RemoveFavorittvare(repository.FirstOrDefault(f => f.Varenummer == "A"));

            Assert.Equal(2, repository.FirstOrDefault(f => f.Varenummer == "A").Status);
            // "A" is older but removed, so "B" is the oldest remaining favourite.
            Assert.Equal("B", repository.GetOldestFavorittvare().Varenummer);
        }

        [Fact]
        public void NextIdCountsDownFromGlobalIdAndSkipsTakenIds()
        {
            Run(db =>
            {
                db.CreateTable<OrderEvent>();
                // SettingsLocal is created with raw SQL and holds only the GlobalID column.
                db.Execute("CREATE TABLE SettingsLocal (GlobalID INTEGER)");
                db.Execute("INSERT INTO SettingsLocal (GlobalID) VALUES (-1000)");
                // The id right below GlobalID is already taken.
                db.Insert(new OrderEvent { ID_OrderEvent = -1001 });
            });

            var nextId = _container.Resolve<IOrderEventRepository>().GetNextId();

            // Counting down from -1000 skips the taken -1001 and yields -1002. The next line
            // checks that this value is also written back to GlobalID.
            Assert.Equal(-1002, nextId);
            Run(db => Assert.Equal(-1002, db.ExecuteScalar<int>("SELECT GlobalID FROM SettingsLocal")));
        }
    }
}
