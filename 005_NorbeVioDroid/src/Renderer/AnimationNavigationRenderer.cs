/*
 * Gives pushed and popped pages a horizontal slide by picking the fragment transaction's custom
 * animations from the navigation direction.
 */
using Android.Content;
using AndroidX.Fragment.App;
using Xamarin.Forms.Platform.Android;
using AppCompat = Xamarin.Forms.Platform.Android.AppCompat;

namespace NorbeVio.Droid.Renderer
{
    public class AnimationNavigationRenderer : AppCompat.NavigationPageRenderer
    {
        public AnimationNavigationRenderer(Context c) : base(c) { }
        /// <summary>
        /// Replaces the base renderer's transition duration with 400.
        /// </summary>
        protected override int TransitionDuration { get; set; } = 400;

        protected override void SetupPageTransition(FragmentTransaction transaction, bool isPush)
        {
            // SetCustomAnimations takes enter, exit, popEnter and popExit. On a push the new page
            // enters from the right and the old one leaves left. A pop swaps both pairs so pages
            // move the other way.
            if (isPush)
                transaction.SetCustomAnimations(Resource.Animation.slide_in_right_animation,Resource.Animation.slide_out_left_animation,
                Resource.Animation.slide_in_left_animation, Resource.Animation.slide_out_right_animation);
            else
                transaction.SetCustomAnimations(Resource.Animation.slide_in_left_animation, Resource.Animation.slide_out_right_animation,
                Resource.Animation.slide_in_right_animation, Resource.Animation.slide_out_left_animation);
        }
    }
}
