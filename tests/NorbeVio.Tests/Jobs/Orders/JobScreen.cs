/*
 * Replaces the app's navigation and dialog services with recording fakes, so tests can see where a
 * view model navigates and can script the answers to its dialogs. Install builds both fakes with
 * DispatchProxy and disposes the navigation service the container currently resolves. It then
 * reaches the wrapper's private Unity container by reflection to register the fakes as instances,
 * and calls ContentViewModel's private static initializer so view models share the same fakes and
 * the app's messenger. Install has to run before the view model under test is created, which is
 * why each test constructor calls it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Tests.Support;
using Unity;

namespace NorbeVio.Tests.Jobs
{
    /// <summary>
    /// The screen around a view model under test: navigation that records where the view model
    /// goes, and dialogs answered from a queue (an empty queue answers "No"). Both replace the
    /// app's services in its container and in the view models' statics.
    /// </summary>
    public sealed class JobScreen
    {
        public Navigator Navigation { get; private set; }
        public Dialogs Dialog { get; private set; }

        public static JobScreen Install(AppFixture app)
        {
            // DispatchProxy.Create returns one object that both implements the interface and
            // derives from the proxy class, so the cast through object gives the test the proxy's
            // own members on that same instance.
            var screen = new JobScreen
            {
                Navigation = (Navigator)(object)DispatchProxy.Create<INavigationService, Navigator>(),
                Dialog = (Dialogs)(object)DispatchProxy.Create<IDialogService, Dialogs>(),
            };
            (app.Resolve<INavigationService>() as IDisposable)?.Dispose();
            // GetField returns null when no field of that name exists, and the following GetValue
            // would then throw NullReferenceException.
            var unity = (UnityContainer)typeof(UnityContainerWrapper).GetField("_container", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Container);
            // Once registered as instances, later Resolve calls for these interfaces return the
            // fakes instead of the app's services.
            unity.RegisterInstance<INavigationService>((INavigationService)(object)screen.Navigation);
            unity.RegisterInstance<IDialogService>((IDialogService)(object)screen.Dialog);
            // The argument array must match the initializer's parameters in count and order:
            // navigation, dialogs, then messenger.
            typeof(ContentViewModel).GetMethod("StaticInitialize", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { screen.Navigation, screen.Dialog, app.Resolve<IMessenger>() });
            return screen;
        }

        public class Navigator : DispatchProxy
        {
            /// <summary>
            /// Each entry holds the method name, the first generic type argument (null for a
            /// non-generic method) and the first argument (null when there is none).
            /// </summary>
            public List<(string Method, Type ViewModel, object Context)> Calls { get; } = new List<(string, Type, object)>();

            /// <summary>
            /// When no navigation has been recorded, LastOrDefault returns the default tuple with
            /// every field null, so Method == null means "not navigated yet".
            /// </summary>
            public (string Method, Type ViewModel, object Context) Last => Calls.LastOrDefault(c => c.Method.StartsWith("Navigate"));

            protected override object Invoke(MethodInfo method, object[] args)
            {
                // For example, NavigateToRootAsync<SyncViewModel>(parameters) is recorded as
                // ("NavigateToRootAsync", typeof(SyncViewModel), parameters).
                Calls.Add((method.Name, method.IsGenericMethod ? method.GetGenericArguments()[0] : null, args.Length > 0 ? args[0] : null));
                // A completed Task lets awaiting callers carry on at once.
                if (method.ReturnType == typeof(Task))
                    return Task.CompletedTask;
                // An empty list lets callers iterate the result without a null check.
                if (method.ReturnType == typeof(IEnumerable<ContentViewModel>))
                    return new List<ContentViewModel>();
                // Value types get their zero value, for example false or 0; reference types get
                // null.
                return method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        public class Dialogs : DispatchProxy
        {
            /// <summary>
            /// Each entry reads "MethodName: firstArgument".
            /// </summary>
            public List<string> Shown { get; } = new List<string>();
            public Queue<bool> Answers { get; } = new Queue<bool>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                Shown.Add(method.Name + ": " + (args.Length > 0 ? args[0] : null));
                // The && short-circuits, so Dequeue is never called on an empty queue, and an
                // empty queue answers false.
                if (method.ReturnType == typeof(Task<bool>))
                    return Task.FromResult(Answers.Count > 0 && Answers.Dequeue());
                if (method.ReturnType == typeof(Task))
                    return Task.CompletedTask;
                if (method.ReturnType.IsGenericType)
                    return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(method.ReturnType.GetGenericArguments()[0]).Invoke(null, new object[] { null });
                return method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }
    }
}
