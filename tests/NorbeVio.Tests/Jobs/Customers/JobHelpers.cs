/*
 * Replaces app services in the test's Unity container with DispatchProxy fakes. Fake sends each
 * interface call to a test function, while RecordDialogs logs every dialog call and answers yes/no
 * questions from a queue. Both reach the wrapper's private container by reflection and register
 * the proxy as the instance. Default turns a null answer into a value the method's return type
 * accepts, wrapped in a completed task for async signatures. The other helpers open a screen's
 * page menu, build its view and save settings.
 */
using System;
using System.Collections.Generic;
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
    /// For the customer, document, report and purchasing jobs: services the host cannot give
    /// (the office sync, a supplier) answered by a function, and dialogs recorded with their
    /// arguments (popups answered with null, questions from a queue, empty = "No").
    /// </summary>
    public static class JobHelpers
    {
        /// <summary>
        /// The proxy passes the method name and arguments to answer, and its result goes through
        /// Default. Answer is set before registration, so the instance is usable as soon as it is
        /// resolved.
        /// </summary>
        public static T Fake<T>(AppFixture app, Func<string, object[], object> answer) where T : class
        {
            var fake = DispatchProxy.Create<T, Answering>();
            ((Answering)(object)fake).Answer = answer;
            Unity(app).RegisterInstance<T>(fake);
            return fake;
        }

        public static RecordedDialogs RecordDialogs(AppFixture app, params bool[] answers)
        {
            var dialog = DispatchProxy.Create<IDialogService, RecordedDialogs>();
            var recorded = (RecordedDialogs)(object)dialog;
            foreach (var answer in answers)
            {
                recorded.Answers.Enqueue(answer);
            }
            Unity(app).RegisterInstance<IDialogService>(dialog);
            // Passes the proxy to ContentViewModel's private static setup, together with the
            // resolved navigation service and messenger, so content view models also use the
            // recorded dialog service.
            typeof(ContentViewModel).GetMethod("StaticInitialize", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { app.Resolve<INavigationService>(), dialog, app.Resolve<IMessenger>() });
            return recorded;
        }

        /// <summary>
        /// Opens the screen's page menu as its button does and taps the item; false when the menu
        /// does not offer it.
        /// </summary>
        public static async Task<bool> TapPageMenuAsync<TContext>(RecordedDialogs dialogs, NorbeVio.Content.Shared.NavigationContentViewModel<TContext> viewModel, NorbeVio.Bll.Enums.MenuItemModelId item)
            where TContext : class
        {
            await ((CustomCommand)viewModel.NavigationBarVM.ShowPageMenuCommand).ExecuteAwaitable(new Xamarin.Forms.ContentView());
            // Takes the last MenuPopupViewModel shown, which is the menu the command just opened;
            // its first argument holds the items and the handler. If no menu popup was recorded,
            // Args is null and this line throws.
            var menu = (NorbeVio.Content.Shared.MenuInitializeParameters)dialogs.Shown.FindLast(d => d.ViewModel == typeof(NorbeVio.Content.Shared.MenuPopupViewModel)).Args[0];
            var tapped = Array.Find(menu.MenuItems, m => m.MenuId == item);
            if (tapped == null)
                return false;
            await menu.CommandHandlerAsync(tapped);
            return true;
        }

        /// <summary>
        /// Builds the screen's view around the view model, as navigation does; controls with
        /// one-way-to-source bindings (e.g. a groupings editor's validity) then report to it.
        /// </summary>
        public static Xamarin.Forms.View Present(AppFixture app, ContentViewModel viewModel) => app.OnMainThread(() =>
        {
            var view = app.Container.ResolveViewFor(viewModel.GetType());
            view.BindingContext = viewModel;
            return view;
        });

        /// <summary>Changes the Settings row the way the app's own settings screens save it.</summary>
        public static void ChangeSettings(AppFixture app, Action<NorbeVio.Dal.Models.Settings> change)
        {
            var manager = app.Resolve<NorbeVio.Bll.Interfaces.ISettingsManager>();
            var settings = manager.GetSettings();
            change(settings);
            manager.UpdateSettings(settings);
        }

        /// <summary>
        /// Reads the wrapper's private _container field so that instances can be registered
        /// directly on the Unity container.
        /// </summary>
        private static UnityContainer Unity(AppFixture app) =>
            (UnityContainer)typeof(UnityContainerWrapper).GetField("_container", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Container);

        /// <summary>
        /// For example, Task&lt;int&gt; with null gives a completed Task of 0, Task&lt;string&gt;
        /// with null gives a completed Task of null, void gives null, and int with 5 gives 5.
        /// </summary>
        internal static object Default(Type type, object value)
        {
            if (type == typeof(Task))
                return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result)
                    .Invoke(null, new[] { value ?? (result.IsValueType ? Activator.CreateInstance(result) : null) });
            }
            return value ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
        }

        public class Answering : DispatchProxy
        {
            public Func<string, object[], object> Answer { get; set; }

            protected override object Invoke(MethodInfo method, object[] args) => Default(method.ReturnType, Answer(method.Name, args));
        }

        public class RecordedDialogs : DispatchProxy
        {
            public List<(string Method, Type ViewModel, object[] Args)> Shown { get; } = new List<(string, Type, object[])>();
            public Queue<bool> Answers { get; } = new Queue<bool>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                Shown.Add((method.Name, method.IsGenericMethod ? method.GetGenericArguments()[0] : null, args));
                if (method.ReturnType == typeof(Task<bool>))
                {
                    // An empty queue answers false ("No"). With answers true and false, the first
                    // question gets true and every later one gets false.
                    var answer = Answers.Count > 0 && Answers.Dequeue();
                    var afterHide = Array.Find(args, a => a is Func<bool, Task>) as Func<bool, Task>;
                    // When an argument is a Func<bool, Task>, it is run with the answer, and the
                    // returned task finishes only after that callback does. GetResult rethrows the
                    // callback's exception.
                    return afterHide == null ? Task.FromResult(answer) : afterHide(answer).ContinueWith(t => { t.GetAwaiter().GetResult(); return answer; });
                }
                // Popups and any other calls get Default's value, which is a completed Task or
                // null for reference types.
                return Default(method.ReturnType, null);
            }
        }
    }
}
