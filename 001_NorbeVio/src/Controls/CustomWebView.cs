/*
 * A WebView subclass that adds no behavior; its constructor only calls the base one.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace NorbeVio.Controls
{
    public class CustomWebView : WebView
    {
        public CustomWebView() : base()
        {
        }
    }
}
