/*
 * Copies the padding held by the shared ContentPaddingEffect onto the native control when the
 * effect attaches. Errors are written to the console, and detaching leaves the padding as it was
 * set.
 */
using System;
using Android.Graphics;
using Android.Widget;
using NorbeVio.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace NorbeVio.Droid.Effects
{
    internal class CustomContentPaddingEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                var padding = ContentPaddingEffect.GetTextPadding(Element);
                // Each side is truncated to whole pixels, so 4.9 becomes 4.
                Control.SetPadding((int)padding.Left, (int)padding.Top, (int)padding.Right, (int)padding.Bottom);

            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }

        protected override void OnDetached()
        { }


    }
}
