/*
 * Holds a value and runs a callback after each assignment, with no equality check, so assigning
 * the same value still fires it.
 */
using System;

namespace NorbeVio.Core.ViewModels
{
    public class Reactive<T>
    {
        private T _value;

        public Reactive(Action onSetAction)
        {
            OnSetAction = onSetAction;
        }

        /// <summary>
        /// This constructor seeds the value without running the callback.
        /// </summary>
        public Reactive(T value, Action onSetAction)
        {
            _value = value;
            OnSetAction = onSetAction;
        }

        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnSetAction.Invoke();
            }
        }

        public Action OnSetAction { get; set; }
    }
}
