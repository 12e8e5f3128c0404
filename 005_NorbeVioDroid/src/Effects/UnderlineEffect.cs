/*
 * Underlines the text of a native TextView by toggling its UnderlineText paint flag. The flag is
 * set when the effect attaches, cleared when it detaches, and set again whenever the Label's Text
 * or FormattedText changes. Every change goes through one helper, which casts Control to TextView
 * and logs any failure instead of throwing it.
 */
using System;
using System.ComponentModel;
using Android.Graphics;
using Android.Text.Style;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace NorbeVio.Droid.Effects
{
    public class UnderlineEffect : PlatformEffect
    {
        #region Protected Methods

        protected override void OnAttached()
        {
            this.SetUnderline(true);
        }

        protected override void OnDetached()
        {
            this.SetUnderline(false);
        }

        #endregion

        #region Protected Properties

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            // Only text updates reapply the flag; changes to any other property leave it
            // untouched.
            if (args.PropertyName == Xamarin.Forms.Label.TextProperty.PropertyName ||
                args.PropertyName == Xamarin.Forms.Label.FormattedTextProperty.PropertyName)
            {
                this.SetUnderline(true);
            }
        }

        #endregion

        #region Private Properties

        private void SetUnderline(bool underlined)
        {
            try
            {
                var label = (TextView)this.Control;

                if (underlined)
                {
                    // OR sets the underline bit and keeps all other paint flags, while the AND
                    // with the complement below clears only that bit.
                    label.PaintFlags = label.PaintFlags | PaintFlags.UnderlineText;
                }
                else
                {
                    label.PaintFlags = label.PaintFlags & ~PaintFlags.UnderlineText;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Cannot underline Label. Error: {0}", ex.Message);
            }
        }

        #endregion
    }
}
