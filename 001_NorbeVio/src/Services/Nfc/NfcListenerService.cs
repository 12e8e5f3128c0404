/*
 * Listens for NFC tags on Android and either writes a pending message to the next tag or reads the
 * scanned tag. WriteString arms a single pending write by storing the text and URI, setting
 * IsWriteInProgress, registering the cancellation token and starting a timeout timer, then returns
 * a task that the next tag event completes. When no write is pending, HandleNewTag reads the tag.
 * It uses the first URI record if it is an accepted deep link, otherwise the first text record,
 * either as a deep link or as a scan message, and otherwise posts an empty scan result. A written
 * tag, a cancellation and a timeout all end through FinishWrite, which clears the pending state
 * and completes the task.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Services.UrlHandlingService;
using NdefLibrary.Ndef;
using Poz1.NFCForms.Abstract;
using Xamarin.Forms;
using Timer = NorbeVio.Core.Helpers.Timer;

namespace NorbeVio.Services.Nfc
{
    public class NfcListenerService : INfcListenerService
    {
        /// <summary>
        /// Language code stamped on every text record this service writes.
        /// </summary>
        private static readonly string LanguageCodeDefault = "en";

        private readonly IMessenger _messenger;
        private readonly INfcForms _nfc;
        /// <summary>
        /// The fields down to _timer describe the one pending write, and each WriteString call
        /// overwrites them.
        /// </summary>
        private TaskCompletionSource<bool> _writeTaskCompletionSource;
        private CancellationToken _cancellationToken;
        private CancellationTokenRegistration _cancellationTokenRegistration;

        private string _textToWrite;
        private string _uriToWrite;
        private Timer _timer;

        public bool IsWriteInProgress { get; private set; }

        public NfcListenerService(IMessenger messenger)
        {
            _messenger = messenger;

            // On other platforms _nfc stays null, and WriteString returns false there before
            // anything touches it.
            if (Device.RuntimePlatform == Device.Android)
            {
                _nfc = DependencyService.Get<INfcForms>();
                _nfc.NewTag += HandleNewTag;
            }
        }
        
        private void HandleNewTag(object sender, NfcFormsTag e)
        {
            // While a write is pending, the scanned tag becomes the write target and its content
            // is not read.
            if (IsWriteInProgress)
            {
                var success = WriteStringInternal(_textToWrite, _uriToWrite);
                FinishWrite(success);
            }
            else
            {
                var result = false;
                // Takes the first well-known-type record whose specialized type is a URI record,
                // if the tag carries a message at all.
                var uriRecord = e?.NdefMessage?
                    .FirstOrDefault(x => x.TypeNameFormat == NdefRecord.TypeNameFormatType.NfcRtd
                                         && x.CheckSpecializedType(false) == typeof(NdefUriRecord));

                if (uriRecord != null)
                {
                    var uri = new NdefUriRecord(uriRecord).Uri;
                    // Only absolute URIs that the URL handling service accepts become deep links.
                    // Anything else falls through to the text-record check.
                    if (Uri.TryCreate(uri, UriKind.Absolute, out var deepLink)
                        && UrlHandlingService.UrlHandlingService.CanHandleUrl(deepLink))
                    {
                        result = true;
                        App.Current.SendOnAppLinkRequestReceived(deepLink);
                    }
                }

                if (!result)
                {
                    var textRecord = e?.NdefMessage?
                        .FirstOrDefault(x => x.TypeNameFormat == NdefRecord.TypeNameFormatType.NfcRtd
                                             && x.CheckSpecializedType(false) == typeof(NdefTextRecord));

                    if (textRecord != null)
                    {
                        var text = new NdefTextRecord(textRecord).Text;

                        if (UrlHandlingService.UrlHandlingService.CanHandleUrl(text))
                        {
                            result = true;
                            App.Current.SendOnAppLinkRequestReceived(new Uri(text));
                        }
                        else
                        {
                            // Any text record counts as handled, so the empty result below is sent
                            // only when neither a usable URI nor a text record was found.
                            result = true;
                            _messenger.Send(new NfcTagScannedMessage(new ScanResult {Text = text}));
                        }
                    }
                }

                if (!result)
                {
                    // An empty ScanResult tells subscribers that a tag was scanned but held
                    // nothing usable.
                    _messenger.Send(new NfcTagScannedMessage(new ScanResult()));
                }
            }
        }
        
        /// <summary>
        /// Returns false at once off Android or when both values are empty. Otherwise the task ends
        /// true after a successful write to the next tag, and false on a write error, cancellation
        /// or timeout.
        /// </summary>
        public Task<bool> WriteString(string text, string uri, CancellationToken token, TimeSpan? timeOut = null)
        {
            if (Device.RuntimePlatform != Device.Android) //Not Android
            {
                return Task.FromResult(false);
            }
            
            if(string.IsNullOrEmpty(text) && string.IsNullOrEmpty(uri))
            {
                return Task.FromResult(false);
            }
            IsWriteInProgress = true;
            
            _textToWrite = text;
            _uriToWrite = uri;
            
            _cancellationToken = token;
            // Cancelling the token ends the pending write with false.
            _cancellationTokenRegistration = _cancellationToken.Register(() =>
            {
                FinishWrite(false);
            });
            _writeTaskCompletionSource = new TaskCompletionSource<bool>();

            // With no timeout given, the write waits 20 seconds for a tag.
            timeOut ??= TimeSpan.FromSeconds(20);
            _timer = new Timer(timeOut.Value, () =>
            {
                FinishWrite(false);
            });
            _timer.Start();
            
            return _writeTaskCompletionSource.Task;
        }
        
        /// <summary>
        /// Shared end path for the tag, cancellation and timer callbacks. TrySetResult lets only
        /// the first of them set the task's result.
        /// </summary>
        private void FinishWrite(bool result)
        {
            IsWriteInProgress = false;
            _timer.Dispose();
            _cancellationTokenRegistration.Dispose();
            _writeTaskCompletionSource.TrySetResult(result);
        }

        /// <summary>
        /// Builds the message with the text record first and the URI record second, each only when
        /// non-empty. Any exception from the tag write is logged and reported as false.
        /// </summary>
        private bool WriteStringInternal(string text, string uri)
        {
            var message = new NdefMessage();
            
            if(!string.IsNullOrEmpty(text))
            {
                message.Add(new NdefTextRecord
                {
                    Text = text,
                    LanguageCode = LanguageCodeDefault
                });
            }
            
            if(!string.IsNullOrEmpty(uri))
            {
                message.Add(new NdefUriRecord
                {
                    Uri = uri
                });
            }

            try
            {
                _nfc.WriteTag(message);
                return true;
            }
            catch (Exception e)
            {
                Logger.Warning(e);
                return false;
            }
        }
    }
}
