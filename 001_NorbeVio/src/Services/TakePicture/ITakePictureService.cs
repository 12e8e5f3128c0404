/*
 * Declares photo capture and photo picking, both returning PictureData, plus a generic navigation
 * helper. PostResizing has a setter, so callers can change it between calls.
 */
using System.Threading.Tasks;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Services.Media;

namespace NorbeVio.Services.TakePicture
{
    public interface ITakePictureService
    {
        bool PostResizing { get; set; }

        /// <summary>
        /// The constraints make TContext both the view model's context type and an image-data
        /// navigation parameter type, so one context object serves both roles.
        /// </summary>
        Task NavigateWithPhotoTaker<TViewModel, TContext>(INavigationService navigator, TContext context)
            where TViewModel : ContentViewModel<TContext>
            where TContext : ImageDataEnabledNavigationParameters;

        Task<PictureData> TakePhoto();

        Task<PictureData> PickPhoto();
    }
}
