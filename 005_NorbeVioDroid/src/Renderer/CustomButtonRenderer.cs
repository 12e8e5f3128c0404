/*
 * Turns raw Android touch events on a CustomButton's view into the element's TouchesBegan,
 * TouchesMoved, TouchesEnded and TouchesCancelled callbacks, with pointer positions scaled from
 * pixels to Xamarin.Forms units. On release it checks whether any pointer lies within the
 * element's bounds, widened by its animation scale. If one does, it ends the touch and runs the
 * commands of the element's tap gesture recognizers; otherwise it cancels the touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using NorbeVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using View = Android.Views.View;

namespace NorbeVio.Droid.Renderer
{
    /// <summary>
    /// Custom button renderer - Basierend auf https://github.com/Azure/azure-mobile-apps-quickstarts/issues/346
    /// </summary>
    public class CustomButtonRenderer : VisualElementRenderer<CustomButton>
    {
        #region Public Constructors

        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="CustomButtonRenderer"/> Klasse.
        /// </summary>
        /// <param name="context">Der Context.</param>
        public CustomButtonRenderer(Context context) : base(context)
        {
        }

        #endregion

        #region Protected Methods

        protected override void OnElementChanged(ElementChangedEventArgs<CustomButton> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                // The handler sits on the renderer's own view, so it is removed when the element
                // leaves and added again for a new one, which keeps exactly one subscription.
                Touch -= Control_Touch;
            }

            if (e.NewElement != null)
            {
                Touch += Control_Touch;
            }
        }

        #endregion

        #region Private Methods

        private void Control_Touch(object sender, View.TouchEventArgs e)
        {
            // Ratio of element units to view pixels. An element 100 wide drawn 300 pixels wide
            // gives 0.333, so a touch at pixel 150 maps to 50.
            double density = Element.Width / Width;
            List<Point> touchLocations = new List<Point>();
            // Every active pointer is collected, so a multi-touch gesture sends all positions in
            // one list.
            for (int i = 0; i < e.Event.PointerCount; i++)
            {
                var coords = new MotionEvent.PointerCoords();
                e.Event.GetPointerCoords(i, coords);
                touchLocations.Add(new Point(coords.X * density, coords.Y * density));
            }

            // Action is compared as a whole value, so pointer-down and pointer-up events for
            // additional fingers match no case and are ignored.
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    Element?.TouchesBegan(touchLocations);
                    break;
                case MotionEventActions.Move:
                    Element?.TouchesMoved(touchLocations);
                    break;
                case MotionEventActions.Up:
                    if (Element != null)
                    {
                        if (IsTouchInView(touchLocations))
                        {
                            Element.TouchesEnded(touchLocations);
                            FireActions();
                        }
                        else
                        {
                            Element.TouchesCancelled(touchLocations);
                        }
                    }

                    break;
                case MotionEventActions.Cancel:
                    Element?.TouchesCancelled(touchLocations);
                    break;
            }
        }

        private bool IsTouchInView(List<Point> touches)
        {
            var rect = Element.Bounds;
            // A scale factor below 1 enlarges the accepted area. For example, a height of 40 with
            // a factor of 0.95 gives ceil(42.1) = 43, a difference of 3. Points with x and y above
            // -1.5, y up to 43 and x up to the width plus 3 then count as inside.
            var animatedHeight = Math.Ceiling(rect.Height / Element.AnimationScaleFactor);
            var sizeDifference = animatedHeight - rect.Height;
            return touches.Any(touchPoint => touchPoint.X > -sizeDifference / 2 && touchPoint.Y > -sizeDifference / 2 && touchPoint.Y <= rect.Height + sizeDifference && touchPoint.X <= rect.Width + sizeDifference);
        }

        /// <summary>
        /// Executes the command of each tap recognizer whose CanExecute accepts its
        /// CommandParameter. Other recognizer types and Tapped event handlers are not invoked here.
        /// </summary>
        private void FireActions()
        {
            var gestures = Element?.GestureRecognizers;

            if (gestures == null)
            {
                return;
            }

            foreach (var gesture in gestures.Where(x => x is TapGestureRecognizer))
            {
                var tapGesture = (TapGestureRecognizer)gesture;

                if (tapGesture.Command != null && tapGesture.Command.CanExecute(tapGesture.CommandParameter))
                {
                   tapGesture.Command.Execute(tapGesture.CommandParameter);
                }
            }
        }

        #endregion
    }
}
