// Stand-in for Square.OkHttp3 (the Xamarin binding of OkHttp) as AndroidCustomHttpHandler uses it: a call is sent
// through System.Net.Http with the client's connection specs (TLS versions, cleartext), DNS lookup and timeouts.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using Java.Net;
using Java.Util.Concurrent;

namespace Square.OkHttp3
{
    public sealed class TlsVersion
    {
        private TlsVersion(SslProtocols protocol) { Protocol = protocol; }
        internal SslProtocols Protocol { get; }
        public static TlsVersion Tls12 { get; } = new TlsVersion(SslProtocols.Tls12);
        public static TlsVersion Tls13 { get; } = new TlsVersion(SslProtocols.Tls13);
    }

    public sealed class Protocol
    {
        private Protocol() { }
        public static Protocol Http11 { get; } = new Protocol();
        public static Protocol Http2 { get; } = new Protocol();
    }

    public sealed class ConnectionSpec
    {
        private ConnectionSpec(bool tls, SslProtocols protocols) { IsTls = tls; Protocols = protocols; }
        internal bool IsTls { get; }
        internal SslProtocols Protocols { get; }
        public static ConnectionSpec ModernTls { get; } = new ConnectionSpec(true, SslProtocols.Tls12 | SslProtocols.Tls13);
        public static ConnectionSpec Cleartext { get; } = new ConnectionSpec(false, SslProtocols.None);

        public sealed class Builder
        {
            private readonly bool _tls;
            private SslProtocols _protocols;
            public Builder(ConnectionSpec spec) { _tls = spec.IsTls; _protocols = spec.Protocols; }
            public Builder TlsVersions(params TlsVersion[] versions) { _protocols = versions.Aggregate(SslProtocols.None, (p, v) => p | v.Protocol); return this; }
            public ConnectionSpec Build() => new ConnectionSpec(_tls, _protocols);
        }
    }

    public abstract class Dns
    {
        public static Dns System { get; } = new SystemDns();
        public abstract IList<InetAddress> Lookup(string hostname);

        private sealed class SystemDns : Dns
        {
            public override IList<InetAddress> Lookup(string hostname) =>
                global::System.Net.Dns.GetHostAddresses(hostname).Select(InetAddress.From).ToList();
        }
    }

    public sealed class MediaType
    {
        private MediaType(string value) { Value = value; }
        internal string Value { get; }
        public static MediaType Parse(string value) => new MediaType(value);
        public override string ToString() => Value;
    }

    public sealed class RequestBody
    {
        private RequestBody(MediaType contentType, byte[] content) { ContentType = contentType; Content = content; }
        internal MediaType ContentType { get; }
        internal byte[] Content { get; }
        public static RequestBody Create(MediaType contentType, byte[] content) => new RequestBody(contentType, content);
    }

    public sealed class CacheControl
    {
        private CacheControl(bool noCache) { NoCache = noCache; }
        internal bool NoCache { get; }

        public sealed class Builder
        {
            private bool _noCache;
            public Builder NoCache() { _noCache = true; return this; }
            public CacheControl Build() => new CacheControl(_noCache);
        }
    }

    public sealed class HttpUrl
    {
        private readonly global::System.Uri _uri;
        internal HttpUrl(global::System.Uri uri) { _uri = uri; }
        public URI Uri() => new URI(_uri);
        public override string ToString() => _uri.AbsoluteUri;
    }

    public sealed class Request
    {
        private readonly HttpUrl _url;

        internal Request(string method, global::System.Uri url, RequestBody body, CacheControl cacheControl, List<KeyValuePair<string, string>> headers)
        {
            Method = method;
            Uri = url;
            Body = body;
            CacheControl = cacheControl;
            Headers = headers;
            _url = new HttpUrl(url);
        }

        internal string Method { get; }
        internal global::System.Uri Uri { get; }
        internal RequestBody Body { get; }
        internal CacheControl CacheControl { get; }
        internal List<KeyValuePair<string, string>> Headers { get; }

        public HttpUrl Url() => _url;

