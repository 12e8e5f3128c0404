/*
 * Progress screen contract: progress reported as doubles, a cancellation source, a title with a
 * setter only, a status text, and async handling of stop and error statuses.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorbeVio.Core.ExceptionHandling;

namespace NorbeVio.Content.Shared
{
	public interface IProgressViewModel
	{
		IProgress<double> Progress { get; }
		CancellationTokenSource Cancellation { get; }
		string Title { set; }
		string Status { get; set; }

		Task OnStopAsync(Status status);
		Task OnErrorAsync(Status status);
	}
}
