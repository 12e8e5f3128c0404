/*
 * Gets a photo through the media service and either returns it or puts its image bytes into
 * navigation parameters before navigating. Every request passes the current PostResizing flag.
 * When the camera is not supported, the NotSupportedException becomes a dialog message instead of
 * reaching the caller.
 */
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.Media;
using System;
using System.Threading.Tasks;

namespace NorbeVio.Services.TakePicture
{
    public class TakePictureService : ITakePictureService
    {
        private readonly IMediaService _mediaService;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Copied into every MediaServiceOptions built here. It is true from construction until a
        /// caller changes it.
        /// </summary>
        public bool PostResizing { get; set; }

        public TakePictureService(IMediaService mediaService, IDialogService dialogService)
        {
            _mediaService = mediaService;
            _dialogService = dialogService;
            PostResizing = true;
        }

        /// <summary>
        /// Navigation happens only when the media service returns a picture. A null result ends the
        /// call quietly. The context's ImageData is overwritten before the context is passed to
        /// NavigateToAsync.
        /// </summary>
        public async Task NavigateWithPhotoTaker<TViewModel, TContext>(INavigationService navigator, TContext context)
            where TViewModel : ContentViewModel<TContext>
            where TContext : ImageDataEnabledNavigationParameters
        {
            try
            {
                var mediaServiceOptions = new MediaServiceOptions(MediaServiceMode.TakePhoto, PostResizing);

                var pictureData = await _mediaService.GetPhotoAsync(mediaServiceOptions);

                if (pictureData == null)
                    return;

                context.ImageData = pictureData.Image;
                await navigator.NavigateToAsync<TViewModel, TContext>(context);
            }
            catch (NotSupportedException)
            {
                // Shows a fixed localized message. TakePhoto shows the exception's own text
                // instead.
                await _dialogService.ShowMessage(SharedStrings.Media_CameraNotSupported);
            }
        }

        public async Task<PictureData> TakePhoto()
        {
            try
            {
                return await _mediaService.GetPhotoAsync(new MediaServiceOptions(MediaServiceMode.TakePhoto, PostResizing));
            }
            catch (NotSupportedException e)
            {
                await _dialogService.ShowMessage(e.Message);
            }

            // Reached only after the unsupported-camera dialog has been shown.
            return null;
        }

        public async Task<PictureData> PickPhoto()
        {
            // There is no catch here, so a NotSupportedException from picking reaches the caller.
            return await _mediaService.GetPhotoAsync(new MediaServiceOptions(MediaServiceMode.PickPhoto, PostResizing));
        }
    }
}
