/*
 * Shows the longitude, latitude and local timestamp of a position passed in through navigation,
 * and lets the user return that position to the previous screen. The position arrives as
 * NavigationData in Context. OnInitializeAsync formats the three texts from it and notifies the
 * bindings. UseLastPositionCommand navigates back with a ScreenResult wrapping the same position.
 */
using System;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Plugin.Geolocator.Abstractions;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.Timer
{
    public class GpsPositionViewModel : NavigationContentViewModel<GpsPositionViewModel.NavigationData>
    {
        /// <summary>
        /// This is what the previous screen receives when the user picks the shown position.
        /// </summary>
        public class ScreenResult
        {
            public Position Position { get; set; }
        }
        public class NavigationData
        {
            public Position Position { get; }

            public NavigationData(Position position)
            {
                Position = position;
            }
        }

        public string LongitudeText { get; private set; }

        public string LatitudeText { get; private set; }

        public string TimeStampText { get; private set; }

        public ICommand UseLastPositionCommand { get; }

        public GpsPositionViewModel(MenuController menuController) : base(menuController)
        {
            NavigationBarVM.CanGoBack = true;
            NavigationBarVM.Title = SharedStrings.GpsPosition_Title;

            UseLastPositionCommand = new CustomCommand(UseLastPositionCommandHandler);
        }

        protected override Task OnInitializeAsync()
        {
            base.OnInitializeAsync();

            // The localized label is prefixed to the angle formatted for the longitude component.
            LongitudeText = SharedStrings.GpsPosition_Longitude + GeoAngle.FromDouble(Context.Position.Longitude).ToString(GeoAngle.Component.Longitude);
            LatitudeText = SharedStrings.GpsPosition_Latitude + GeoAngle.FromDouble(Context.Position.Latitude).ToString(GeoAngle.Component.Latitude);
            // The "g" format gives the current culture's short date followed by its short time.
            TimeStampText = Context.Position.Timestamp.DateTime.ToLocalTime().ToString("g");

            // The text properties have plain private setters that raise no notification, so the
            // bindings are told here after all three are assigned.
            OnPropertyChanged(nameof(LongitudeText));
            OnPropertyChanged(nameof(LatitudeText));
            OnPropertyChanged(nameof(TimeStampText));

            return Task.CompletedTask;
        }

        private async Task UseLastPositionCommandHandler()
        {
            await Navigation.NavigateBackAsync(new ScreenResult() { Position = Context.Position });
        }
    }
}
