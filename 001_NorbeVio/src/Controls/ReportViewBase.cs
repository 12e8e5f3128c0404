using Xamarin.Forms;

namespace NorbeVio.Controls
{
    /// <summary>
    /// Base of the report screens: an absolute layout holding the web view that shows the report.
    /// </summary>
    public abstract class ReportViewBase : AbsoluteLayout
    {
        public abstract CustomWebView VebView { get; }
    }
}
