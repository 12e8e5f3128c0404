/*
 * Hosts a scrollable form layout and a multiline editor. Each scroll is clamped between zero and
 * the content's overflow height, snapping back without animation. Once the view gets a real size,
 * focus moves to the editor 400 ms later on the main thread, and a flag stops later resizes from
 * doing it again.
 */
using System;
using NorbeVio.Core.Helpers;
using NorbeVio.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentCommentEditorView : ContentView
    {
        /// <summary>
        /// Cleared only when the delayed focus runs, so resizes inside the delay can each queue
        /// another focus.
        /// </summary>
        private bool _focusOnSizeAllocated = true;

        public EquipmentCommentEditorView()
        {
            InitializeComponent();

            FormLayout1.Scrolled += FormLayout1_Scrolled;
        }

        private void FormLayout1_Scrolled(object sender, ScrolledEventArgs e)
        {
            var top = 0.0;
            // Largest valid offset: 900 of content in a 600 viewport gives 300; shorter content
            // goes negative and is clamped to 0.
            var bottom = FormLayout1.ContentSize.Height - FormLayout1.Height;
            if (bottom < 0)
            {
                bottom = 0.0;
            };

            if (e.ScrollY < top)
            {
                FormLayout1.ScrollToAsync(0, 0, false);
                return;
            }

            if (e.ScrollY > bottom)
            {
                FormLayout1.ScrollToAsync(0, bottom, false);
                return;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if ((width > 0) && (height > 0) && _focusOnSizeAllocated)
            {
                ThreadHelper.BeginInvokeOnMainThreadAsync(async () =>
                {

                    await System.Threading.Tasks.Task.Delay(400);
                    MultilineTextEditor1.Focus();
                    _focusOnSizeAllocated = false;
                });
            }
        }
    }
}
