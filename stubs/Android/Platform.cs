// Stand-in for Xamarin.Forms.Platform.Android: FormsAppCompatActivity loads the Application and sends its lifecycle and
// the back button; renderers keep their element and native control and draw nothing; effects attach to nothing.
using System;
using System.ComponentModel;
using System.Linq;
using Android.Host;
using AContext = global::Android.Content.Context;
using AView = global::Android.Views.View;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Derives from plain Activity here, while the real FormsAppCompatActivity derives from
    /// AppCompatActivity, so no app-compat toolbar or theme support is set up.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private Application _application;
        private bool _started;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Application.Current = application;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage)) OnMainThread(() => ShowPage(application.MainPage));
            };
            application.DescendantAdded += (sender, e) =>
            {
                if (e.Element is Page page) page.IsPlatformEnabled = true;
            };
            application.ModalPushed += (sender, e) => OnMainThread(() => Present(e.Modal));
            application.ModalPopped += (sender, e) => OnMainThread(() => e.Modal.SendDisappearing());
            ShowPage(application.MainPage);
            CheckForAppLink(Intent);
        }

        private Page _shown;

        private void ShowPage(Page page)
        {
            if (_shown == page) return;
            _shown?.SendDisappearing();
            _shown = page;
            if (page != null) Present(page);
        }

        /// <summary>What the platform does for a page it shows: enables it, sizes it to the screen and sends Appearing.</summary>
        private static void Present(Page page)
        {
            page.IsPlatformEnabled = true;
            page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            page.SendAppearing();
        }

        private static void OnMainThread(Action action)
        {
            if (Phone.MainThread.IsCurrent) action();
            else Phone.MainThread.BeginInvoke(action);
        }

        protected override void OnNewIntent(global::Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);
            CheckForAppLink(intent);
        }

        private void CheckForAppLink(global::Android.Content.Intent intent)
        {
            if (intent?.Action == global::Android.Content.Intent.ActionView && !string.IsNullOrWhiteSpace(intent.Data?.ToString()))
            {
                _application?.SendOnAppLinkRequestReceived(new Uri(intent.Data.ToString()));
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!_started)
            {
                _started = true;
                _application?.SendStart();
            }
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            _application?.SendResume();
        }

        protected override void OnStop()
        {
            base.OnStop();
            _application?.SendSleep();
        }

        public override void OnBackPressed()
        {
            var mainPage = _application?.MainPage;
            var modal = mainPage?.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                {
                    mainPage.Navigation.PopModalAsync();
                }
                return;
            }
            if (mainPage?.SendBackButtonPressed() == true)
            {
                return;
            }
            base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup where TElement : VisualElement
    {
        public VisualElementRenderer(AContext context) : base(context) { }

        public TElement Element { get; private set; }

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null) element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(AContext context) : base(context) { }

        public TNativeView Control { get; private set; }

        /// <summary>
        /// Only sets Parent in this stub; the real SetNativeControl also adds the control to this
        /// view group as a child, so the renderer has no child views here.
        /// </summary>
        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            control.Parent = this;
        }

        protected virtual TNativeView CreateNativeControl() => null;

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                var control = CreateNativeControl();
                if (control != null) SetNativeControl(control);
            }
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(AContext context) : base(context) { }
        protected override global::Android.Widget.TextView CreateNativeControl() => new global::Android.Widget.TextView(Context);
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(AContext context) : base(context) { }
        protected override global::Android.Webkit.WebView CreateNativeControl() => new global::Android.Webkit.WebView(Context);
    }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(AContext context) : base(context) { }
        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context);
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(AContext context) : base(context) { }
    }

    public class EditorRenderer : ViewRenderer<Editor, FormsEditText>
    {
        public EditorRenderer(AContext context) : base(context) { }
        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(AContext context) : base(context) { }
        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
    }

    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
        public BoxRenderer(AContext context) : base(context) { }
    }

    public class FrameRenderer : VisualElementRenderer<Frame>
    {
        public FrameRenderer(AContext context) : base(context) { }
    }

    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, AView>
    {
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            self.IsDefault ? global::Android.Graphics.Color.Transparent
                : new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }

    public static class ContextExtensions
    {
        public static float ToPixels(this AContext self, double dp) => (float)(dp * self.Resources.DisplayMetrics.Density);
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
    {
        public NavigationPageRenderer(AContext context) : base(context) { }
        protected virtual int TransitionDuration { get; set; } = 250;
        protected virtual void SetupPageTransition(global::AndroidX.Fragment.App.FragmentTransaction transaction, bool isPush) { }
    }

    public abstract class ViewRenderer<TView, TControl> : Xamarin.Forms.Platform.Android.ViewRenderer<TView, TControl> where TView : View where TControl : AView
    {
        protected ViewRenderer(AContext context) : base(context) { }
    }
}

namespace Xamarin.Forms.Platform.Android.AppLinks
{
    public static class AndroidAppLinks
    {
        /// <summary>
        /// Has an empty body in this stub, unlike the real Init, which sets up app-link support for
        /// the activity, so nothing is registered here.
        /// </summary>
        public static void Init(global::Android.App.Activity activity) { }
    }
}
