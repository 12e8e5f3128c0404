using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorbeVio.Core.Helpers
{
	/// <summary>
	/// Runs only the last of a burst of actions: each call cancels the one still waiting and runs
	/// its own action once the delay has passed without a newer call.
	/// </summary>
	public class ThrottleHelper
	{
		private readonly object _lock = new object();
		private CancellationTokenSource _cancellation;

		public void Throttle(Action<Task> action, int milliseconds)
		{
			CancellationToken token;
			lock (_lock)
			{
				_cancellation?.Cancel();
				_cancellation = new CancellationTokenSource();
				token = _cancellation.Token;
			}

			Task.Delay(milliseconds, token)
				.ContinueWith(action, token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
		}
	}
}
