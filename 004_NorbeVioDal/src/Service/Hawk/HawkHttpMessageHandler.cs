/*
 * Signs each outgoing HTTP request with a Hawk Authorization header, then passes it to a
 * platform-supplied handler. When the platform returns null, a plain HttpClientHandler is used
 * instead.
 */
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using NorbeVio.Core.Navigation;

using Xamarin.Forms;

namespace NorbeVio.Dal.Service.Hawk
{
    public class HawkHttpMessageHandler : DelegatingHandler
    {
        private HawkClient HawkClient;

        private static Regex URI_PATTERN = new Regex("(" + GuardUriBuilder.ApiBaseUrl + ")([^/]+/)(.*)");

        public HawkHttpMessageHandler(HawkClient hawkClient)
        {
            HawkClient = hawkClient;

            var nativeHandler =
                DependencyService.Get<ILifeCycleService>().GetHttpMessageHandler() ?? new HttpClientHandler();

            InnerHandler = nativeHandler;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            var originalUri = request.RequestUri;
            // For URLs under GuardUriBuilder.ApiBaseUrl, the first path segment after the base is
            // dropped before signing: base + seg/ + rest is signed as base + rest. The request
            // itself still goes to the full URL, and hash, ext, app and dlg are passed as null.
            var m = URI_PATTERN.Match(originalUri.ToString());
            if (m.Success)
            {
                originalUri = new Uri(m.Groups[1].Value + m.Groups[3].Value);
            }

            request.Headers.Add("Authorization",
                HawkClient.GenerateAuthorizationHeader(originalUri, request.Method.ToString(), null, null, null,
                    null));

            return base.SendAsync(request, cancellationToken);
        }
    }
}
