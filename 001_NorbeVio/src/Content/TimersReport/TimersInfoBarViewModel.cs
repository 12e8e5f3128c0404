/*
 * Holds the text for a bar of summary times and refreshes it from a single parameter object
 * through Invalidate. The holiday and sickness visibility flags are not set independently: they
 * are derived from whether their time strings hold any text. The properties are plain
 * auto-properties, so bound views learn of new values only through the notifications Invalidate
 * raises.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Managers.Reports.TimersReport;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.TimersReport
{
    public class TimersInfoBarViewModel : ContentViewModel<NullContext>
    {
        public string TravelSummaryTime { get; set; }

        public string WorkSummaryTime { get; set; }

        public string BreakSummaryTime { get; set; }

        public string HolidaySummaryTime { get; set; }

        public bool HolidaySummaryTimeVisible { get; set; }

        public string SicknessSummaryTime { get; set; }

        public bool SicknessSummaryTimeVisible { get; set; }

        public string DaySummaryTime { get; set; }

        public TimersInfoBarViewModel()
        {
        }

       

        /// <summary>
        /// Parameters must not be null, since the first read of a member would throw.
        /// </summary>
        public void Invalidate(TimersInfoBarParams parameters)
        {
            TravelSummaryTime = parameters.TravelSummaryTime;
            WorkSummaryTime = parameters.WorkSummaryTime;
            BreakSummaryTime = parameters.BreakSummaryTime;
            HolidaySummaryTime = parameters.HolidaySummaryTime;
            SicknessSummaryTime = parameters.SicknessSummaryTime;
            DaySummaryTime = parameters.DaySummaryTime;

            // Null or "" gives false, which hides the line; any other text, even " ", gives true.
            HolidaySummaryTimeVisible = string.IsNullOrEmpty(HolidaySummaryTime) == false;
            SicknessSummaryTimeVisible = string.IsNullOrEmpty(SicknessSummaryTime) == false;

            // All values are assigned before any notification, so a handler reading a second
            // property sees the new set and not a half-updated one.
            OnPropertyChanged(nameof(TravelSummaryTime));
            OnPropertyChanged(nameof(WorkSummaryTime));
            OnPropertyChanged(nameof(BreakSummaryTime));
            OnPropertyChanged(nameof(HolidaySummaryTime));
            OnPropertyChanged(nameof(HolidaySummaryTimeVisible));
            OnPropertyChanged(nameof(SicknessSummaryTime));
            OnPropertyChanged(nameof(SicknessSummaryTimeVisible));
            OnPropertyChanged(nameof(DaySummaryTime));
        }

        protected override Task OnInitializeAsync()
        {
            // This completes at once because nothing is loaded here; the values arrive through
            // Invalidate.
            return Task.FromResult(false);
        }
    }
}
