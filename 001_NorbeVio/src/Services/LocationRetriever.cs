/*
 * Obtains device GPS positions in three ways: a one-off last-known read, a fresh fix that falls
 * back to a recent cached one, and a background worker that polls until it gets one fix and passes
 * it to a callback. Each way first checks and requests the when-in-use location permission. Start
 * launches the worker and Stop cancels it through a shared cancellation token source. Stop must
 * run before Start can be called again.
 */
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NorbeVio.Services
{
	internal class LocationRetriever
	{
		private readonly IDialogService _dialog;

		/// <summary>
		/// Read by the worker on every loop pass and replaced on each Start call; Stop cancels it.
		/// </summary>
		private CancellationTokenSource _retrievingGpsCancelationTokenSource;
		/// <summary>
		/// Receives the single position the worker obtains; it is invoked on the worker's
		/// thread-pool thread.
		/// </summary>
		private readonly Action<Position> _setPositionCallback;
		/// <summary>
		/// Non-null while a worker is running; it guards Start against a second concurrent worker.
		/// </summary>
		private Task _task;

		public LocationRetriever(IDialogService dialog, Action<Position> setPositionCallback)
		{
			_dialog = dialog;
			_setPositionCallback = setPositionCallback;
		}

		public async Task<Position> GetLastGpsPosition()
		{
			// Without permission the result is null, not an exception.
			if (await PermissionsHelper.CheckAndRequestAsync<Permissions.LocationWhenInUse>())
			{
				return await CrossGeolocator.Current.GetLastKnownLocationAsync();
			}

			return null;
		}

		/// <summary>
		/// Returns a fresh fix within waitNew, else the last known fix if it is younger than
		/// lastExpires, else null. For example, with lastExpires of 5 minutes, a cached fix taken
		/// 10 minutes ago is dropped. Any failure, including the permission request, yields null.
		/// </summary>
		public async Task<Position> GetGpsPositionOrGetCached(TimeSpan lastExpires, TimeSpan waitNew)
		{
			Position position = null;
			try
			{
				if (await PermissionsHelper.CheckAndRequestAsync<Permissions.LocationWhenInUse>())
				{
					try
					{
						position = await CrossGeolocator.Current.GetPositionAsync(waitNew);
					}
					catch (Exception)
					{
						position = null;
					}

					if (position == null)
					{
						position = await CrossGeolocator.Current.GetLastKnownLocationAsync();
						if (position != null)
						{
							if (position.Timestamp.Add(lastExpires) < DateTime.UtcNow)
							{
								position = null;
							}
						}
					}
				}
			}
			catch (Exception)
			{
				position = null;
			}

			return position;
		}

		public async Task Start(bool runSilently)
		{
			_retrievingGpsCancelationTokenSource = new CancellationTokenSource();
			if (_task != null)
			{
				throw new InvalidOperationException("Retrieving has already started.");
			}

			if (await PermissionsHelper.CheckAndRequestAsync<Permissions.LocationWhenInUse>())
			{
				// Disabled location services only trigger a notice; the worker still starts and
				// waits for them to be enabled.
				if (!CrossGeolocator.Current.IsGeolocationEnabled)
				{
					if (!runSilently)
					{
						await _dialog.ShowMessage(SharedStrings.Location_PleaseEnableLocation, SharedStrings.TimersTitle);
					}
				}

				_task = Task.Run(RetrievePositionWorker);
			}
			else
			{
				if (!runSilently)
				{
					await _dialog.ShowMessage(SharedStrings.Location_PleaseGrantLocationPermissions);
				}
			}
		}

		public void Stop()
		{
			_retrievingGpsCancelationTokenSource?.Cancel();
			_task = null;
		}

		private async Task RetrievePositionWorker()
		{
			// Loops until one position is delivered or cancellation is requested, retrying roughly
			// once per second after errors or while geolocation is disabled.
			while (!_retrievingGpsCancelationTokenSource.IsCancellationRequested)
			{
				try
				{
					if (CrossGeolocator.Current.IsGeolocationEnabled)
					{
						var position = await CrossGeolocator.Current.GetPositionAsync(null, _retrievingGpsCancelationTokenSource.Token);
						_setPositionCallback(position);
						// Only one position is delivered per Start; afterwards the worker ends,
						// but _task stays set until Stop.
						break;
					}
				}
				catch (TaskCanceledException)
				{
					// retrieving was cancelled, stop the worker
					break;
				}
				catch (Exception)
				{
					// Oh well, maybe next time guy
				}

				if (_retrievingGpsCancelationTokenSource.IsCancellationRequested)
				{
					return;
				}
				try
				{
					// A cancelled delay throws; it is swallowed, and the loop condition then ends
					// the worker.
					await Task.Delay(1000, _retrievingGpsCancelationTokenSource.Token);
				}
				catch
				{
					// ignored
				}
			}
		}
	}
}
