// Stand-in for Xamarin.Forms.GoogleMaps (Google's map view for Xamarin.Forms): the members the UI (001) uses.
// The map keeps its pins, selected pin, type and shown region and prints the moves it is asked for; nothing is
// drawn. The host taps a pin or its info window through SendPinClicked / SendInfoWindowClicked.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.Forms.GoogleMaps
{
    public enum MapType
    {
        Street,
        Satellite,
        Terrain
    }

    public struct Distance
    {
        private Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMeters(double meters) => new Distance(meters);
    }

    public sealed class MapSpan
    {
        private const double MetersPerDegree = 111320;

        /// <summary>
        /// Unlike the library's public constructor, which stores the spans with their absolute
        /// values capped at 90 and 180 degrees, this one is private and neither stores nor caps
        /// them; it only derives Radius from the narrower span.
        /// </summary>
        private MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            var longitudeMeters = longitudeDegrees * Math.Cos(center.Latitude * Math.PI / 180);
            Radius = Distance.FromMeters(Math.Min(latitudeDegrees, longitudeMeters) / 2 * MetersPerDegree);
        }

        public Position Center { get; }

        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Meters / MetersPerDegree;
            return new MapSpan(center, latitudeDegrees, latitudeDegrees / Math.Cos(center.Latitude * Math.PI / 180));
        }

        public static MapSpan FromPositions(IEnumerable<Position> positions)
        {
            var list = positions.DefaultIfEmpty().ToList();
            double minLat = list.Min(p => p.Latitude), maxLat = list.Max(p => p.Latitude);
            double minLon = list.Min(p => p.Longitude), maxLon = list.Max(p => p.Longitude);
            return new MapSpan(new Position((minLat + maxLat) / 2, (minLon + maxLon) / 2), maxLat - minLat, maxLon - minLon);
        }
    }

    public sealed class CameraUpdate
    {
        internal CameraUpdate(Position position, double? zoom)
        {
            Position = position;
            Zoom = zoom;
        }

        public Position Position { get; }

        public double? Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewPosition(Position position) => new CameraUpdate(position, null);

        public static CameraUpdate NewPositionZoom(Position position, double zoom) => new CameraUpdate(position, zoom);
    }

    public class Pin
    {
        public string Label { get; set; }

        public string Address { get; set; }

        public Position Position { get; set; }

        public object Tag { get; set; }
    }

    public class PinClickedEventArgs : EventArgs
    {
        public PinClickedEventArgs(Pin pin)
        {
            Pin = pin;
        }

        public Pin Pin { get; }
    }

    public class InfoWindowClickedEventArgs : EventArgs
    {
        public InfoWindowClickedEventArgs(Pin pin)
        {
            Pin = pin;
        }

        public Pin Pin { get; }
    }

    public class Map : View
    {
        public static readonly BindableProperty SelectedPinProperty =
            BindableProperty.Create(nameof(SelectedPin), typeof(Pin), typeof(Map), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        public static readonly BindableProperty MyLocationEnabledProperty =
            BindableProperty.Create(nameof(MyLocationEnabled), typeof(bool), typeof(Map), false);

        public event EventHandler<PinClickedEventArgs> PinClicked;

        public event EventHandler<InfoWindowClickedEventArgs> InfoWindowClicked;

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public Pin SelectedPin
        {
            get => (Pin)GetValue(SelectedPinProperty);
            set => SetValue(SelectedPinProperty, value);
        }

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        public bool MyLocationEnabled
        {
            get => (bool)GetValue(MyLocationEnabledProperty);
            set => SetValue(MyLocationEnabledProperty, value);
        }

        public CameraUpdate InitialCameraUpdate { get; set; }

        public MapSpan VisibleRegion { get; private set; }

        /// <summary>
        /// The animate argument is ignored, and VisibleRegion takes the asked span at once; on a
        /// device the library animates the camera when asked, and VisibleRegion follows only after
        /// the map has moved.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan, bool animate = true)
        {
            VisibleRegion = mapSpan;
            Console.WriteLine(FormattableString.Invariant($"Map stand-in: showing {mapSpan.Center.Latitude}, {mapSpan.Center.Longitude} within {mapSpan.Radius.Meters:0} m"));
        }

        /// <summary>A tap on the pin: as on the map, the click is raised before the tapped pin becomes the selected one.</summary>
        public void SendPinClicked(Pin pin)
        {
            PinClicked?.Invoke(this, new PinClickedEventArgs(pin));
            SelectedPin = pin;
        }

        public void SendInfoWindowClicked(Pin pin) => InfoWindowClicked?.Invoke(this, new InfoWindowClickedEventArgs(pin));
    }
}
