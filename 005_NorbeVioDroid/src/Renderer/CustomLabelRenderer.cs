using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace NorbeVio.Droid.Renderer
{
    /// <summary>
    /// Enthält den Custom-Renderer des CustomLabels.
    /// </summary>
    public class CustomLabelRenderer : LabelRenderer
    {
        #region Public Constructors
        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="CustomLabelRenderer"/> Klasse.
        /// </summary>
        /// <param name="context">Der Context.</param>
        public CustomLabelRenderer(Context context) : base(context)
        {
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// The scroll bar is turned off on every element change while a native control exists,
        /// including when the element is removed.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                Control.VerticalScrollBarEnabled = false;
            }
        }

        #endregion
    }
}
