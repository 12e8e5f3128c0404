/*
 * Opens a document's bytes in another app, then later reads back or deletes what that app changed.
 * Up to API 29, or for read-only documents, the bytes are written to the given path and a viewer
 * starts at once. On later versions a writable document is first saved through the system
 * create-document picker, and HandleFileCreationResult finishes with the URI the user chose.
 * Static fields carry the pending bytes and the opened path and URI between these calls, and
 * ReadBytesFromLastOpenedFile and Cleanup use them.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Webkit;
using AndroidX.Core.Content;
using Android.Net;
using Android.Widget;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using NorbeVio.Bll.Dependency;
using Application = Android.App.Application;

[assembly: Dependency(typeof(NorbeVio.Droid.Dependency.ExternalDataViewer))]
namespace NorbeVio.Droid.Dependency
{
    class ExternalDataViewer : IExternalDataViewer
    {
        private const string DefaultMimeType = "*/*";
        /// <summary>
        /// Sent with the create-document intent so its result can be told apart from other activity
        /// results.
        /// </summary>
        public const int CreateFileRequestCode = 1001;

        /// <summary>
        /// Static, so the pending bytes and the opened document survive between calls on any
        /// instance; each OpenDocument call overwrites what an earlier one left.
        /// </summary>
        private static byte[] _fileContent;
        private static string _openedDocPath;
        private static Android.Net.Uri _openedDocUri;
        private static bool _useAppSelector;
        private static bool _readOnly;

        /// <summary>
        /// Writes the bytes parked by OpenDocument to the picked URI, records the resolved path and
        /// the URI as the opened document, then starts a viewer. Any failure, including a null URI,
        /// is logged and shown as a message box instead of being thrown.
        /// </summary>
        public void HandleFileCreationResult(Android.Net.Uri uri)
        {
            try
            {
                string realPathFromUri = GetRealPathFromUri(uri);
                Logger.Info("FileEdit : Uri " + uri.ToString());
                Logger.Info("FileEdit : realPathFromUri " + realPathFromUri);
                Logger.Info("FileEdit : Uri " + uri.ToString() + ",realPathFromUri " + realPathFromUri);
                using (var stream = Application.Context.ContentResolver.OpenOutputStream(uri))
                {
                    stream.Write(_fileContent);
                    stream.Flush();
                    stream.Close();
                }
                _openedDocPath = realPathFromUri;
                _openedDocUri = uri;
                StartDocumentActivity(_openedDocPath, _useAppSelector);
            }
            catch (Exception ex)
            {
                Logger.Info("FileEdit : realPathFromUri, error " + ex?.Message);
                (App.Current as App).ShowMessage(string.Empty, SharedStrings.EditDocoument_FailedToOpen, SharedStrings.Common_OK);
            }
        }

        public Task OpenDocument(string filePath, bool useAppSelector, byte[] content, bool readOnly)
        {
            _useAppSelector = useAppSelector;
            _readOnly = readOnly;
            var context = Application.Context;

            var file = new Java.IO.File(filePath);
            var fileExtension = Path.GetExtension(filePath)?.ToLower().TrimStart('.');
            var mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(fileExtension) ?? DefaultMimeType;
            Android.Net.Uri fileReference = Android.Net.Uri.FromFile(file);
            // >> Android 11
            if ((int)Build.VERSION.SdkInt <= 29 | readOnly)
            {
                using (var stream = context.ContentResolver.OpenOutputStream(fileReference))
                {
                    stream.Write(content);
                }
                _openedDocPath = filePath;
                _openedDocUri = fileReference;
                StartDocumentActivity(_openedDocPath, useAppSelector);
            }
            else
            {
                // The content waits in _fileContent until HandleFileCreationResult receives the
                // picked URI.
                Intent intent = new Intent(Intent.ActionCreateDocument);
                intent.AddCategory(Intent.CategoryOpenable);
                intent.SetType(mimeType);
                intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission | ActivityFlags.GrantPersistableUriPermission);
                Android.Net.Uri dirFolder = null;
                try
                {
                    // The picker opens in the target file's folder, given as a raw path document
                    // of the downloads provider; if building that throws, it opens in the public
                    // Download folder.
                    string directoryPath = Android.Net.Uri.Encode(Path.GetDirectoryName(filePath));
                    dirFolder = Android.Net.Uri.Parse("content://com.android.providers.downloads.documents/document/raw:" + directoryPath);
                }
                catch (Exception exx)
                {
                    string directoryPath = Android.Net.Uri.Encode("/storage/emulated/0/Download");
                    dirFolder = Android.Net.Uri.Parse("content://com.android.providers.downloads.documents/document/raw:" + directoryPath);
                }
                intent.PutExtra(DocumentsContract.ExtraInitialUri, dirFolder);
                intent.PutExtra(Intent.ExtraTitle, file.Name);
                _fileContent = content;
                ((MainActivity.Instance as Activity)).StartActivityForResult(intent, CreateFileRequestCode);
            }
            // << Android 11
            return Task.CompletedTask;
        }
       
        /// <summary>
        /// Raises DocumentOpened only after an activity was started; when no app handles the type,
        /// a toast is shown and the event is not raised.
        /// </summary>
        private void StartDocumentActivity(string filePath, bool useAppSelector)
        {
            var file = new Java.IO.File(filePath);
            file.SetReadable(true);
            file.SetWritable(true);
            var fileExtension = Path.GetExtension(filePath)?.ToLower().TrimStart('.');
            var mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(fileExtension) ?? DefaultMimeType;
            bool isOffice = fileExtension == "xlsx" || fileExtension == "xls" || fileExtension == "docx"
                || fileExtension == "doc" || fileExtension == "pdf";
            var context = Application.Context;
            Android.Net.Uri fileReference;
            StrictMode.VmPolicy vmPolicy = null;
            // << Android 11
            if ((int)Build.VERSION.SdkInt > 23 & isOffice && !_readOnly )
            {
                vmPolicy = StrictMode.GetVmPolicy();
                StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());
                fileReference = Android.Net.Uri.FromFile(file);
            }
            else
            {
                fileReference = FileProvider.GetUriForFile(context, "com.norvidex.handyman.fileprovider", file);
            }
            // << Android 11

            var viewIntent = new Intent(Intent.ActionView);
            //https://documentation.help/Xamarin.Android-API/html/e0b5972a-1707-b9ed-65ac-4ff8be47f0b3.htm
            // Client app is guaranteed to be able to access the content items according to a standard Java security mechanism (URI permission grants)
            // New task is started on the history stack clearing it
            viewIntent.SetDataAndType(fileReference, mimeType);
            viewIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission) ;

            try
            {
                var intentToUse = useAppSelector ? Intent.CreateChooser(viewIntent, SharedStrings.ExternalDataViewer_SelectApp) : viewIntent;
                // The flags go on the chooser too, since it is the intent actually started, and
                // NewTask is required when starting from the application context.
                intentToUse.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
                context.StartActivity(intentToUse);
                DocumentOpened?.Invoke(this, EventArgs.Empty);
            }
            catch (ActivityNotFoundException)
            {
                Toast.MakeText(context, SharedStrings.DocumentView_NoAppFound, ToastLength.Long).Show();
            }

            // << Android 11
            if (vmPolicy != null)
            {
                // Puts the saved policy back after the launch attempt, so the relaxation covers
                // only this start.
                StrictMode.SetVmPolicy(vmPolicy);
            }
            // << Android 11
        }

        /// <summary>
        /// Tries the recorded path first, then the recorded URI through the content resolver, and
        /// returns null if both fail, for example before any document was opened.
        /// </summary>
        public byte[] ReadBytesFromLastOpenedFile()
        {
            try
            {
                var bytes = File.ReadAllBytes(_openedDocPath);
                return bytes;
            }
            catch (Exception e)
            {
                try
                {
                    using (var readStream = Application.Context.ContentResolver.OpenInputStream(_openedDocUri))
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            readStream.CopyTo(memoryStream);
                            return memoryStream.ToArray();
                        }
                    }
                }
                catch (Exception ep)
                {
                    return null;
                }
            }
        }

        public event EventHandler DocumentOpened;

        /// <summary>
        /// Errors from the two delete steps are ignored; if the path deletion throws,
        /// DeleteDocument is skipped. Success means no file remains at the recorded path. Only then
        /// is the state forgotten, so a failed cleanup can be retried. A null path counts as
        /// success, since File.Exists returns false for null.
        /// </summary>
        public bool Cleanup()
        {
            //https://stackoverflow.com/questions/10661217/how-to-programmatically-delete-resource-using-its-uri
            try
            {
                Core.Helpers.FileHelper.DeleteFile(_openedDocPath);
                // << Android 11
                DocumentsContract.DeleteDocument(Application.Context.ContentResolver, _openedDocUri);
                // << Android 11
            }
            catch (Exception e)
            {
            }

            bool result = !File.Exists(_openedDocPath);
            if (result == true)
            {
                _openedDocUri = null;
                _openedDocPath = null;
            }
            return result;
        }

        private static string GetRealPathFromUri(Android.Net.Uri uri)
        {
            if (IsExternalStorageDocument(uri))
            {
                var docId = DocumentsContract.GetDocumentId(uri);
                // Ids look like "primary:Download/a.pdf", giving "<external storage
                // root>/Download/a.pdf"; ids on other volumes fall through to null.
                var split = docId.Split(':');
                var type = split[0];
                if ("primary".Equals(type, StringComparison.OrdinalIgnoreCase))
                {
                    return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                }
            }
            else if (IsDownloadsDocument(uri))
            {
                var docId = DocumentsContract.GetDocumentId(uri);
                // Ids starting with "raw" or "content" hold a path after the last colon, so
                // "raw:/storage/emulated/0/Download/a.pdf" yields
                // "/storage/emulated/0/Download/a.pdf". Other ids go through NumberHelper.GetLong,
                // and a null from it takes the same route.
                var id = docId.ToLower().StartsWith("content") || docId.ToLower().StartsWith("raw")
                    ? null
                    : NumberHelper.GetLong(docId);

                if (id == null)
                {
                    return docId.Substring(docId.LastIndexOf(":") + 1);
                }

                // A numeric id is mapped through its display name, assuming the file sits directly
                // in the public Download folder; a null or empty cursor ends in null.
                ICursor valCursor = Application.Context.ContentResolver.Query(uri,
                    new string[] { "_display_name" }, null, null, null);
                

                if (valCursor != null && valCursor.MoveToFirst())
                {
                    string fileName = valCursor.GetString(0);
                    return Android.OS.Environment.ExternalStorageDirectory + "/Download/" + fileName;
                }
                
            }
            else if ("file".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                return uri.Path;
            }

            return null;
        }

        public static bool IsExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        public static bool IsDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }
    }
}
