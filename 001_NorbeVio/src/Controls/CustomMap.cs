/*
 * Keeps a Google map in step with a bindable pin collection and reports whether the camera is
 * zoomed on the selected pin. Binding BindablePins copies its pins into Pins, fits the camera and
 * subscribes, so later adds, removes and resets are mirrored through PinsCollectionChanged.
 * Tapping a pin or its info window zooms to a 100 m radius around it, and each VisibleRegion or
 * SelectedPin change recomputes IsZoomedIn, which flows out to the binding source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Math = System.Math;

namespace NorbeVio.Controls
{
    public class CustomMap : Map
    {
        private const int ZoomRadiusInMeters = 100;
        /// <summary>
        /// Largest gap, in degrees on either axis, between region center and selected pin still
        /// counted as zoomed in; the next constant is the allowed gap in meters from
        /// ZoomRadiusInMeters.
        /// </summary>
        private const double VisibleRegionPositionMaxDiff = 0.0005;
        private const double VisibleRegionRadiusMaxDiff = 0.5;
        /// <summary>
        /// Cleared on each new binding, so the first AdjustMapRegion afterwards also sets
        /// InitialCameraUpdate.
        /// </summary>
        bool _isInitialPositionSet;

        public CustomMap()
        {
            PinClicked += MapPinClicked;
            InfoWindowClicked += MapInfoWindowClicked;
        }

        /// <summary>
        /// Zoom state is rechecked after the base handler, whenever the camera region or the
        /// selected pin changes.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(VisibleRegion) || propertyName == nameof(SelectedPin))
                ValidateVisibleRegion();
        }

        void MapInfoWindowClicked(object sender, InfoWindowClickedEventArgs e)
        {
            MoveToRegion(MapSpan.FromCenterAndRadius(e.Pin.Position, Distance.FromMeters(ZoomRadiusInMeters)), false);
        }

        void MapPinClicked(object sender, PinClickedEventArgs e)
        {
            MoveToRegion(MapSpan.FromCenterAndRadius(e.Pin.Position, Distance.FromMeters(ZoomRadiusInMeters)), false);
        }

        /// <summary>
        /// A center 0.0003 degrees off with a 100.2 m radius counts as zoomed in, while a 101 m
        /// radius does not. With no selected pin the result is false, and with no visible region
        /// yet it is left unchanged.
        /// </summary>
        void ValidateVisibleRegion()
        {
            if (VisibleRegion != null)
            {
                if (this.SelectedPin != null)
                {
                    var distanceLat = VisibleRegion.Center.Latitude - SelectedPin.Position.Latitude;
                    var distanceLong = VisibleRegion.Center.Longitude - SelectedPin.Position.Longitude;
                    var distanceRadius = VisibleRegion.Radius.Meters - ZoomRadiusInMeters;

                    IsZoomedIn = Math.Abs(distanceLat) < VisibleRegionPositionMaxDiff && Math.Abs(distanceLong) < VisibleRegionPositionMaxDiff && Math.Abs(distanceRadius) < VisibleRegionRadiusMaxDiff;
                }
                else
                    IsZoomedIn = false;
            }
        }

        public static readonly BindableProperty BindablePinsProperty = BindableProperty.Create("BindablePins", typeof(IEnumerable), typeof(CustomMap), defaultValue: default(IEnumerable), propertyChanged: OnBindablePinsPropertyChanged);

        public static readonly BindableProperty IsZoomedInProperty = BindableProperty.Create("IsZoomedIn", typeof(bool), typeof(CustomMap), false, BindingMode.OneWayToSource);

        public bool IsZoomedIn
        {
            get { return (bool)GetValue(IsZoomedInProperty); }
            set { SetValue(IsZoomedInProperty, value); }
        }

        public IEnumerable BindablePins
        {
            get { return (IEnumerable)GetValue(BindablePinsProperty); }
            set { SetValue(BindablePinsProperty, value); }
        }

        /// <summary>
        /// The bound value must be null or an ObservableRangeCollection&lt;Pin&gt;, as the casts
        /// require. The old collection is unsubscribed, and the new one is subscribed only after
        /// its pins are copied, so the copy is not replayed.
        /// </summary>
        static void OnBindablePinsPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var map = (CustomMap)bindable;
            map.Pins.Clear();

            var oldObservableCollection = (ObservableRangeCollection<Pin>)oldvalue;

            if (oldObservableCollection != null)
            {
                oldObservableCollection.CollectionChanged -= map.PinsCollectionChanged;
            }

            var observableCollection = (ObservableRangeCollection<Pin>)newvalue;

            if (observableCollection != null)
            {
                foreach (var pin in observableCollection)
                {
                    map.Pins.Add(pin);
                }
                map._isInitialPositionSet = false;
                map.AdjustMapRegion();

                observableCollection.CollectionChanged += map.PinsCollectionChanged;
            }
        }

        /// <summary>
        /// Pins is only touched inside the delegate handed to ThreadHelper.BeginInvokeOnMainThread.
        /// Reset clears the pins without refitting the region, and other actions such as Replace or
        /// Move are ignored.
        /// </summary>
        void PinsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ThreadHelper.BeginInvokeOnMainThread(() =>
            {
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    foreach (Pin newPin in e.NewItems)
                    {
                        Pins.Add(newPin);
                    }

                    AdjustMapRegion();

                    return;
                }

                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                {
                    foreach (Pin oldPin in e.OldItems)
                    {
                        Pins.Remove(oldPin);
                    }

                    AdjustMapRegion();

                    return;
                }

                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                {
                    Pins.Clear();

                    return;
                }
            });
        }

        /// <summary>
        /// Does nothing while hidden or without pins. One pin gives a 100 m span around it and
        /// several give a span covering all their positions; the camera then moves there without
        /// animation.
        /// </summary>
        void AdjustMapRegion()
        {
            if (IsVisible && Pins.Count > 0)
            {
                var isOnePin = Pins.Count == 1;

                MapSpan mapSpan = isOnePin ?
                    MapSpan.FromCenterAndRadius(Pins.First().Position, Distance.FromMeters(ZoomRadiusInMeters))
                    : MapSpan.FromPositions(Pins.Select(pin => pin.Position));

                // Only on the first call after binding: one pin uses its position with
                // ZoomRadiusInMeters as the zoom value, several pins just center on the span.
                if (!_isInitialPositionSet)
                {
                    _isInitialPositionSet = true;

                    var position = isOnePin ? Pins.First().Position : new Position(mapSpan.Center.Latitude, mapSpan.Center.Longitude);

                    InitialCameraUpdate = isOnePin
                        ? CameraUpdateFactory.NewPositionZoom(position, ZoomRadiusInMeters)
                        : CameraUpdateFactory.NewPosition(position);
                }

                MoveToRegion(mapSpan, false);
            }
        }
    }
}
