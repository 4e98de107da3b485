/*
 * Each test gets its own update server on a free loopback port, a random installer file for it to
 * serve, and an UpdateManager and Updater pointed at that server. Dispose stops the server and
 * deletes the installer's folder. The tests cover the connection probe, a refused login, and a
 * download whose bytes and MD5 must match the server's.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Updater;
using Xunit;

namespace PELMEREX.Tests
{
    // The Updater against the stand-in update server (stubs/UpdateServer) on a free loopback port.
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder keeps each test's installer apart from the others.
        /// </summary>
        private readonly string installer = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "PELMEREX_setup.exe");
        private readonly string serverUrl;
        private readonly UpdateServer.UpdateServer server;
        private readonly UpdateManager manager;
        private readonly Updater.Updater updater;

        public UpdaterTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(installer));
            // Random GUID bytes make the installer's content, and so its MD5, differ on each run.
            File.WriteAllBytes(installer, Guid.NewGuid().ToByteArray());
            // Binding to port 0 lets the operating system pick a free port. The listener stops at
            // once so the server can take that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The user name and password given to the server are the ones the manager and Ask
            // send, so a login succeeds unless Ask passes another password.
            server = new UpdateServer.UpdateServer(port, "member", "secret", "PELMEREX", "2.1.0", installer);
            server.Start();
            serverUrl = "http://127.0.0.1:" + port + "/";
            ServerInfo info = new ServerInfo(serverUrl, "update", "installer", "discard", "md5?debug=");
            manager = new UpdateManager(info, 7, "member", "secret", null, null, null, null, 3);
            updater = new Updater.Updater(manager, info);
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(Path.GetDirectoryName(installer), true);
        }

        private InstallerData Ask(string password, string version)
        {
            // Sends id 7, one installed file version and one database name. Only the password and
            // version vary between tests.
            return updater.AskForUpdates(new UpdateData(7, "member", password, new[] { new FileVersion("PELMEREX", version) },
                new[] { "launcherdb.sqlite" }, @"C:\PELMEREX", @"C:\AppData\PELMEREX"));
        }

        [Fact]
        public void ConnectionProbeFailsOnceTheServerStops()
        {
            Assert.True(updater.CheckServerConnection());
            // Once the server is down, the probe returns false and both requests return null
            // instead of throwing.
            server.Stop();
            Assert.False(updater.CheckServerConnection());
            Assert.Null(Ask("secret", "2.0.3"));
            Assert.Null(updater.AskForMD5());
        }

        [Fact]
        public void RefusedLoginGetsNeitherUpdateNorMD5()
        {
            InstallerData refused = Ask("wrong", "2.0.3");
            // A refused login still returns data rather than null, with neither flag set.
            Assert.False(refused.enabled || refused.updatable);
            Assert.Null(updater.AskForMD5());
        }

        [Fact]
        public void DownloadedInstallerMatchesTheServersMD5()
        {
            InstallerData data = Ask("secret", "2.0.3");
            // AskForInstaller's download (its WPF dispatcher is not under Mono): same client, cookies and target
            CookieContainer cookie = (CookieContainer)typeof(Updater.Updater).GetField("cookie", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(updater);
            // Path.GetTempPath ends with a separator, so plain concatenation puts the file in the
            // temp folder.
            string pathFile = Path.GetTempPath() + data.file;
            new CookieAwareWebClient(cookie).DownloadFile(new Uri(serverUrl + "installer"), pathFile);
            Assert.Equal(File.ReadAllBytes(installer), File.ReadAllBytes(pathFile));
            // endProcedure's check
            string clientMD5 = (string)typeof(UpdateManager).GetMethod("GetMd5", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, new object[] { pathFile });
            Assert.Equal(clientMD5, updater.AskForMD5());
            File.Delete(pathFile);
        }
    }
}
