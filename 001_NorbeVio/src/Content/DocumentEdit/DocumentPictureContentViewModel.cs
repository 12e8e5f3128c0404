/*
 * Shows one picture document in a modal editor where the user can take a replacement photo, delete
 * the entry or confirm, and it hands a ScreenResult back through navigation. OnInitializeAsync
 * copies the lock, change and create flags from Context and loads the bytes through SetImageData.
 * SetImageData also keeps any GPS EXIF data found in those bytes. When OK supplies edited bytes,
 * that GPS data is written back into them before they are returned. _isChanged is shared by every
 * handler and decides whether Cancel still returns a Save result.
 */
using System;
using System.IO;
using System.Windows.Input;
using ExifLibrary;
using NorbeVio.Core.Helpers;
using Xamarin.Forms;
using System.Threading.Tasks;
using NorbeVio.Core;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.Media;
using NorbeVio.Services.TakePicture;

namespace NorbeVio.Content.DocumentEdit
{
    [Modal(true)]
    public class DocumentPictureContentViewModel : DocumentViewBaseViewModel
    {
        // ========== Private Fields ==========

        byte[] _imageData;
        /// <summary>
        /// Starts from Context.IsChanged and becomes true after a new photo or an OK with edited
        /// bytes; ExecuteCancelCommand reads it to choose between Save and Cancel.
        /// </summary>
        bool _isChanged;
        bool _isEditMode;
        bool _isEditToolbarVisible;

        [Newtonsoft.Json.JsonIgnore] readonly ITakePictureService _takePictureService;
        [Newtonsoft.Json.JsonIgnore] readonly IMediaService _mediaService;
        /// <summary>
        /// GPS EXIF data from the image most recently passed to SetImageData, or null if that image
        /// could not be parsed; ExecuteOkCommand copies it into edited bytes.
        /// </summary>
        private GpsExifHelper.GpsExifInfo _gpsExifInfo;
        // ========== Constructors ==========

        public DocumentPictureContentViewModel(ITakePictureService takePictureService, IMediaService mediaService)
        {
            _takePictureService = takePictureService;
            _mediaService = mediaService;
            OkCommand = new CustomCommand(ExecuteOkCommand);
            CancelCommand = new CustomCommand(ExecuteCancelCommand);
            TakePhotoCommand = new CustomCommand(TakePhotoCommandHadler);
            DeleteCommand = new CustomCommand(DeleteCommandHandler);
            EditCommand = new CustomCommand(EditCommandHandler);

        }

        // ========== Commands ==========

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand TakePhotoCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand EditCommand { get; }

