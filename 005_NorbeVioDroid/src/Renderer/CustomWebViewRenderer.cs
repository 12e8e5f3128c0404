/*
 * Configures the native Android WebView once the renderer has one. It allows local file and
 * content access, including cross-origin access from file URLs. It sets up a wide-viewport layout
 * with pinch zoom but no on-screen zoom buttons, turns off caching and clears any existing cache.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace NorbeVio.Droid.Renderer
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        #region Public Constructors

        public CustomWebViewRenderer(Context context) : base(context)
        {

        }
        #endregion

        #region Protected Methods

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (this.Control != null)
            {
                Control.Settings.AllowContentAccess = true;
                Control.Settings.AllowFileAccess = true;
                Control.Settings.AllowFileAccessFromFileURLs = true;
                Control.Settings.AllowUniversalAccessFromFileURLs = true;
                Control.Settings.UseWideViewPort = true;
                Control.Settings.BuiltInZoomControls = true;
                Control.Settings.DisplayZoomControls = false;
                Control.Settings.SetSupportZoom(true);
                // NoCache together with the cleared cache makes page loads fetch from the network
                // instead of stored copies.
                Control.Settings.CacheMode = CacheModes.NoCache;
                Control.Settings.SetAppCacheEnabled(false);
                Control.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.Normal);
                Control.ClearCache(true);
                // SetInitialScale takes a percentage, so pages open at 135 percent zoom.
                Control.SetInitialScale(135);
            }
        }
        #endregion
    }
}
