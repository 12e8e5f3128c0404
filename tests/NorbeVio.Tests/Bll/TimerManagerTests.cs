using System;
using System.Reflection;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using Unity;
using Xunit;
using TimerType = NorbeVio.Dal.Models.TimerType;

namespace NorbeVio.Tests.Bll
{
    [Collection(TestDatabase.Collection)]
    public class TimerManagerTests
    {
        [Fact]
        public void RunningTimerReportsTheWorkTimerWithThePositionItWasStartedAt()
        {
            TestDatabase.StartEmpty();
            using (var controller = new Controller())
            {
                controller.Context.CreateTable<Timer>();
                // A break timer started earlier sits beside the work timer, so the manager has to
                // choose the work timer rather than simply the first row.
                controller.Context.Insert(new Timer { IdTimer = 1, Type = TimerType.Break, StartDateTime = new DateTime(2026, 3, 2, 8, 0, 0) });
                // Coordinates are stored as integers in millionths of a degree. 59912345 /
                // 1,000,000 = 59.912345, and 10750000 / 1,000,000 = 10.75, as the assertion
                // expects.
                controller.Context.Insert(new Timer { IdTimer = 2, Type = TimerType.Work, StartDateTime = new DateTime(2026, 3, 2, 9, 30, 0), FR_Order = 17, Latitude = 59912345, Longitude = 10750000 });
            }
            var container = new UnityContainer();
            new DataAccessRegistration().InitializeModule(container);
            new NorbeVio.Bll.BusinessLogicRegistration().InitializeModule(container);
            new BusinessLogicRegistrationTests.UpperPartServices().InitializeModule(container);
            container.RegisterInstance<IMessenger>(new Messenger());
            // Any call on the dialog service throws, so reading the active timer must not open a
            // dialog.
            container.RegisterInstance(DispatchProxy.Create<IDialogService, BusinessLogicRegistrationTests.NotCalled>());
            container.RegisterType<ICache, ConcurrentMemoryCache>();

            var running = container.Resolve<ITimerManager>().GetActiveTimerInfo();

            // This TimerType is the business-logic enum, which is different from the data-access
            // TimerType aliased at the top.
            Assert.Equal((NorbeVio.Bll.Interfaces.TimerType.Work, 17), (running.Timer, running.OrderId));
            Assert.Equal((59.912345, 10.75), (running.Position.Latitude, running.Position.Longitude));
        }
    }
}
