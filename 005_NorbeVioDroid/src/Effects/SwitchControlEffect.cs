using Android.Graphics;
using AndroidX.AppCompat.Widget;
using NorbeVio.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using static Android.Graphics.PorterDuff;
using Switch = Xamarin.Forms.Switch;

namespace NorbeVio.Droid.Effects
{
    /// <summary>
    /// Effect welcher auf dem Android-Switch angewendet wird.
    /// </summary>
    /// <remarks>https://xamarinhelp.com/switch-effect-xamarin-forms-android/ (angepasst)</remarks>
    internal class SwitchControlEffect : PlatformEffect
    {
        #region Fields
        private readonly Color whiteColor = new Color(255, 255, 255);
        private readonly Mode mode = Mode.SrcAtop;
        #endregion

        #region Protected Methods
        protected override void OnAttached()
        {
            // Der Effect für iOS auf der Toggle-Farbe ist integriert.
            Control.SetBackgroundColor(Color.Transparent);

            // Handling für das Switch in Android.
            if (Control is SwitchCompat switchItem)
            {
                // Thumb and track are tinted white in both the on and off state.
                switchItem.ThumbDrawable.SetColorFilter(whiteColor, mode);
                switchItem.TrackDrawable.SetColorFilter(whiteColor, mode);

                // The tint is reapplied after every change, and the new state is copied to
                // IsToggled.
                switchItem.CheckedChange += (sender, e) =>
                {
                    switchItem.ThumbDrawable.SetColorFilter(whiteColor, mode);
                    switchItem.TrackDrawable.SetColorFilter(whiteColor, mode);

                    // Sobald der Toggle-Button angeklickt wird, soll der Switch im Element aktualisiert werden.
                    if (Element is Switch elementItem)
                    {
                        elementItem.IsToggled = switchItem.Checked;
                    }
                };
            }
        }

        protected override void OnDetached()
        {
        }

        #endregion
    }
}
