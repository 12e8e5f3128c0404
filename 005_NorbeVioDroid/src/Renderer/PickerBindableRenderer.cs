/*
 * Sets the text size of the native picker field to 15 whenever a new Picker element attaches, in
 * TextView's default scaled-pixel unit.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace NorbeVio.Droid.Renderer
{
    public class PickerBindableRenderer : PickerRenderer
    {
        #region Public Constructors

        public PickerBindableRenderer(Context context) : base(context)
        {
        }
        #endregion

        #region Protected Methods

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                Control.TextSize = 15;
            }
        }
        #endregion
    }
}
