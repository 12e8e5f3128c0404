/*
 * Runs a barcode-scanning screen. When the page appears, it asks for camera permission and marks
 * the current master page as busy. It then starts scanning and analysis, but only if photo capture
 * is available. The first scan result is either raised as an app link after going back, or
 * returned to the previous page as a BarcodeScanResult. Cancelling or unsubscribing clears the
 * busy flag; unsubscribing also stops the scanner.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Services.Device;
using Newtonsoft.Json;
using Xamarin.Forms;
using ZXing;
using System;
using Xamarin.Essentials;
using Newtonsoft.Json.Linq;
using NorbeVio.Services.UrlHandlingService;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Content.NfcReader;
using NorbeVio.Services.Media;

namespace NorbeVio.Content.Test
{
  [CloseViewWhenAppSleep(true)]
  public class ScanBarcodeViewModel : ContentViewModel<NullContext>, IAcceptsResult<ScanResult>
	{
		[JsonIgnore]
		readonly IImageService _imageService;
		[JsonIgnore]
		readonly IMediaService _mediaService;

		private bool _isAnalyzing;
		public bool IsAnalyzing
		{
			get { return _isAnalyzing; }
			set { SetField(ref _isAnalyzing, value); }
		}

		private bool _isScanning;
		public bool IsScanning
		{
			get { return _isScanning; }
			set { SetField(ref _isScanning, value); }
		}

		private bool _IsNFCScanAvailable = false;
		public bool IsNFCScanAvailable
		{
			get { return _IsNFCScanAvailable; }
			set { SetField(ref _IsNFCScanAvailable, value); }
		}

		public ICommand ScanResultCommand { get; }

		public ICommand CancelCommand { get; }
		public ICommand NFCScanCommand { get; }

		public ScanBarcodeViewModel(IMediaService mediaService)
		{
			_imageService = DependencyService.Resolve<IImageService>();
			_mediaService = mediaService;
			ScanResultCommand = new CustomCommand(async (o) => await OnScanResultCommand(o));
			CancelCommand = new CustomCommand(async () => await OnCancelCommand());
			NFCScanCommand = new CustomCommand(async () => await OnNFCScanCommand());
			
		}

	   

		protected override Task OnInitializeAsync()
		{
			return Task.CompletedTask;
		}

		protected override async Task OnInitializeAsyncPagePresented()
		{
			await ThreadHelper.BeginInvokeOnMainThreadAsync(async () =>
			{
				var permission = await _imageService.RequestCameraPermission();
				if (!permission)
				{
					await Dialog.ShowMessage(SharedStrings.Media_NeedCameraPermission);
				}
			});

			UpdateMasterPageBusyFlag(true);

			// The NFC scan option is offered only on iOS.
			IsNFCScanAvailable = Device.RuntimePlatform == Device.iOS;

			// Without photo capture, IsScanning and IsAnalyzing stay false, so no scan starts. The
			// busy flag set above remains until cancel or unsubscribe.
			if (!_mediaService.IsTakingPhotoAvailable)
			{
				await Dialog.ShowMessage(SharedStrings.Media_CameraNotSupported);
				return;
			}

			IsScanning = true;
			IsAnalyzing = true;
		}

		/// <summary>
		/// The scanner can report many results. This flag is set before any await, so later
		/// callbacks are ignored. It is never reset, so each instance handles one result.
		/// </summary>
		bool _scanned = false;
		private async Task OnScanResultCommand(object obj)
		{
			if (!_scanned)
			{
				_scanned = true;
				// If obj is not a ZXing Result, both result and str are null.
				var result = obj as global::ZXing.Result;
				var str = result?.Text;

				if (UrlHandlingService.CanHandleUrl(str))
				{
					await Navigation.NavigateBackAsync();
					App.Current.SendOnAppLinkRequestReceived(new Uri($"{str}"));
				}
				else
				{
					await Navigation.NavigateBackAsync(new BarcodeScanResult() { BarcodeResult = result, Text = str});
				}
			}
		}

		public async Task ReactivateAsync(ScanResult result)
		{
			// A null result is ignored and the scanner screen stays open.
			if (result != null)
			{
				await Navigation.NavigateBackAsync(result);
			}
		}

		private async Task OnNFCScanCommand()
		{
			await Navigation.NavigateInPlaceAsync<ScanNfcViewModel, NullContext>();
		}

		private async Task OnCancelCommand()
		{
			UpdateMasterPageBusyFlag(false);

			await Navigation.NavigateBackAsync();
		}

		protected override void OnUnsubscribe()
		{
			UpdateMasterPageBusyFlag(false);
			// Turning both flags off stops the camera scan and decoding when the view is torn
			// down.
			IsScanning = false;
			IsAnalyzing = false;
			Task.Delay(0).Wait();
			base.OnUnsubscribe();
		}

		private void UpdateMasterPageBusyFlag(bool isBusy)
		{
			var model = Navigation?.Model?.CurrentMasterModel;

			// The busy flag is changed only when the master model is some page other than this
			// scanner.
			if (model != null && !(model is ScanBarcodeViewModel))
			{
				model.IsBusy = isBusy;
			}
		}
	}
}
