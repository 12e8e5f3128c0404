/*
 * Wraps Xamarin.Forms main-thread dispatch and Task.Run so that callers always get a Task back.
 * When Device.IsInvokeRequired is false the caller is already on the main thread, so the work runs
 * at once, in line. Its result or exception is then packed into a completed or faulted task, and a
 * Func<Task> result is unwrapped. The Async-named overloads forward to the same methods. The
 * fire-and-forget variants log faults through Logger.Error, because nobody awaits those tasks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorbeVio.Core.Logging;
using Xamarin.Forms;

namespace NorbeVio.Core.Helpers
{
	/// <summary>
	/// Runs work on the main (UI) thread or in the background; main-thread calls made from the main
	/// thread run at once.
	/// </summary>
	public static class ThreadHelper
	{
		/// <summary>
		/// Uses a scheduler bound to the current synchronization context, so continuations run on
		/// that context; with no context it falls back to the ambient TaskScheduler.
		/// </summary>
		public static TaskScheduler CurrentSynchronizationContext =>
			SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;

		public static Task BeginInvokeOnMainThread(Action action) => Device.IsInvokeRequired ? Device.InvokeOnMainThreadAsync(action) : Inline(() => { action(); return true; });

		public static Task BeginInvokeOnMainThread(Func<Task> func) => Device.IsInvokeRequired ? Device.InvokeOnMainThreadAsync(func) : Inline(func).Unwrap();

		public static Task<T> BeginInvokeOnMainThread<T>(Func<T> func) => Device.IsInvokeRequired ? Device.InvokeOnMainThreadAsync<T>(func) : Inline(func);

		public static Task BeginInvokeOnMainThreadAsync(Action action) => BeginInvokeOnMainThread(action);

		public static Task BeginInvokeOnMainThreadAsync(Func<Task> func) => BeginInvokeOnMainThread(func);

		public static Task<T> BeginInvokeOnMainThreadAsync<T>(Func<T> func) => BeginInvokeOnMainThread(func);

		private static Task<T> Inline<T>(Func<T> func)
		{
			try
			{
				return Task.FromResult(func());
			}
			catch (Exception ex)
			{
				return Task.FromException<T>(ex);
			}
		}

		public static Task BeginInvokeOnBackgroundThreadAsync(Action action) => Task.Run(action);

		public static Task BeginInvokeOnBackgroundThreadAsync(Func<Task> func) => Task.Run(func);

		public static Task BeginInvokeOnBackgrounThreadAsync(Func<Task> func) => Task.Run(func);

		/// <summary>
		/// Starts the work in the background without waiting; a failure is logged.
		/// </summary>
		public static void FireAndForget(Func<Task> func)
		{
			Task.Run(func).ContinueWith(t => Logger.Error(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
		}

		public static void FireAndForget(Action action)
		{
			Task.Run(action).ContinueWith(t => Logger.Error(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
		}
	}
}
