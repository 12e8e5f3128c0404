/*
 * Tests Android-side services on the host library. LocalNotificationService's alarms are read from
 * the static Phone.Alarms list. AndroidCustomHttpHandler is run against a local HttpListener that
 * echoes request headers, and against a TCP listener that never answers. The "Droid" collection
 * keeps these tests from running in parallel with each other.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Android.Host;
using NorbeVio.Core.Services.Notification;
using NorbeVio.Droid;
using NorbeVio.Droid.CustomHttpHandler;
using NorbeVio.Droid.Dependency;
using Xunit;

namespace NorbeVio.Tests.Droid
{
    [Collection("Droid")]
    public class DroidServiceTests
    {
        [Fact]
        public void CancelRemovesOnlyTheAlarmOfItsIdAndTheTriggerIsUnixMilliseconds()
        {
            // The application object is constructed, with a zero handle, before the notification
            // service is created.
            new MainApplication(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // Phone.Alarms is static and shared, so it is cleared to count only this test's
            // alarms.
            Phone.Alarms.Clear();
            var service = new LocalNotificationService();
            var notifyTime = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);

            service.Show("Title", "Body", 6, notifyTime, NotificationType.Event);
            service.Show("Title", "Body", 7, notifyTime, NotificationType.TimeInputReminder);
            // Of the alarms for ids 6 and 7, cancelling 6 must leave only the alarm for 7.
            service.Cancel(6);

            var alarm = Assert.Single(Phone.Alarms);
            Assert.Equal("LocalNotifierIntent7", alarm.Operation.Intent.Action);
            // The trigger time is the UTC notify time in Unix milliseconds.
            Assert.Equal(new DateTimeOffset(notifyTime).ToUnixTimeMilliseconds(), alarm.TriggerAtMillis);
        }

        [Fact]
        public async Task HandlerJoinsCookiesIntoOneHeaderAndUserAgentProductsWithSpaces()
        {
            var port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The server handles exactly one request. It copies the request's Cookie and
            // User-Agent into the X-Cookie and X-Agent response headers so the client can see what
            // was actually sent.
            var served = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                context.Response.Headers["X-Cookie"] = context.Request.Headers["Cookie"];
                context.Response.Headers["X-Agent"] = context.Request.UserAgent;
                context.Response.Close();
            });

            using var client = new HttpClient(new AndroidCustomHttpHandler());
            var request = new HttpRequestMessage(HttpMethod.Get, $"http://127.0.0.1:{port}/path");
            // Two cookie values are added. The handler is expected to send them as one header
            // joined by ";" with no space, while User-Agent products stay separated by a space.
            request.Headers.Add("Cookie", new[] { "a=1", "b=2" });
            request.Headers.UserAgent.ParseAdd("Handyman/1.0 Android/10");
            var response = await client.SendAsync(request);
            // Waits for the server task so any error on its side surfaces in the test.
            await served;

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("a=1;b=2", response.Headers.GetValues("X-Cookie").Single());
            Assert.Equal("Handyman/1.0 Android/10", response.Headers.GetValues("X-Agent").Single());
        }

        [Fact]
        public async Task CancelledRequestEndsAsOperationCanceled()
        {
            var port = FreePort();
            using var server = new TcpListener(IPAddress.Loopback, port);
            // The listener accepts connections at the socket level but never reads or replies, so
            // the request hangs until the 300 ms token cancels it.
            server.Start();
            using var cancel = new CancellationTokenSource(TimeSpan.FromMilliseconds(300));
            using var invoker = new HttpMessageInvoker(new AndroidCustomHttpHandler());
            var request = new HttpRequestMessage(HttpMethod.Get, $"http://127.0.0.1:{port}/");

            // Assert.ThrowsAsync matches the exact type, so the handler must end with
            // OperationCanceledException itself and not a derived type such as
            // TaskCanceledException.
            await Assert.ThrowsAsync<OperationCanceledException>(() => invoker.SendAsync(request, cancel.Token));
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port. The probe is stopped before the port is
            // returned, so the test's own listener can bind to it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
