/*
 * Base class for camera and storage permission checks built on Xamarin.Essentials;
 * CheckCameraPermission can be overridden.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Core.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorbeVio.Services.Media
{
    public abstract class ImageServiceBase
    {
        public virtual async Task<bool> CheckCameraPermission()
        {
            return await Permissions.CheckStatusAsync<Permissions.Camera>() == PermissionStatus.Granted;
        }

        public async Task<bool> RequestCameraPermission()
        {
            // Stops at the first true result: permission already granted, running on UWP, or the
            // user's answer to the request.
            return await CheckCameraPermission() || Device.RuntimePlatform == Device.UWP ||
                   await PermissionsHelper.RequestAsync<Permissions.Camera>();
        }

        public async Task<bool> RequestCameraAndStoragePermissions()
        {
            bool storageAllowed = true;

            // If storage write is not granted, the result of that request is returned alone and
            // camera permission is not checked in this call.
            if (await Permissions.CheckStatusAsync<Permissions.StorageWrite>() != PermissionStatus.Granted)
            {
                return await PermissionsHelper.RequestAsync<Permissions.StorageWrite>();
            }

            bool cameraAllowed = await CheckCameraPermission();
            if (!cameraAllowed && Device.RuntimePlatform != Device.UWP)
            {
                return await PermissionsHelper.RequestAsync<Permissions.Camera>();
            }

            return cameraAllowed && storageAllowed;
        }
    }
}
