/*
 * Wraps a signature pad in a bindable view, so a page can receive the drawn signature and react to
 * drawing. When the user confirms, the OK command turns a non-blank pad into PNG bytes and passes
 * them, or null, to the bound SaveSignatureCommand. Each finished stroke stores snapshots of the
 * pad's points and strokes, hides the no-reason picker and invokes StrokeCompletedCommand.
 * Clearing drops the snapshots and shows the picker again for the Both and Comply types. After a
 * rotation the stored snapshots are assigned back to the pad on the main thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Bll.Enums;
using SignaturePad.Forms;

namespace NorbeVio.Content.Signature
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SignatureView : ContentView, IOrientationChangeAwareView
    {
        /// <summary>
        /// Array snapshot of the pad's points, taken at the end of each stroke; null until the
        /// first stroke and again after a clear.
        /// </summary>
        private IEnumerable<Point> _padPoints;
        /// <summary>
        /// Stroke snapshot taken together with the points; the two are always set and cleared
        /// together.
        /// </summary>
        private IEnumerable<IEnumerable<Point>> _padStrokes;

        /// <summary>
        /// The bytes passed in are null when the pad is blank, so a bound command must handle null.
        /// </summary>
        public static readonly BindableProperty SaveSignatureCommandProperty =
			BindableProperty.Create("SaveSignatureCommand", typeof(ICommand), typeof(SignatureView), null, BindingMode.OneWay);
        public ICommand SaveSignatureCommand
        {
            get => (ICommand) GetValue(SaveSignatureCommandProperty);
            set => SetValue(SaveSignatureCommandProperty, value);
        }
        
        /// <summary>
        /// Only read when the pad is cleared, to decide whether the no-reason picker is shown.
        /// </summary>
        public static readonly BindableProperty InputSignatureTypeProperty =
            BindableProperty.Create("InputSignatureType", typeof(SignatureType), typeof(SignatureView), SignatureType.None, BindingMode.OneWay);
        public SignatureType InputSignatureType
        {
            get => (SignatureType) GetValue(InputSignatureTypeProperty);
            set => SetValue(InputSignatureTypeProperty, value);
        }
        
        public static readonly BindableProperty StrokeCompletedCommandProperty =
            BindableProperty.Create("StrokeCompletedCommand", typeof(ICommand), typeof(SignatureView), null, BindingMode.OneWay);
        public ICommand StrokeCompletedCommand
        {
            get => (ICommand) GetValue(StrokeCompletedCommandProperty);
            set => SetValue(StrokeCompletedCommandProperty, value);
        }
        
        /// <summary>
        /// Built in the constructor and never replaced, so any binding to it stays valid.
        /// </summary>
        public ICommand OkCommand { get; }

        public SignatureView()
        {
            // Created before InitializeComponent so the XAML can bind to it; it can run only while
            // IsFormValid is true.
            OkCommand = new CustomCommand(async () => await OnToolbarOkCommand(), () => IsFormValid);
            InitializeComponent();
        }
        
        public static readonly BindableProperty IsFormValidProperty =
            BindableProperty.Create("IsFormValid", typeof(bool), typeof(SignatureView), default(bool), BindingMode.OneWay, null, OnIsFormValidPropertyChanged);
        
        /// <summary>
        /// Tells the OK command to check IsFormValid again, so the toolbar button enables or
        /// disables as validity changes.
        /// </summary>
        private static void OnIsFormValidPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var signatureView = (SignatureView)bindable;
            signatureView.OkCommand.RaiseCanExecuteChanged();
        }
        
        public bool IsFormValid
        {
            get => (bool) GetValue(IsFormValidProperty);
            set => SetValue(IsFormValidProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Lets the view model clear the pad without holding a reference to this view.
            if (BindingContext is SignatureViewModel viewModel)
            {
                viewModel.ClearPadAction = () => pad.Clear();
            }

            // Clears the pad on every binding context change, so a new view model never sees
            // strokes from the previous one.
            pad.Clear();
        }

        private async Task OnToolbarOkCommand()
        {
            byte[] signatureBytes = null;
            // A blank pad gives no image and leaves the bytes null.
            if (!pad.IsBlank)
            {
                var stream = await pad.GetImageStreamAsync(SignatureImageFormat.Png, false, true);
                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    signatureBytes = memoryStream.ToArray();
                }
            }

            // CanExecute gets the same bytes, so the command can refuse a null or empty signature.
            if (SaveSignatureCommand.CanExecute(signatureBytes))
            {
                SaveSignatureCommand.Execute(signatureBytes);
            }
        }

        private void OnStrokeCompleted(object sender, EventArgs e)
        {
            _padPoints = pad.Points.ToArray();
            _padStrokes = pad.Strokes.ToArray();
            // Hides the picker because a stroke means a signature is being given.
            NoReasonPicker.IsVisible = false;
            if (StrokeCompletedCommand.CanExecute(null))
            {
                StrokeCompletedCommand.Execute(null);
            }
        }

        private void OnCleared(object sender, EventArgs e)
        {
            _padPoints = null;
            _padStrokes = null;
            // Example: with Both or Comply the picker shows after a clear; with None it stays
            // hidden.
            NoReasonPicker.IsVisible = InputSignatureType == SignatureType.Both ||
                                       InputSignatureType == SignatureType.Comply;
        }

        public void OnOrientationChanged()
        {
            // Runs on the main thread because it assigns to the pad, which is a UI control.
            ThreadHelper.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Reassigning these is a workaround for drawing path that has been rotated out of view.
                    if (_padPoints != null)
                    {
                        pad.Points = _padPoints;
                    }
                    if (_padStrokes != null)
                    {
                        pad.Strokes = _padStrokes;
                    }
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