        public sealed class Builder
        {
            private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
            private string _method = "GET";
            private RequestBody _body;
            private global::System.Uri _url;
            private CacheControl _cacheControl;

            public Builder Method(string method, RequestBody body) { _method = method; _body = body; return this; }
            public Builder Url(URL url) { _url = url.Uri; return this; }
            public Builder CacheControl(CacheControl cacheControl) { _cacheControl = cacheControl; return this; }
            public Builder AddHeader(string name, string value) { _headers.Add(new KeyValuePair<string, string>(name, value)); return this; }
            public Request Build() => new Request(_method, _url, _body, _cacheControl, _headers);
        }
    }

    public sealed class Headers
    {
        private readonly List<KeyValuePair<string, string>> _values;
        internal Headers(List<KeyValuePair<string, string>> values) { _values = values; }
        public ICollection<string> Names() => _values.Select(v => v.Key).Distinct(global::System.StringComparer.OrdinalIgnoreCase).ToList();
        public string Get(string name) => _values.LastOrDefault(v => string.Equals(v.Key, name, global::System.StringComparison.OrdinalIgnoreCase)).Value;
        public IList<string> Values(string name) => _values.Where(v => string.Equals(v.Key, name, global::System.StringComparison.OrdinalIgnoreCase)).Select(v => v.Value).ToList();
    }

    public sealed class ResponseBody
    {
        private readonly Stream _stream;
        internal ResponseBody(Stream stream) { _stream = stream; }
        public Stream ByteStream() => _stream;
    }

    public sealed class Response
    {
        private readonly Request _request;
        private readonly int _code;
        private readonly string _message;
        private readonly ResponseBody _body;
        private readonly Headers _headers;

        internal Response(Request request, int code, string message, ResponseBody body, Headers headers)
        {
            _request = request;
            _code = code;
            _message = message;
            _body = body;
            _headers = headers;
        }

        public Request Request() => _request;
        public int Code() => _code;
        public string Message() => _message;
        public ResponseBody Body() => _body;
        public Headers Headers() => _headers;
    }

    public interface ICall
    {
        void Cancel();
        Task<Response> ExecuteAsync();
    }

    public class OkHttpClient
    {
        private readonly Builder _settings;

        public OkHttpClient() : this(new Builder()) { }
        private OkHttpClient(Builder settings) { _settings = settings; }

        public ICall NewCall(Request request) => new Call(this, request);

        private HttpClient CreateHttpClient()
        {
            var tls = _settings.Specs.Where(s => s.IsTls).Aggregate(SslProtocols.None, (p, s) => p | s.Protocols);
            var dns = _settings.Lookup;
            var handler = new SocketsHttpHandler
            {
                UseCookies = false,
                SslOptions = new SslClientAuthenticationOptions { EnabledSslProtocols = tls },
                ConnectCallback = async (context, token) =>
                {
                    var addresses = await Task.Run(() => dns(context.DnsEndPoint.Host), token).ConfigureAwait(false);
                    var socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
                    try
                    {
                        await socket.ConnectAsync(addresses.Select(a => a.Address).ToArray(), context.DnsEndPoint.Port, token).ConfigureAwait(false);
                        return new NetworkStream(socket, true);
                    }
                    catch
                    {
                        socket.Dispose();
                        throw;
                    }
                },
            };
            if (_settings.Connect > global::System.TimeSpan.Zero) handler.ConnectTimeout = _settings.Connect;
            var client = new HttpClient(handler);
            // The read and write timeouts are summed into one HttpClient.Timeout, 20 seconds with
            // the defaults, which covers the send until headers arrive. OkHttp instead applies
            // each timeout to individual socket reads and writes. A zero read timeout here gives
            // no limit at all, even when a write timeout is set.
            var timeout = _settings.Read > global::System.TimeSpan.Zero ? _settings.Read + _settings.Write : global::System.Threading.Timeout.InfiniteTimeSpan;
            client.Timeout = timeout;
            return client;
        }

