/*
 * Times and reports navigation to content view models. LogContext serializes the navigation
 * context to JSON, writes one log line, and measures both steps. SendMetrics sends one App Center
 * event per navigation, named after the view model, whose timings GetSector turns into range
 * labels rather than exact values. Serialization errors are sent to Crashes instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;

namespace NorbeVio.Shared
{
    public class ContentAnalytics : IContentAnalytics
    {
        /// <summary>
        /// Types handed to ContextDataResolver when LogContext serializes navigation contexts.
        /// </summary>
        private static List<Type> _ignoredTypes =
            new List<Type>
            {
                typeof(Delegate), typeof(byte[]), typeof(System.Windows.Input.ICommand),
                typeof(INavigationService), typeof(IDialogService), typeof(Settings), typeof(SettingsLocal)
            };

        /// <summary>
        /// Upper bounds of the buckets GetSector uses for navigation timings; Int32.MaxValue closes
        /// the last bucket, so any smaller value finds one.
        /// </summary>
        private static List<int> _intervalsNavigation =
            new List<int>() { 0, 100, 250, 500, 750, 1000, 1500, 2000, 3000, 5000, Int32.MaxValue };
        /// <summary>
        /// Finer buckets, used for the JSON serialization and logger timings.
        /// </summary>
        private static List<int> _intervalsLogging =
            new List<int>() { 0, 10, 20, 30, 50, 80, 130, 200, 300, 500, Int32.MaxValue };

        /// <summary>
        /// Rounds the elapsed local-time span to whole milliseconds; Convert.ToInt32 throws
        /// OverflowException past the int range, about 24.8 days.
        /// </summary>
        public int GetElapsedMilliseconds(DateTime startTime) => Convert.ToInt32(DateTime.Now.Subtract(startTime).TotalMilliseconds);

        public Tuple<int, int> LogContext(ContentViewModel viewModel, object navigationContext, string navigationMode)
        {
            string contextInJson = null;
            int contextJsonTime = 0, loggerTime;
            if (navigationContext != null)
            {
                try
                {
                    var contextJsonStopWatch = StopWatchHelper.Start();
                    // Ignore skips reference cycles instead of throwing, so self-referencing
                    // contexts still serialize.
                    contextInJson = JsonConvert.SerializeObject(navigationContext, new JsonSerializerSettings
                    {
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                        ContractResolver = new ContextDataResolver(_ignoredTypes)
                    });
                    contextJsonTime = (int)StopWatchHelper.Stop(contextJsonStopWatch, comment: string.Empty);
                }
                catch (Exception e)
                {
                    // On failure the log line carries this placeholder and contextJsonTime stays
                    // 0, and the context's type name is reported to Crashes.
                    contextInJson = $"<unable to serialize info: \"{e.Message}\">";

                    var properties = new Dictionary<string, string> { { "type", navigationContext.GetType().FullName } };
                    Crashes.TrackError(e, properties);
                }
            }

            var stopWatchLogger = StopWatchHelper.Start();
            // Produces e.g. "#5 <mode> -> CustomerWizardWorkLocationStep {...}"; with a null
            // context the JSON part is empty.
            Logger.Info($"#{System.Environment.CurrentManagedThreadId} {navigationMode} -> {GetModelShortName(viewModel.GetType())} {contextInJson}");
            loggerTime = (int) StopWatchHelper.Stop(stopWatchLogger, comment: string.Empty);

            // Item1 is the JSON time and Item2 the logger time, in milliseconds.
            return new Tuple<int, int>(contextJsonTime, loggerTime);
        }

        public void SendMetrics(Type viewModelType, Type masterViewModelType, string navigationMode, int totalTime,
            int viewDisplayingTime, int initTime, int viewCreationTime, int viewBindingTime, int contextJsonTime, int loggerTime)
        {
            Analytics.TrackEvent(GetModelShortName(viewModelType),
                new Dictionary<string, string>
                {
                    { "Mode", navigationMode },
                    { "Master side", masterViewModelType == null ? "N/A" : GetModelShortName(masterViewModelType) },
                    { "Total delay (ms)", GetSector(totalTime, _intervalsNavigation) },
                    { "View creation (ms)", GetSector(viewCreationTime, _intervalsNavigation) },
                    { "View binding (ms)", GetSector(viewBindingTime, _intervalsNavigation) },
                    { "View displaying (ms)", GetSector(viewDisplayingTime, _intervalsNavigation) },
                    { "Model creation (ms)", GetSector(initTime, _intervalsNavigation) },
                    { "Context json (ms)", GetSector(contextJsonTime, _intervalsLogging) },
                    { "Logger (ms)", GetSector(loggerTime, _intervalsLogging) },
                });
        }

        /// <summary>
        /// Removes every "ViewModel" occurrence, e.g. CustomerWizardWorkLocationStepViewModel
        /// becomes CustomerWizardWorkLocationStep.
        /// </summary>
        private static string GetModelShortName(Type viewModelType)
            => viewModelType.Name.Replace("ViewModel", string.Empty);

        private static string GetSector(int milliseconds, List<int> intervals)
        {
            var from = 0;
            var to = 0;
            // Returns the first bucket whose upper bound exceeds the value: 320 ms in the
            // navigation intervals stops at i=2, giving "250 - 500". Negative values land in the
            // first bucket, and only Int32.MaxValue itself falls through to the empty string.
            for(int i = 0; i < intervals.Count - 1; i++)
            {
                from = intervals[i];
                to = intervals[i+1];
                if (milliseconds < to)
                    return $"{from} - {to}";
            }

            return string.Empty;
        }
    }
}
