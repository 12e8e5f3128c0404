/*
 * Sends HttpClient requests through OkHttp. SendAsync turns the HttpRequestMessage into an OkHttp
 * Request and runs it on a client from GetClient, then turns the OkHttp Response back into an
 * HttpResponseMessage. GetClient limits connections to TLS 1.2/1.3, adding cleartext where the
 * platform allows it, and plugs in CustomDnsLookup, which prefers IPv4 addresses. Set Timeout
 * before sending, because GetClient reads it while building a new client for every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.OS;
using Android.Security;
using Java.Net;
using Java.Util.Concurrent;
using Square.OkHttp3;
using Dns = Square.OkHttp3.Dns;

namespace NorbeVio.Droid.CustomHttpHandler
{
    /// <summary>
    /// This webclient needs to be used to ensure successful https communication.
    /// The client supports TLS 1.2 and TLS 1.3, and switches hides the ipv6 addressed for us.
    /// https://github.com/mono/xamarin-android/issues/4391
    /// </summary>
    public class AndroidCustomHttpHandler : HttpClientHandler
    {
        /// <summary>
        /// Applied to connect, write and read alike; null leaves OkHttp's own defaults in place.
        /// </summary>
        public TimeSpan? Timeout { get; set; }

        public OkHttpClient GetClient()
        {
            var builder = new OkHttpClient.Builder();

            var spec = new ConnectionSpec.Builder(ConnectionSpec.ModernTls)
                      .TlsVersions(TlsVersion.Tls12, TlsVersion.Tls13)
                      .Build();

            var list = new List<ConnectionSpec> { spec };

            // Below API 23 (M) the check short-circuits, so NetworkSecurityPolicy, which that
            // level introduced, is never read there and cleartext stays allowed.
            if (Build.VERSION.SdkInt < BuildVersionCodes.M || NetworkSecurityPolicy.Instance.IsCleartextTrafficPermitted)
            {
                list.Add(ConnectionSpec.Cleartext);
            }

            builder.ConnectionSpecs(list);

            builder.Protocols(new[] { Protocol.Http11, Protocol.Http2 });

            builder.Dns(CustomDnsLookup);

            if (Timeout.HasValue)
            {
                // The cast truncates to whole seconds, so 2.7 s becomes 2 and anything under one
                // second becomes 0, which OkHttp treats as no timeout.
                var timeoutInSeconds = (long)Timeout.Value.TotalSeconds;
                builder.ConnectTimeout(timeoutInSeconds, TimeUnit.Seconds);
                builder.WriteTimeout(timeoutInSeconds, TimeUnit.Seconds);
                builder.ReadTimeout(timeoutInSeconds, TimeUnit.Seconds);
            }

            return builder.Build();
        }

        /// <summary>
        /// Returns only the IPv4 addresses when the host has any, otherwise every address the
        /// system resolver gave; e.g. one IPv4 plus two IPv6 results yield just the IPv4 one, while
        /// an IPv6-only host is left unchanged.
        /// </summary>
        public List<InetAddress> CustomDnsLookup(string hostname)
        {
            var domainResults = Dns.System.Lookup(hostname).ToList();

            var filteredResults = new List<InetAddress>();
            foreach (var result in domainResults)
            {
                if (result is Inet4Address)
                {
                    filteredResults.Add(result);
                }
            }

            return filteredResults.Any() ? filteredResults : domainResults;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Rebuilds the absolute URL from its parts, keeping user info and fragment, in escaped
            // form for java.net.URL.
            var url = request.RequestUri.GetComponents(UriComponents.SchemeAndServer | UriComponents.UserInfo | UriComponents.PathAndQuery | UriComponents.Fragment, UriFormat.UriEscaped);
            var javaUrl = new Java.Net.URL(url);

            RequestBody body = null;
            if (request.Content != null)
            {
                var bodyBytes = await request.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                var sMediaType = "text/plain";
                if (request.Content.Headers.ContentType != null)
                    sMediaType = string.Join(" ", request.Content.Headers.GetValues("Content-Type"));

                body = RequestBody.Create(MediaType.Parse(sMediaType), bodyBytes);
            }

            var builder = new Request.Builder()
                                     .Method(request.Method.Method.ToUpperInvariant(), body)
                                     .Url(javaUrl);

            builder.CacheControl(new CacheControl.Builder().NoCache().Build());

            // Request and content headers go out together, since the OkHttp request has a single
            // header list.
            var keyValuePairs = request.Headers.Union(request.Content == null ? Enumerable.Empty<KeyValuePair<string, IEnumerable<string>>>() : request.Content.Headers);
            var cookieHeaderValue = new StringBuilder();
            foreach (var header in keyValuePairs)
            {
                // Cookie values from every entry are gathered and sent as one header after the
                // loop; e.g. "a=1" and "b=2" become "a=1;b=2" once the trailing semicolon is
                // trimmed.
                if (header.Key == "Cookie")
                {
                    foreach (var val in header.Value)
                    {
                        cookieHeaderValue.Append(val + ";");
                    }
                    continue;
                }
                // Repeated values are joined into one header line, with commas unless
                // _headerSeparators names another separator.
                builder.AddHeader(header.Key, string.Join(getHeaderSeparator(header.Key), header.Value));
            }

            if (cookieHeaderValue.Length > 0)
            {
                builder.AddHeader("Cookie", cookieHeaderValue.ToString().TrimEnd(';'));
            }

            cancellationToken.ThrowIfCancellationRequested();

            var nativeRequest = builder.Build();

            var client = GetClient();

            var call = client.NewCall(nativeRequest);

            // Register for cancellation
            cancellationToken.Register(() =>
            {
                // Cancel runs on the thread pool so the registration callback returns without
                // waiting on OkHttp.
                Task.Run(() =>
                {
                    call.Cancel();
                });
            });

            Response response = null;
            try
            {
                response = await call.ExecuteAsync().ConfigureAwait(false);
                var req = response.Request();
                var uri = req?.Url().Uri();
                // Overwrites the caller's RequestUri with the URL of the request that produced
                // this response, which after redirects is the final one.
                request.RequestUri = new Uri(uri?.ToString());
            }
            catch (Exception ex)
            {
                // A cancelled OkHttp call fails with a message containing "canceled", which is
                // mapped to OperationCanceledException; any other failure becomes
                // HttpRequestException wrapping the original.
                if (ex.Message.ToLowerInvariant().Contains("canceled"))
                {
                    throw new OperationCanceledException();
                }

                throw new HttpRequestException(ex.Message, ex);
            }

            var body1 = response.Body();
            cancellationToken.ThrowIfCancellationRequested();
            var resp = new HttpResponseMessage((System.Net.HttpStatusCode)response.Code())
            {
                RequestMessage = request,
                ReasonPhrase = response.Message()
            };

            if (body1 != null)
            {
                // The body is streamed, not buffered, so reading resp.Content reads the OkHttp
                // body stream.
                var stream = new StreamContent(body1.ByteStream());
                resp.Content = stream;
            }
            else
            {
                // An empty content object keeps resp.Content non-null, which the header loop below
                // relies on.
                resp.Content = new ByteArrayContent(new byte[0]);
            }

            var respHeader = response.Headers();
            foreach (string headerKey in respHeader.Names())
            {
                // Each header goes into both collections so that content headers such as
                // Content-Type reach resp.Content. Values returns every value of a repeated
                // header.
                resp.Headers.TryAddWithoutValidation(headerKey, respHeader.Values(headerKey));
                resp.Content.Headers.TryAddWithoutValidation(headerKey, respHeader.Values(headerKey));
            }

            return resp;
        }

        /// <summary>
        /// Headers joined with something other than a comma; User-Agent tokens are separated by
        /// spaces.
        /// </summary>
        readonly Dictionary<string, string> _headerSeparators = new Dictionary<string, string>
        {
            ["User-Agent"] = " "
        };

        /// <summary>
        /// The lookup is case-sensitive; any name not listed gets ",".
        /// </summary>
        string getHeaderSeparator(string name)
        {
            if (_headerSeparators.ContainsKey(name))
            {
                return _headerSeparators[name];
            }
            return ",";
        }
    }
}