        private sealed class Call : ICall
        {
            private readonly OkHttpClient _client;
            private readonly Request _request;
            private readonly CancellationTokenSource _cancel = new CancellationTokenSource();

            public Call(OkHttpClient client, Request request) { _client = client; _request = request; }

            public void Cancel() => _cancel.Cancel();

            public async Task<Response> ExecuteAsync()
            {
                // Plain http is refused only when no cleartext spec is configured. OkHttp throws
                // UnknownServiceException here, an IOException subclass, and on Android also
                // consults the platform's security policy.
                if (_request.Uri.Scheme == "http" && !_client._settings.Specs.Any(s => !s.IsTls))
                {
                    throw new IOException("CLEARTEXT communication to " + _request.Uri.Host + " not permitted by network security policy");
                }
                var message = new HttpRequestMessage(new HttpMethod(_request.Method), _request.Uri);
                if (_request.Body != null)
                {
                    message.Content = new ByteArrayContent(_request.Body.Content);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", _request.Body.ContentType.Value);
                }
                foreach (var header in _request.Headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        message.Content?.Headers.Remove(header.Key);
                        message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                if (_request.CacheControl?.NoCache == true)
                {
                    message.Headers.CacheControl = new global::System.Net.Http.Headers.CacheControlHeaderValue { NoCache = true };
                }
                try
                {
                    // A new HttpClient and handler are built for every call, so no connection is
                    // pooled or reused between calls, unlike one OkHttpClient, which shares its
                    // connection pool.
                    var client = _client.CreateHttpClient();
                    var response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, _cancel.Token).ConfigureAwait(false);
                    var headers = response.Headers.Concat(response.Content.Headers)
                        .SelectMany(h => h.Value.Select(v => new KeyValuePair<string, string>(h.Key, v))).ToList();
                    var finalRequest = new Request(_request.Method, response.RequestMessage?.RequestUri ?? _request.Uri, _request.Body, _request.CacheControl, _request.Headers);
                    var body = new ResponseBody(await response.Content.ReadAsStreamAsync().ConfigureAwait(false));
                    return new Response(finalRequest, (int)response.StatusCode, response.ReasonPhrase ?? string.Empty, body, new Headers(headers));
                }
                catch (global::System.OperationCanceledException) when (_cancel.IsCancellationRequested)
                {
                    throw new IOException("Canceled");
                }
                catch (HttpRequestException e)
                {
                    throw new IOException(e.Message, e);
                }
            }
        }

        public sealed class Builder
        {
            internal List<ConnectionSpec> Specs { get; private set; } = new List<ConnectionSpec> { ConnectionSpec.ModernTls, ConnectionSpec.Cleartext };
            internal global::System.Func<string, IList<InetAddress>> Lookup { get; private set; } = Square.OkHttp3.Dns.System.Lookup;
            internal global::System.TimeSpan Connect { get; private set; } = global::System.TimeSpan.FromSeconds(10);
            internal global::System.TimeSpan Read { get; private set; } = global::System.TimeSpan.FromSeconds(10);
            internal global::System.TimeSpan Write { get; private set; } = global::System.TimeSpan.FromSeconds(10);

            public Builder ConnectionSpecs(IList<ConnectionSpec> specs) { Specs = specs.ToList(); return this; }
            /// <summary>
            /// The protocol list is ignored and HttpClient picks the HTTP version itself, whereas
            /// OkHttp restricts connections to the listed protocols.
            /// </summary>
            public Builder Protocols(IList<Protocol> protocols) => this;
            public Builder Dns(global::System.Func<string, IList<InetAddress>> lookup) { Lookup = lookup; return this; }
            public Builder ConnectTimeout(long timeout, TimeUnit unit) { Connect = unit.ToTimeSpan(timeout); return this; }
            public Builder WriteTimeout(long timeout, TimeUnit unit) { Write = unit.ToTimeSpan(timeout); return this; }
            public Builder ReadTimeout(long timeout, TimeUnit unit) { Read = unit.ToTimeSpan(timeout); return this; }
            public OkHttpClient Build() => new OkHttpClient(this);
        }
    }
}
