/*
 * Holds the observable progress state of a sync run and bridges a background sync thread to the UI
 * thread. Counters and the operation text are bound properties set through SetField, and setting
 * Running to true starts a once-a-second loop that updates Passed. The Display* methods post an
 * event to the main thread and then block the calling thread on a shared ManualResetEvent. They
 * stay blocked until the UI answers through UserSelected, DisplayMultipleDevicesReportFinished or
 * MessageBoxResult, each of which stores its result before calling Resume. Because one event and
 * one result field per kind are shared, only one prompt can be waiting at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using NorbeVio.Sync.BufferObjects;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Sync
{
    public class SyncClientStatus : ViewModelBase, ISyncClientController
    {
        /// <summary>
        /// Raised on the main thread with the names to choose from; the handler must answer through
        /// UserSelected, or the waiting sync thread stays blocked.
        /// </summary>
        public event Action<List<string>, bool> DisplayPickUser;

        public event Action DisplayMultipleDevicesReportAction;

        /// <summary>
        /// The handler must call MessageBoxResult for DisplayMessageBox to return, even when
        /// waitForResult is false, because that method blocks in either case.
        /// </summary>
        public event Action<string, string, bool> DisplayMessage;

        public event Action<bool, string> SyncFinished;

        //these are for C# threading
        private object _runningLock = new object();

        //all main thread only
        private string _currentOperationText;

        public string CurrentOperationText
        {
            get { return _currentOperationText; }
            set { SetField(ref _currentOperationText, value); }
        }

        private TimeSpan _passed;

        public TimeSpan Passed
        {
            get { return _passed; }
            set { SetField(ref _passed, value); }
        }

        private double _kiloBytesSent;

        public double KiloBytesSent
        {
            get { return _kiloBytesSent; }
            set { SetField(ref _kiloBytesSent, value); }
        }

        private double _kiloBytesRecieved;

        public double KiloBytesRecieved
        {
            get { return _kiloBytesRecieved; }
            set { SetField(ref _kiloBytesRecieved, value); }
        }

        private bool _running;
        /// <summary>
        /// Bumped each time MeasureTimeAsync starts; a loop keeps running only while its own number
        /// is still the latest, so a restart ends the older loop.
        /// </summary>
        private int _timerGeneration;
        private readonly Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Starts unsignaled, is reset before every prompt and is set by Resume.
        /// </summary>
        private ManualResetEvent _waitEvent;

        //for handling pickuser
        private BufferObjects.HandymanUser _pickedUser;

        private bool _displayMultipleDevicesReportResult = false;
        private int _messageBoxResult = 0;

        public SyncClientStatus()
        {
            _waitEvent = new ManualResetEvent(false);
            ResetCounters();
        }

        public void ResetCounters()
        {
            CurrentOperationText = string.Empty;
            Passed = TimeSpan.FromSeconds(0);
            KiloBytesSent = 0;
            KiloBytesRecieved = 0;
            Running = false;
        }

        //Can be set from every thread!
        public bool Running
        {
            get
            {
                lock (_runningLock)
                {
                    return _running;
                }
            }
            set
            {
                bool changed;
                lock (_runningLock)
                {
                    changed = SetField(ref _running, value);
                }

                // Running is read again outside the lock, and the timer loop starts only on a
                // false-to-true change, so setting true twice does not start a second loop.
                if (changed && Running)
                {
                    ThreadHelper.FireAndForget(MeasureTimeAsync);
                }
            }
        }

        private bool MeasureTimeOnce()
        {
            var running = Running;
            if (running)
            {
                //System.Diagnostics.Stopwatch has resolution of system tick.
                Passed = TimeSpan.FromMilliseconds(stopwatch.ElapsedMilliseconds);
                return true;
            }
            else
            {
                stopwatch.Stop();
                return false;
            }
        }

        private async Task MeasureTimeAsync()
        {
            // Uses its own stopwatch, so Passed counts from this start and not from an earlier
            // run.
            var sw = Stopwatch.StartNew();
            var generation = Interlocked.Increment(ref _timerGeneration);

            // Exits within about one second after Running becomes false or a newer loop bumps the
            // generation.
            while (Running && generation == Volatile.Read(ref _timerGeneration))
            {
                Passed = TimeSpan.FromMilliseconds(sw.ElapsedMilliseconds);//System.Diagnostics.Stopwatch has resolution of system tick.
                await Task.Delay(1000);//wait 1 seconds
            }
        }

        public void NotificationMessage(string s)
        {
            CurrentOperationText = s;
        }

        public void ResetSentRecieveStatistics()
        {
            KiloBytesSent = 0;
            KiloBytesRecieved = 0;
        }

        public void IncrementBytesSent(int bytesSentCount)
        {
            // Divides by 1024.0 so partial kilobytes are kept: 1536 bytes adds 1.5.
            KiloBytesSent += bytesSentCount / 1024.0;
        }

        public void IncrementBytesReceived(int bytesReceivedCount)
        {
            KiloBytesRecieved += bytesReceivedCount / 1024.0;
        }

        public void OnSyncFinished(bool success, string message)
        {
            // Clearing Running also ends the timer loop at its next check.
            Running = false;
            CurrentOperationText = message;

            if (SyncFinished != null)
            {
                ThreadHelper.BeginInvokeOnMainThreadAsync(
               () =>
               {
                   SyncFinished(success, message);
               });
            }
        }

        public BufferObjects.HandymanUser DisplayPickUserDialog(List<string> names, bool isCompanySelectName)
        {
            // Cleared first so an answer from an earlier prompt is not returned.
            _pickedUser = null;
            _waitEvent.Reset();

            ThreadHelper.BeginInvokeOnMainThreadAsync(
                   () =>
                   {
                       DisplayPickUser?.Invoke(names, isCompanySelectName);
                   });

            // Blocks the calling sync thread until UserSelected calls Resume.
            Suspend();

            return _pickedUser;
        }

        public void UserSelected(BufferObjects.HandymanUser user)
        {
            _pickedUser = user;
            Resume();
        }

        public bool DisplayMultipleDevicesReport()
        {
            _waitEvent.Reset();
            ThreadHelper.BeginInvokeOnMainThreadAsync(
               () =>
               {
                   DisplayMultipleDevicesReportAction?.Invoke();
               });

            // Waits for DisplayMultipleDevicesReportFinished, which stores the result read here.
            Suspend();
            return _displayMultipleDevicesReportResult;
        }

        public void DisplayMultipleDevicesReportFinished(bool result)
        {
            _displayMultipleDevicesReportResult = result;
            Resume();
        }

        public int DisplayMessageBox(string message, string additionalInfoText, bool waitForResult)
        {
            _waitEvent.Reset();
            ThreadHelper.BeginInvokeOnMainThreadAsync(
               () =>
               {
                   DisplayMessage?.Invoke(message, additionalInfoText, waitForResult);
               });

            // Waits for MessageBoxResult; the returned code is whatever that call stored.
            Suspend();
            return _messageBoxResult;
        }

        private void Suspend()
        {
            // The callers reset before dispatching so a Resume left over from an earlier prompt
            // does not let this wait pass at once.
            _waitEvent.WaitOne();
        }

        /// <summary>
        /// Called on its own, without one of the result setters, it releases the waiter with the
        /// stored field unchanged, so DisplayPickUserDialog would then return null.
        /// </summary>
        public void Resume()
        {
            _waitEvent.Set();
        }

        public void MessageBoxResult(int messageBoxResult)
        {
            _messageBoxResult = messageBoxResult;
            Resume();
        }
    }
}
