using System;
using System.Threading;
using Xamarin.Forms;

namespace NorbeVio.Core.Helpers
{
	/// <summary>
	/// Calls back once after the interval, or every interval when repeating, until disposed.
	/// Start calls back on the main thread, StartOnWorkerThread on a worker thread. A negative
	/// interval counts as zero.
	/// </summary>
	public class Timer : IDisposable
	{
		private readonly TimeSpan _interval;
		private readonly Action _callback;
		private readonly bool _repeat;
		private System.Threading.Timer _timer;

		public Timer(TimeSpan interval, Action callback, bool repeat = false)
		{
			_interval = interval < TimeSpan.Zero ? TimeSpan.Zero : interval;
			_callback = callback;
			_repeat = repeat;
		}

		public void Start()
		{
			Run(() => Device.BeginInvokeOnMainThread(_callback));
		}

		public void StartOnWorkerThread()
		{
			Run(_callback);
		}

		public void Stop()
		{
			_timer?.Change(Timeout.Infinite, Timeout.Infinite);
		}

		public void Dispose()
		{
			_timer?.Dispose();
			_timer = null;
		}

		private void Run(Action tick)
		{
			Dispose();
			_timer = new System.Threading.Timer(state => tick(), null, _interval, _repeat ? _interval : Timeout.InfiniteTimeSpan);
		}
	}
}
