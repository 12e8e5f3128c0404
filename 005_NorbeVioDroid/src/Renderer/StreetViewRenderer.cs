/*
 * Hosts a Google Maps StreetViewPanoramaView for the shared StreetView element. The native view is
 * created on first attach and receives OnCreate once; _panoramaCreated tracks this so Dispose can
 * pair it with OnDestroy. Whenever the element attaches or its visibility changes, a panorama is
 * requested asynchronously if the element is visible, enabled and has a nonzero longitude. The
 * callback turns on navigation, street names, panning and zoom, and moves the view to the
 * element's position.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using CustomStreetView = NorbeVio.Controls.StreetView;

namespace NorbeVio.Droid.Renderer
{
    class StreetViewRenderer : Xamarin.Forms.Platform.Android.AppCompat.ViewRenderer<CustomStreetView, StreetViewPanoramaView>, IOnStreetViewPanoramaReadyCallback
    {
        private readonly Context _context;
        private StreetViewPanorama _streetPanorama;
        /// <summary>
        /// True between OnCreate and OnDestroy, which prevents a second OnCreate when the element
        /// is swapped.
        /// </summary>
        private bool _panoramaCreated;

        public StreetViewRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CustomStreetView> e)
        {
            base.OnElementChanged(e);


            if (Control == null)
            {
                var streetView = new StreetViewPanoramaView(_context);
                SetNativeControl(streetView);
            }

            if (e.NewElement != null)
            {
                if (!_panoramaCreated)
                {
                    Control.OnCreate(Bundle.Empty);
                    _panoramaCreated = true;
                }
                UpdateControl();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _panoramaCreated && Control != null)
            {
                Control.OnDestroy();
                _panoramaCreated = false;
            }

            base.Dispose(disposing);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only IsVisible changes trigger a new request; a change of position alone does not.
            if (e.PropertyName == CustomStreetView.IsVisibleProperty.PropertyName)
                UpdateControl();
        }

        void UpdateControl()
        {
            if (Element.IsVisible && Element.IsEnabled)
            {
                // A longitude of exactly 0 skips the request entirely.
                if (Element.Position.Longitude != 0)
                {
                    if (Element.Position.Longitude != 0)
                        Control.GetStreetViewPanoramaAsync(this);
                }
            }
        }

        /// <summary>
        /// Invoked when the asynchronous request completes. It reads Element.Position at that
        /// moment, not at the time of the request.
        /// </summary>
        public void OnStreetViewPanoramaReady(StreetViewPanorama panorama)
        {
            _streetPanorama = panorama;
            _streetPanorama.UserNavigationEnabled = true;
            _streetPanorama.StreetNamesEnabled = true;
            _streetPanorama.PanningGesturesEnabled = true;
            _streetPanorama.ZoomGesturesEnabled = true;
            _streetPanorama.SetPosition(new LatLng(Element.Position.Latitude, Element.Position.Longitude));
        }
    }
}
