/*
 * Caps a MultilineLabel's native TextView at the element's MaxLines and lets the overflow scroll
 * inside the label with a vertical scrollbar.
 */
using Android.Content;
using Android.Text.Method;
using NorbeVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace NorbeVio.Droid.Renderer 
{
    class MultilineLabelRenderer : LabelRenderer 
    {
        #region Ctor

        public MultilineLabelRenderer(Context context) : base (context) 
        {
        }

        #endregion

        #region Methods

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e) 
        {
            base.OnElementChanged(e);

            // A null NewElement on teardown passes through the cast and skips the setup. MaxLines
            // is applied only when an element attaches, not when it changes later.
            MultilineLabel multilineLabel = (MultilineLabel)e.NewElement;

            if (multilineLabel != null) 
            {
                Control.SetMaxLines(multilineLabel.MaxLines);
                Control.VerticalScrollBarEnabled = true;
                Control.MovementMethod = new ScrollingMovementMethod();
            }
        }

        #endregion
    }
}
