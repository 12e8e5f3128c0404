/*
 * Tracks which objects have declared themselves busy; the app counts as busy while any remain.
 * Each start and finish raises IsBusyChanged, and OnSuspend finishes the requestors registered for
 * automatic removal.
 */
using System;
using System.Collections.Generic;

namespace NorbeVio.Core.Messaging
{
	public static class IsBusyListener
	{
		#region Nested Members

		private static HashSet<object> _requestors = new HashSet<object>();

		private static List<object> _requestorsToRemoveOnSuspend = new List<object>();

		#endregion

		public static event Action IsBusyChanged;

		public static void IsBusyStart(object requestor, bool autoRemoveOnSuspend = false)
		{
			// This is a HashSet, so starting twice with one requestor still needs only one finish.
			_requestors.Add(requestor);

			if (autoRemoveOnSuspend)
			{
				_requestorsToRemoveOnSuspend.Add(requestor);
			}

			IsBusyChanged?.Invoke();
		}

		public static void IsBusyFinished(object requestor)
		{
			_requestors.Remove(requestor);

			IsBusyChanged?.Invoke();
		}

		public static bool IsAnybodyBusy => _requestors.Count > 0;

		public static void OnSuspend()
		{
			foreach (object requestor in _requestorsToRemoveOnSuspend)
			{
				IsBusyFinished(requestor);
			}
		}
	}
}
