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
		public static TaskScheduler CurrentSynchronizationContext =>
			SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;

		public static Task BeginInvokeOnMainThread(Action action) => Device.InvokeOnMainThreadAsync(action);

		public static Task BeginInvokeOnMainThread(Func<Task> func) => Device.InvokeOnMainThreadAsync(func);

		public static Task<T> BeginInvokeOnMainThread<T>(Func<T> func) => Device.InvokeOnMainThreadAsync<T>(func);

		public static Task BeginInvokeOnMainThreadAsync(Action action) => Device.InvokeOnMainThreadAsync(action);

		public static Task BeginInvokeOnMainThreadAsync(Func<Task> func) => Device.InvokeOnMainThreadAsync(func);

		public static Task<T> BeginInvokeOnMainThreadAsync<T>(Func<T> func) => Device.InvokeOnMainThreadAsync<T>(func);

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
