/*
 * Opens the Android share sheet for one or more files and composes emails through the messaging
 * plugin. Files are shared as FileProvider content URIs from API 23 on and as file URIs before
 * that, with one MIME type covering all of them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Webkit;
using Android.OS;
using AndroidX.Core.Content;
using Plugin.Messaging;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.ShareService))]
namespace NorbeVio.Droid.Dependency
{
    using Core.Helpers;
    using Core.Navigation;
    using Core.Services;
    using Core.Services.PhoneMessaging;
    using Java.IO;
    using Bll.Services;

    public class ShareService : IShareService
    {
        public Task ShowShareDialog(IEnumerable<FileData> files)
        {
            var context = Application.Context;

            // One file uses ACTION_SEND and more than one uses ACTION_SEND_MULTIPLE. At least one
            // file is required, since uris[0] is read below.
            var intent = new Intent(files.Count() > 1 ? Intent.ActionSendMultiple : Intent.ActionSend);

            var mime = files.Select(file => MimeTypeMap.Singleton.GetMimeTypeFromExtension(MimeTypeMap.GetFileExtensionFromUrl(file.Path).ToLower())).ToList();
            // Example: two .pdf files give application/pdf; a .pdf and a .png give null here.
            var numberOfTypes = mime.Distinct().Count() == 1 ? mime[0] : null;

            // An unknown extension, or files of differing types, leave no single type, so the type
            // falls back to the wildcard.
            if (string.IsNullOrEmpty(numberOfTypes)) numberOfTypes = "*/*";

            intent.SetType(numberOfTypes);

            var uris = new List<IParcelable>();
            foreach (var file in files)
            {
                var uriFile = new Java.IO.File(file.Path);
                // The authority is the package name plus ".fileprovider", which has to match a
                // provider declared for the app or GetUriForFile throws.
                var uri = Build.VERSION.SdkInt >= BuildVersionCodes.M
                    ? FileProvider.GetUriForFile(context, context.PackageName + ".fileprovider", uriFile)
                    : Android.Net.Uri.FromFile(uriFile);

                uris.Add(uri);
            }
            if (uris.Count > 1)
            {
                intent.PutParcelableArrayListExtra(Intent.ExtraStream, uris);
            }
            else
            {
                intent.PutExtra(Intent.ExtraStream, uris[0]);
            }

            // NewTask is needed because the intent is started from the application context.
            intent.AddFlags(ActivityFlags.NewTask);

            context.StartActivity(intent);
            return Task.FromResult(true);
        }

        public Task SendEmail(IDialogService dialog, EmailMessage email, params string[] recipients)
        {
            // Recipients from the params array go in To, while Cc and Bcc come from the message;
            // each attachment path is wrapped as a Java file.
            var builder = new EmailMessageBuilder()
                .Subject(email.Subject)
                .Body(email.Message)
                .To(recipients)
                .Cc(email.RecipientsCc)
                .Bcc(email.RecipientsBcc);

            foreach (var attachment in email.Attachments)
            {
                var f = new File(attachment);
                builder.WithAttachment(f);
            }

            var emailMessage = builder.Build();
            CrossMessaging.Current.EmailMessenger.SendEmail(emailMessage);

            return Task.FromResult(true);
        }

        public void ClearAttachmentFolder()
        {
        }
    }
}
