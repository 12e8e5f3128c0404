/*
 * Lets renderers implementing IReportWebViewRenderer load the URL through LoadReportUrl, while any
 * other renderer gets the standard UrlWebViewSource loading.
 */
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    public class ReportUrlWebViewSource : UrlWebViewSource
    {
        public override void Load(IWebViewDelegate renderer)
        {
            if (renderer is IReportWebViewRenderer webViewRenderer)
            {
                webViewRenderer.LoadReportUrl(Url);
            }
            else
            {
                base.Load(renderer);
            }
        }
    }
}
