/*
 * Tests the coroutine helper, the news feed request and the JSON array helper, running each
 * coroutine to its end on the test thread. The feed test serves its own answers from a local HTTP
 * listener. It checks that the feed's callbacks get either the parsed items or the error text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace BraleVia.Tests
{
    public class CoroutineAndFeedTests
    {
        /// <summary>
        /// The keys match the element's member names exactly, since System.Text.Json matches names
        /// case-sensitively by default. The first item's fields are all checked, the second only by
        /// title.
        /// </summary>
        private const string Feed = """
            {"Items": [
                {"ID": 7, "Date": "2026-12-01", "Title": "Winter update", "Text": "Snow maps.", "Image": "winter.png", "URL": "https://example.com/7", "Other": "new"},
                {"ID": 8, "Date": "2026-12-10", "Title": "Maintenance", "Text": "", "Image": "", "URL": "", "Other": ""}
            ]}
            """;

        /// <summary>
        /// Does the engine's part: steps the coroutine's enumerator to its end.
        /// </summary>
        internal static void Step(IEnumerator routine)
        {
            // Each MoveNext runs the routine up to its next yield. WaitForSeconds holds nothing
            // back here, so the whole routine finishes within this call.
            while (routine.MoveNext())
            {
            }
        }

        [Fact]
        public void CoroutineExecuteRunsItsActionsInOrder()
        {
            var done = new List<string>();
            // The three overloads are tried in turn: a delay and one action; delay, action, delay,
            // action; and delay, two actions, delay, action. Each must run all its actions in
            // argument order.
            Step(General.CoroutineExecute(0.5f, () => done.Add("action")));
            Assert.Equal(new[] { "action" }, done);

            done.Clear();
            Step(General.CoroutineExecute(0.5f, () => done.Add("before"), 1f, () => done.Add("after")));
            Assert.Equal(new[] { "before", "after" }, done);

            done.Clear();
            Step(General.CoroutineExecute(0.5f, () => done.Add("before"), () => done.Add("during"), 1f, () => done.Add("after")));
            Assert.Equal(new[] { "before", "during", "after" }, done);
        }

        [Fact]
        public void GetRequestHandsOnTheFeedOrTheError()
        {
            // Binding to port 0 lets the system pick a free port. The probe is stopped at once so
            // the HttpListener can take that port for its prefix.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();

            using HttpListener listener = new HttpListener();
            listener.Prefixes.Add(root);
            listener.Start();
            Task.Run(() =>
            {
                // The server answers exactly two requests, one for each GetRequest below. It sends
                // 200 with the feed for /feed.json and 404 with a plain body for any other path.
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = listener.GetContext();
                    bool found = context.Request.Url.AbsolutePath == "/feed.json";
                    context.Response.StatusCode = found ? 200 : 404;
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(found ? Feed : "missing"));
                    context.Response.Close();
                }
            });

            NewsFeedElement[] received = null;
            var errors = new List<string>();
            NewsFeed feed = new NewsFeed { OnSuccess = elements => received = elements, OnError = errors.Add };
            Step(feed.GetRequest(root + "feed.json"));

            Assert.Empty(errors);
            Assert.Equal(new[] { "Winter update", "Maintenance" }, received.Select(e => e.Title));
            NewsFeedElement first = received[0];
            Assert.Equal((7, "2026-12-01", "Snow maps.", "winter.png", "https://example.com/7", "new"), (first.ID, first.Date, first.Text, first.Image, first.URL, first.Other));

            // Clearing received shows that the failed request never calls OnSuccess.
            received = null;
            Step(feed.GetRequest(root + "missing.json"));
            Assert.Null(received);
            // The text follows the request's error format, HTTP/version, code, reason. It is the
            // only entry, so the first request added no error.
            Assert.Equal(new[] { "HTTP/1.1 404 Not Found" }, errors);
            listener.Stop();
        }

        [Fact]
        public void JsonHelperRoundTripsAnArrayPlainAndPretty()
        {
            NewsFeedElement[] items = { new NewsFeedElement { ID = 1, Title = "One" }, new NewsFeedElement { ID = 2, Title = "Two" } };
            string plain = JsonHelper.ToJson(items);
            string pretty = JsonHelper.ToJson(items, true);

            Assert.DoesNotContain("\n", plain);
            Assert.Contains("\n", pretty);
            foreach (string json in new[] { plain, pretty })
            {
                NewsFeedElement[] back = JsonHelper.FromJson<NewsFeedElement>(json);
                Assert.Equal(new[] { 1, 2 }, back.Select(e => e.ID));
                Assert.Equal(new[] { "One", "Two" }, back.Select(e => e.Title));
            }
        }
    }
}
