/*
 * Runs a callback once a given event has fired and every listed property of a bindable object has
 * raised PropertyChanged, in any order. The constructor hooks both sources. Each handler updates
 * shared state under one lock and then calls Evaluate, which fires the callback and clears the
 * trigger flag. Unsubscribe detaches both handlers and drops the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    /// <summary>
    /// Delegates execution waiting for all registered bindings to be evaluated and provided
    /// event to be triggered. After that forwards execution to provided callback.
    /// </summary>
    public class BindingsWaitAllEventSync
    {
        private Action _callback;
        private bool _triggered;

        /// <summary>
        /// Names still awaited. Each change notification removes one occurrence, so a name listed
        /// twice needs two notifications. Once the list is empty it stays empty, so later triggers
        /// fire the callback at once.
        /// </summary>
        private readonly List<string> _bindingsToWait = new List<string>();
        private readonly object _syncRoot = new object();
        private readonly Action<EventHandler> _eventUnsubscriber;
        private readonly BindableObject _control;

        public BindingsWaitAllEventSync(
            BindableObject control,
            IEnumerable<string> boundPropertyNamesToWait,
            Action<EventHandler> eventSubscriber,
            Action<EventHandler> eventUnsubscriber,
            Action callback)
        {
            _control = control;
            _control.PropertyChanged += PropertyChanged;

            _bindingsToWait.AddRange(boundPropertyNamesToWait);
            eventSubscriber(Triggered);
            _callback = callback;
            _eventUnsubscriber = eventUnsubscriber;
        }

        public void Unsubscribe()
        {
            if (_control != null)
            {
                _control.PropertyChanged -= PropertyChanged;
            }

            _eventUnsubscriber?.Invoke(Triggered);

            _callback = null;
        }

        private void PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            lock (_syncRoot)
            {
                if (_bindingsToWait.Contains(e.PropertyName))
                {
                    _bindingsToWait.Remove(e.PropertyName);
                }

                Evaluate();
            }
        }

        private void Triggered(object sender, EventArgs eventArgs)
        {
            lock (_syncRoot)
            {
                _triggered = true;
                Evaluate();
            }
        }

        /// <summary>
        /// Runs under the lock, so the callback also runs while the lock is held. Resetting the
        /// flag means each trigger gives at most one callback.
        /// </summary>
        private void Evaluate()
        {
            if (_triggered && !_bindingsToWait.Any())
            {
                _triggered = false;
                _callback?.Invoke();
            }
        }
    }
}
