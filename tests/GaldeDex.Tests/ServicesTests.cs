/*
 * Checks the feedback, update and web services against the in-memory WebServer. Each test instance
 * starts a server on a free port, points the Host and WebSite settings at it and clears the
 * session, and Dispose undoes this and removes the temp folder. A failure is made by disposing the
 * server before the call, so nothing listens and the service must report an error instead of
 * throwing. Round trips go out through a service and are checked on what the server recorded or by
 * reading them back through the same service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using GaldeDex.DataObjects.Model;
using GaldeDex.Properties;
using GaldeDex.Services;
using GaldeDex.Stubs;
using Xunit;
using Get = GaldeDex.DataObjects.Json.Get;
using Put = GaldeDex.DataObjects.Json.Put;

namespace GaldeDex.Tests
{
    /// <summary>
    /// The services against the web service's replacement (stubs/WebServer), which the Host and
    /// WebSite settings point at in memory. Test classes that change Settings.Default share the
    /// "Settings" collection, so they do not run at the same time.
    /// </summary>
    [Collection("Settings")]
    public class ServicesTests : IDisposable
    {
        /// <summary>
        /// Port 0 makes the server take a free port.
        /// </summary>
        readonly WebServer server = new WebServer(0);
        /// <summary>
        /// Only tests that write files create it, so Dispose deletes it only if it exists.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid().ToString());

        public ServicesTests()
        {
            Settings.Default["Host"] = server.Url;
            Settings.Default["WebSite"] = server.Url;
            // No session is carried in from an earlier test.
            Settings.Default.Session = string.Empty;
        }

        public void Dispose()
        {
            // Cleared again so nothing this test set reaches the next test that shares Settings.
            Settings.Default.Session = string.Empty;
            server.Dispose();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>
        /// Copies the text into a SecureString one character at a time.
        /// </summary>
        internal static SecureString Secure(string text)
        {
            var secure = new SecureString();
            foreach (var c in text)
                secure.AppendChar(c);
            return secure;
        }

        /// <summary>
        /// The update and report folders lie under the test folder, and environment is handed out
        /// so a test can build and read those paths.
        /// </summary>
        UpdateService Update(out EnvironmentService environment)
        {
            environment = new EnvironmentService(new string[0])
            {
                UpdateDir = Path.Combine(folder, "Update"),
                LocalReportsDir = Path.Combine(folder, "MyReports"),
                ReportsDir = Path.Combine(folder, "Reports")
            };
            return new UpdateService(environment);
        }

        [Fact]
        public async Task FeedbackWithoutAnEmailOrAnAnswerIsNotSent()
        {
            var session = new SessionService();
            var feedback = new FeedbackService(session);

            // Without an e-mail the send fails with exactly one error.
            await feedback.SendFeedbackAsync();
            Assert.False(feedback.IsSent);
            Assert.Single(feedback.Errors);

            // With an e-mail but the server closed, the failure comes from the request and is
            // given in Error.
            feedback.Email = "coach@club.example";
            server.Dispose();
            await feedback.SendFeedbackAsync();
            Assert.False(feedback.IsSent);
            Assert.False(string.IsNullOrEmpty(feedback.Error));
        }

        [Fact]
        public async Task TheProgramsOwnVersionIsNoUpdate()
        {
            var update = Update(out _);

            // The server offers exactly the running assembly's version, so the check succeeds and
            // finds nothing newer.
            server.Version = typeof(UpdateService).Assembly.GetName().Version.ToString();
            await update.CheckForUpdatesBackground();

            Assert.Null(update.Error);
            Assert.Equal(server.Version, update.OnlineVersion);
            Assert.False(update.IsUpdateAvailable);
        }

        [Fact]
        public async Task UpdateCheckWithoutAnAnswerSetsError()
        {
            var update = Update(out _);
            server.Dispose();

            // With the server closed the check ends with an error, no update and the checking flag
            // cleared.
            await update.CheckUpdates();

            Assert.False(update.IsUpdateAvailable);
            Assert.False(string.IsNullOrEmpty(update.Error));
            Assert.False(update.IsCheckingUpdates);
        }

        [Fact]
        public async Task PublishedReportsAreDownloadedIntoTheReportsFolder()
        {
            var update = Update(out var environment);
            // A report in a Kerugi subfolder of the local reports must, after publishing and
            // downloading, appear under ReportsDir at the same relative path with the same
            // content.
            Directory.CreateDirectory(Path.Combine(environment.LocalReportsDir, "Kerugi"));
            File.WriteAllText(Path.Combine(environment.LocalReportsDir, "Kerugi", "Protocol.frx"), "<Report Name=\"Protocol\"/>");

            await update.PublishReports();
            Assert.Equal(1, update.SuccessCount);

            await update.DownloadAndUpdateReports();
            Assert.Null(update.Error);
            Assert.Equal("<Report Name=\"Protocol\"/>", File.ReadAllText(Path.Combine(environment.ReportsDir, "Kerugi", "Protocol.frx")));
            Assert.Equal(100, update.Progress);
        }

        [Fact]
        public async Task ReportsTheServiceDoesNotTakeCountAsFailed()
        {
            var update = Update(out var environment);
            Directory.CreateDirectory(environment.LocalReportsDir);
            File.WriteAllText(Path.Combine(environment.LocalReportsDir, "Protocol.frx"), "<Report/>");
            // The server is closed before publishing, so the one local report counts as failed and
            // the upload flag ends cleared.
            server.Dispose();

            await update.PublishReports();

            Assert.Equal(0, update.SuccessCount);
            Assert.Equal(1, update.FailedCount);
            Assert.False(update.IsUploadingReports);
        }

        [Fact]
        public void CompetitionPutIsFetchedBackWithItsSportsmen()
        {
            var web = new WebService(new SessionService());
            var comp = new Put.CompetitionObject();
            comp.Assign(new CompetitionModel { Name = "Cup", Location = "Riga", DateFrom = new DateTime(2024, 5, 1) });
            var team = new TeamModel<TeamAttributeModel, SportsmanAttributeModel> { Id = 1, Num = "1", Name = "Tigers", IsActive = true };
            team.Sportsmans.Add(new SportsmanModel<SportsmanAttributeModel> { Id = 10, Surname = "Kim", Firstname = "Min", Sex = "M" });
            team.Sportsmans.Add(new SportsmanModel<SportsmanAttributeModel> { Id = 11, Surname = "Lee", Firstname = "Jun", Sex = "M" });
            comp.AssignTeams(new ITeamModel[] { team });

            // PutData returns the new id, and the server records the request's user agent, which
            // must be WebService.UserAgent.
            var id = web.PutData(comp);
            Assert.Equal(WebService.UserAgent, server.UserAgent);

            Get.CompetitionObject got = null;
            // GetData hands the fetched competition to its callback; the test reads got right
            // after the call returns.
            web.GetData(id.Value, c => got = c);
            Assert.Equal("Cup", got.Name);
            Assert.Equal(new[] { "Kim", "Lee" }, got.Requests.Single().Sportsmans.Select(s => s.Surname));
        }

        [Fact]
        public void RequestsAskedNotToThrowAnswerFalseOnAFailure()
        {
            // A path the server does not serve, which it answers with 404.
            var url = server.Url + "api/missing";

            // Each overload, with its throw flag false, must return false instead of throwing.
            Assert.False(Request.GET(url, null, WebService.UserAgent, false, out string _));
            Assert.False(Request.POST(url, new Dictionary<string, string>(), new byte[0], WebService.UserAgent, false));
            Assert.False(Request.POST(url, new Dictionary<string, string>(), WebService.UserAgent, false, out _));
            Assert.False(Request.POST(url, new byte[0], null, WebService.UserAgent, false, out _));
        }

        [Fact]
        public void GridImagePutArrivesByteForByte()
        {
            var web = new WebService(new SessionService());
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, "grid.png");
            // These bytes are written to the file and compared byte for byte with what the server
            // stored.
            var png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0xFF, 0xC3, 0x28, 0x80 };
            File.WriteAllBytes(file, png);

            var id = web.PutGrid(file, 3, 8);

            // The server numbers grids from one, so the id minus one is the grid's place in its
            // list.
            Assert.Equal(png, server.Grids[(int)id.Value - 1]);
        }
    }
}
