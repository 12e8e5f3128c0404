/*
 * Implements ICommand over async delegates. Each run pushes the command onto a static stack and
 * pops it in finally, so IsCommandExecuting tells whether any command anywhere is running.
 * OnCommandExecuted fires after every run, even one that throws. The generic subclass checks the
 * parameter's type before calling its typed delegates.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Core.ViewModels
{
    public class CustomCommand : ICommand
    {
        /// <summary>
        /// A null value means the command can always execute.
        /// </summary>
        private readonly Func<object, bool> _canExecute;
        private readonly Func<object, Task> _execute;

        public static bool IsCommandExecuting
        {
            get
            {
                // Static, so it reflects every CustomCommand, not just one instance.
                return _commandStack.Count > 0;
            }
        }

        public static event Action OnCommandExecuted;

        public CustomCommand(Func<object, Task> execute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
        }

        public CustomCommand(Func<Task> execute) : this(_ => execute())
        {
            // The base constructor receives a non-null lambda, so this body check is what rejects
            // a null execute.
            if (execute == null)
                throw new ArgumentNullException("execute");
        }

        public CustomCommand(Func<object, Task> execute, Func<object, bool> canExecute) : this(execute)
        {
            if (canExecute == null)
                throw new ArgumentNullException("canExecute");

            _canExecute = canExecute;
        }

        public CustomCommand(Func<Task> execute, Func<bool> canExecute) : this(_ => execute(), _ => canExecute())
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            if (canExecute == null)
                throw new ArgumentNullException("canExecute");
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public async Task ExecuteAwaitable(object parameter)
        {
            try
            {
                // TryPop removes the top entry, which may belong to another overlapping command,
                // so only the stack's count carries meaning.
                _commandStack.Push(this);
                await _execute(parameter);
            }
            finally
            {
                _commandStack.TryPop(out _);
                // Raised after the pop, so a handler sees IsCommandExecuting false when this was
                // the only command running.
                OnCommandExecuted?.Invoke();
            }
        }

        /// <summary>
        /// Does not check CanExecute. Being async void, any exception from the delegate is raised
        /// on the synchronization context instead of being returned to the caller.
        /// </summary>
        public async void Execute(object parameter)
        {
            await ExecuteAwaitable(parameter);
        }

        public void ChangeCanExecute()
        {
            // Copied to a local so that a handler removed concurrently cannot cause a null call.
            var eventHandler = CanExecuteChanged;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        public static ConcurrentStack<CustomCommand> _commandStack = new ConcurrentStack<CustomCommand>();
    }

    public class CustomCommand<T> : CustomCommand
    {
        /// <summary>
        /// A non-null value must be a T. Null is accepted for reference types and Nullable&lt;&gt;,
        /// and rejected for other value types; for example, null is rejected for
        /// CustomCommand&lt;int&gt; but accepted for CustomCommand&lt;int?&gt;.
        /// </summary>
        private static bool IsValidParameter(object o)
        {
            if (o != null)
            {
                return o is T;
            }

            var t = typeof(T);
            if (Nullable.GetUnderlyingType(t) != null)
            {
                return true;
            }

            return !t.GetTypeInfo().IsValueType;
        }

        public CustomCommand(Func<T, Task> execute)
            : base(o => IsValidParameter(o) ? execute((T)o) : Task.CompletedTask)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
        }

        public CustomCommand(Func<T, Task> execute, Func<T, bool> canExecute)
            : base(o => IsValidParameter(o) ? execute((T)o) : Task.CompletedTask, o => IsValidParameter(o) && canExecute((T)o))
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            if (canExecute == null)
                throw new ArgumentNullException("canExecute");
        }
    }
}
