/*
 * Bridges a view event to an ICommand by reflection. Attaching looks up the event by name on the
 * view's runtime type, binds the private OnEvent method as a handler of that event's delegate type
 * and subscribes it. Detaching unsubscribes that stored delegate and clears the stored state.
 * EventName has to be set before the behavior is attached, because it is read only at that point.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using NorbeVio.Behaviors.Base;
using Xamarin.Forms;

namespace NorbeVio.Behaviors
{
    /// <summary>
    /// Runs a command when the named event of the attached view fires. The command parameter is
    /// CommandParameter when set, else the event args passed through EventArgsConverter, else the
    /// event args themselves.
    /// </summary>
    public class EventToCommandBehavior : BindableBehavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterProperty =
            BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        /// <summary>
        /// Event found at attach time, kept so detach can unsubscribe without a second lookup; null
        /// while detached.
        /// </summary>
        private EventInfo _eventInfo;
        /// <summary>
        /// The delegate subscribed at attach time, handed back to RemoveEventHandler on detach.
        /// </summary>
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        protected override void OnAttachedTo(View visualElement)
        {
            base.OnAttachedTo(visualElement);

            // Finds public events, inherited ones included, on the view's actual type; an unknown
            // name throws ArgumentException naming that type.
            _eventInfo = visualElement.GetType().GetRuntimeEvent(EventName)
                         ?? throw new ArgumentException($"EventToCommandBehavior: no event '{EventName}' on {visualElement.GetType().Name}");
            var method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // OnEvent takes two object parameters, so it can bind to handler types whose arguments
            // are reference types, such as EventHandler<TextChangedEventArgs>.
            _handler = method.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(visualElement, _handler);
        }

        protected override void OnDetachingFrom(View view)
        {
            // Skips unsubscribing when attach never stored an event and handler.
            if (_eventInfo != null && _handler != null)
                _eventInfo.RemoveEventHandler(view, _handler);
            _eventInfo = null;
            _handler = null;
            base.OnDetachingFrom(view);
        }

        private void OnEvent(object sender, object eventArgs)
        {
            if (Command == null)
                return;

            // A non-null CommandParameter wins even when a converter is set. The converter gets
            // target type object and a null parameter and culture. Example: with no parameter and
            // no converter, the raw event args reach the command.
            var parameter = CommandParameter
                            ?? (EventArgsConverter != null
                                ? EventArgsConverter.Convert(eventArgs, typeof(object), null, null)
                                : eventArgs);

            // Execute runs only when CanExecute accepts that same parameter; otherwise the event
            // is ignored.
            if (Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
