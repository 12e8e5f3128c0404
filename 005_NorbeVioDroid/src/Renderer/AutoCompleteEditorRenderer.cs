/*
 * Registered for every SfAutoComplete, this renderer removes the control's background and zeroes
 * its margins and padding, as well as its own padding, so the field has no chrome or spacing of
 * its own.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using NorbeVio.Droid.Renderer;
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.SfAutoComplete.XForms.Droid;
using Xamarin.Forms.Platform.Android;
using static Android.Views.ViewGroup;

[assembly: Xamarin.Forms.ExportRendererAttribute(typeof(SfAutoComplete), typeof(AutoCompleteEditorRenderer))]
namespace NorbeVio.Droid.Renderer
{

    public class AutoCompleteEditorRenderer : SfAutoCompleteRenderer
    {
        public  static void Init()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SfAutoComplete> e)
        {
            base.OnElementChanged(e);
            // A null OldElement means this is the first element attached, so the layout changes
            // are made once and not again when the element is replaced.
            if (e.OldElement == null)
            {
                Control.Background = null;
                // Copies the control's existing layout parameters and zeroes the margins. The same
                // object is then assigned to both the renderer view and the control.
                var _EditorParentLayout = new MarginLayoutParams(Control.LayoutParameters);
                _EditorParentLayout.SetMargins(0, 0, 0, 0);
                this.LayoutParameters = _EditorParentLayout;
                Control.LayoutParameters = _EditorParentLayout;
                Control.SetPadding(0, 0, 0, 0);

                SetPadding(0, 0, 0, 0);
            }
        }
        public AutoCompleteEditorRenderer(Context context) : base(context)
        {

        }
    }
}