        // ========== Public Properties ==========
        
        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                // Only a real change to true hides the edit toolbar; setting the property back to
                // false does not show the toolbar again.
                if (SetField(ref _isEditMode, value) && _isEditMode)
                {
                    IsEditToolbarVisible = false;
                }
            }
        }

        public bool IsEditToolbarVisible
        {
            get => _isEditToolbarVisible;
            private set => SetField(ref _isEditToolbarVisible, value);
        }
        
        /// <summary>
        /// Each stream request builds a new MemoryStream over the same buffer, so the image can be
        /// loaded repeatedly without sharing one consumed stream.
        /// </summary>
        public ImageSource ImageSourceData => _imageData == null 
            ? null 
            : ImageSource.FromStream(() => new MemoryStream(_imageData));

        public bool IsTakingPhotoAvailable => _mediaService.IsTakingPhotoAvailable;

        // ========== Public methods ==========

        protected override Task OnInitializeAsync()
        {
            // The edit toolbar is shown only for documents that are not locked.
            IsEditToolbarVisible = !Context.IsLocked;
            _isChanged = Context.IsChanged;
            SetImageData(Context.Content);
            if (Context.ModeCreate)
            {
                IsEditMode = true;
            }
            // The false value is never read, because the method only exposes a plain Task.
            return Task.FromResult(false);
        }

        private void SetImageData(byte[] imageData)
        {
            try
            {
                // If parsing throws, for example on a null buffer or data without readable EXIF,
                // the GPS info is cleared but the image bytes are still stored and shown.
                var file = ImageFile.FromBuffer(imageData);
                _gpsExifInfo = GpsExifHelper.GetGpsExif(file);
            }
            catch (Exception)
            {
                _gpsExifInfo = null;
            }

            _imageData = imageData;

            // ImageSourceData is computed from _imageData, so bindings need an explicit
            // notification after it changes.
            OnPropertyChanged(nameof(ImageSourceData));
        }

        // ========== Command handlers ==========

        async Task TakePhotoCommandHadler()
        {
            // A null picture means no photo was taken, so the image and the change flag stay as
            // they were.
            var picture = await _takePictureService.TakePhoto();
            if (picture != null)
            {
                SetImageData(picture.Image);
                _isChanged = true;
            }
        }

        async Task DeleteCommandHandler()
        {
            // Locked documents ignore delete without showing a dialog.
            if (Context.IsLocked)
            {
                return;
            }
            var result = await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel);

            if (result)
            {
                await Navigation.NavigateBackAsync(ScreenResult.Delete(Context.Tag));
            }
        }

        Task EditCommandHandler()
        {
            IsEditMode = true;
            return Task.CompletedTask;
        }

        async Task ExecuteOkCommand(object arg)
        {
            // Edited image bytes arrive as the command parameter; any other argument returns the
            // current _imageData without changes.
            if (arg is byte[] bytes)
            {
                _isChanged = true;
                // Context.Content receives the edited bytes before the GPS data is reinserted, so
                // it never holds the GPS-restored version.
                Context.Content = bytes;
                // GPS data is restored only when the source image produced GPS info that reports
                // IsValid.
                if (this._gpsExifInfo != null && this._gpsExifInfo.IsValid)
                {
                    byte[] modifiedBytes = null;
                    try
                    {
                        using (var ms = new MemoryStream(bytes))
                        {
                            using (var sw = new MemoryStream())
                            {
                                ImageFile imageFile = ImageFile.FromStream(ms);
                                GpsExifHelper.SetGpsExif(imageFile, this._gpsExifInfo);
                                imageFile.Save(sw);
                                modifiedBytes = sw.ToArray();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // If reading or saving the EXIF fails, the edited bytes are returned
                        // without GPS data instead of stopping the OK action.
                        modifiedBytes = null;
                    }

                    if (modifiedBytes != null)
                        bytes = modifiedBytes;
                }
                    
                await Navigation.NavigateBackAsync(ScreenResult.Save(Context.Tag, bytes, _isChanged));
            }
            else
            {
                await Navigation.NavigateBackAsync(ScreenResult.Save(Context.Tag, _imageData, _isChanged));
            }
        }

        async Task ExecuteCancelCommand()
        {
            // After any change, Cancel still returns a Save result with the current image, so a
            // newly taken photo is kept.
            if (_isChanged)
            {
                await Navigation.NavigateBackAsync(ScreenResult.Save(Context.Tag, _imageData, _isChanged));
            }
            else
            {
                await Navigation.NavigateBackAsync(ScreenResult.Cancel(Context.Tag));
            }
        }
        /// <summary>
        /// Returns true only for a non-null value whose float form lies in the inclusive range −90
        /// to 90; for example, 91.5 gives false.
        /// </summary>
        private bool IsValidLatitude(GPSLatitudeLongitude lat)
        {
            if (lat != null)
            {
                float lat_flt = lat.ToFloat();
                if (lat_flt >= -90 && lat_flt <= 90)
                    return true;
                else //invalid format
                    return false;
            }
            return false;
        }
        /// <summary>
        /// Same as the latitude check, but the inclusive range is −180 to 180; for example, −180
        /// gives true and 180.1 gives false.
        /// </summary>
        private bool IsValidLongitude(GPSLatitudeLongitude lat)
        {
            if (lat != null)
            {
                float lat_flt = lat.ToFloat();
                if (lat_flt >= -180 && lat_flt <= 180)
                    return true;
                else //invalid format
                    return false;
            }
            return false;
        }
    }
}
