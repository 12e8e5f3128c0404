/*
 * Radio-button model for travel log time frame choices, carrying a display text and an optional
 * integer tag through RadioButtonExModel.
 */
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Syncfusion.SfSchedule.XForms;

namespace NorbeVio.Shared.TravelLog
{
    public class TravelLogTimeFrameButtonViewModel : RadioButtonExModel<int>
    {
        public TravelLogTimeFrameButtonViewModel(string text) : base(text)
        {
        }

        public TravelLogTimeFrameButtonViewModel(string text, int tag) : base(text, tag)
        {
        }
    }
}
