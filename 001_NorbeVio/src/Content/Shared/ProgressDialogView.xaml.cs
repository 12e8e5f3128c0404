/*
 * View model for a progress popup. It receives progress reports as an IProgress<double> and scales
 * them onto a bar property. A cancel command sets its own token source and disables itself. The
 * stop and error handlers close the popup, then show either a completion toast or an error dialog
 * built from the status.
 */
using NorbeVio.Core.Composition;
using NorbeVio.Core.ExceptionHandling;
using NorbeVio.Core.ViewModels;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Managers;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared; using NorbeVio.Resource.Graphics;
using NorbeVio.Controls;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared
{
    /// <summary>
    /// Class ProgressDialogView.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentView" />
    public partial class ProgressDialogView
    {
        public ProgressDialogView()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Class ProgressDialogViewModel.
    /// </summary>
    /// <seealso cref="IProgress{Double}" />
    public class ProgressDialogViewModel : NavigationContentViewModel<NullContext>, IProgress<double>, IProgressViewModel
    {
        /// <summary>
        /// The progress
        /// </summary>
        private double _progress;

        /// <summary>
        /// Returns this instance, so code that wants an IProgress&lt;double&gt; can be handed the
        /// view model itself, and each report lands in Report.
        /// </summary>
        public IProgress<double> Progress => this;
        public CancellationTokenSource Cancellation { get; }
        private string _status = "";
        private bool _cancelEnabled = true;

        public ProgressDialogViewModel(MenuController menuController) : base(menuController)
        {
            // Each view model owns one token source; it is disposed together with the view model
            // in Dispose.
            Cancellation = new CancellationTokenSource();
            NavigationBarVM.ForceHideHamburger = true;
        }

        public string Status
        {
            get { return _status; }
            set
            {
                SetField(ref _status, value);
            }
        }

        public string Title { set => NavigationBarVM.Title = value; }

        /// <summary>
        /// Gets or sets the progress bar progress.
        /// </summary>
        /// <value>The progress.</value>
        public double BarProgress
        {
            get { return _progress; }
            private set
            {
                SetField(ref _progress, value);
            }
        }

        public bool CancelEnabled
        {
            get { return _cancelEnabled; }
            private set
            {
                SetField(ref _cancelEnabled, value);
            }
        }

        public ICommand CancelCommand => new CustomCommand(() =>
        {
            // CancelEnabled is set to false before the token is cancelled, which turns the bound
            // cancel button off once a cancel has been requested.
            CancelEnabled = false;
            Cancellation.Cancel();
            return Task.CompletedTask;
        });

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The base class is disposed first, then the token source this instance created in its
            // constructor.
            Cancellation.Dispose();
        }

        public void Report(double value)
        {
            // Report takes a percentage and the bar uses a 0 to 1 range, so a report of 50 sets
            // BarProgress to 0.5.
            BarProgress = value / 100.0;
        }

        /// <summary>
        /// The async handler of a data syncronization finished successfully.
        /// </summary>
        /// <param name="status">The syncronization state.</param>
        public async Task OnStopAsync(Status status)
        {
            // The popup closes before the toast appears; the status argument is not used here.
            await Dialog.ClosePopupAsync();
            await Dialog.ShowToast(SharedStrings.Settings_DataTransferComplete);
        }

        /// <summary>
        /// The async handler of a data syncronization failed with an error.
        /// </summary>
        /// <param name="status">The syncronization state.</param>
        public async Task OnErrorAsync(Status status)
        {
            // ErrorMessageManager turns the status into the message text, which is shown in an
            // auto-modal error dialog after the popup is closed.
            await Dialog.ClosePopupAsync();
            await Dialog.ShowErrorMessage<ErrorDialogViewModel>(ErrorMessageManager.GetErrorMessage(status),
                PopupStyles.AutoModal());
        }
    }
}
