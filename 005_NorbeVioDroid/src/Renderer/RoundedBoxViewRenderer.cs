/*
 * Draws a BoxView through a GradientDrawable background so that a RoundedBoxView can have rounded
 * corners. On attach, the drawable is built from the element's color and, for a positive
 * CornerRadius, given that radius converted from dp to pixels. A later CornerRadius change
 * reapplies the radius. A Color change rebuilds the drawable only when the background is not yet a
 * GradientDrawable.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using NorbeVio.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using GraphicColor = Android.Graphics.Color;
using XFColor = Xamarin.Forms.Platform.Android.ColorExtensions;
using ViewRenderer = Xamarin.Forms.Platform.Android.BoxRenderer;

namespace NorbeVio.Droid.Renderer
{
    public class RoundedBoxViewRenderer : ViewRenderer
    {
        /// <summary>
        /// Kept so that dp values can be converted to pixels with this context's display metrics.
        /// </summary>
        private readonly Context _context;

        public RoundedBoxViewRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                UpdateColor();
                UpdateCornerRadius();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == RoundedBoxView.CornerRadiusProperty.PropertyName)
            {
                UpdateCornerRadius();
            }
            else if (e.PropertyName == BoxView.ColorProperty.PropertyName)
            {
                if (!(Background is GradientDrawable))
                {
                    UpdateColor();
                }

                UpdateCornerRadius();
            }
        }


        /// <summary>
        /// Does nothing for a plain BoxView, for a radius of zero or less, or while the background
        /// is not a GradientDrawable, so it relies on UpdateColor having run first.
        /// </summary>
        public void UpdateCornerRadius()
        {
            if (Element is RoundedBoxView roundedBoxView && roundedBoxView.CornerRadius > 0)
            {
                if (Background is GradientDrawable backgroundGradient)
                {
                    // For example, 8 dp on a display with density 2.5 gives 20 pixels.
                    var cornerRadius = DpToPixels(_context, (float) roundedBoxView.CornerRadius);
                    backgroundGradient.SetCornerRadius(cornerRadius);
                }
            }
        }

        private void UpdateColor()
        {
            var backgroundGradient = new GradientDrawable();
            backgroundGradient.SetColor(Element.Color.ToAndroid());
            
            // The previous background is disposed before it is replaced.
            Background?.Dispose();
            
            // API level 16 and above assigns the Background property; older versions fall back to
            // SetBackgroundDrawable.
            if ((int) Build.VERSION.SdkInt >= 16)
            {
                Background = backgroundGradient;
            }
            else
            {
                this.SetBackgroundDrawable(backgroundGradient);
            }
        }

        /// <summary>
        /// Multiplies by the display density, so 10 dp at density 3 gives 30 px.
        /// </summary>
        public static float DpToPixels(Context context, float valueInDp)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }
    }
}
