/*
 * Test fixture that boots the site once for the whole xunit collection. Tests reach the instance
 * through Browser objects from NewBrowser or SignedIn, and they query its SQLite database directly
 * through Sql. Dispose stops the server processes and deletes the temporary copy, so state lives
 * only as long as the collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace CMSCustomer.Tests
{
    // Starts the program from start.sh on a copy of src/ with a fresh database, on free loopback ports.
    public class AppFixture : IDisposable
    {
        public readonly string WebRoot;
        public readonly string BaseUrl;
        readonly Process server;

        public AppFixture()
        {
            // Walks up from the test binary's folder until it finds a directory holding start.sh.
            // TrimEnd removes a trailing slash so that GetDirectoryName climbs one level instead
            // of returning the same path.
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "start.sh"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            WebRoot = Path.Combine(Path.GetTempPath(), "cmscustomer-test-" + Guid.NewGuid().ToString("N"));
            Run("cp", "-a", Path.Combine(repo, "src") + "/.", WebRoot);
            // Deleting the copied database and File folder means the instance does not inherit
            // data left in src/.
            Run("rm", "-rf", Path.Combine(WebRoot, "App_Data", "CMSCustomer.db"), Path.Combine(WebRoot, "File"));
            // Two ports are taken: PORT for HTTP and FASTCGI_PORT for the FastCGI side, both
            // passed to start.sh with WEB_ROOT.
            int port = FreePort();
            BaseUrl = "http://127.0.0.1:" + port;
            var start = new ProcessStartInfo("bash", Path.Combine(repo, "start.sh")) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            start.EnvironmentVariables["PORT"] = port.ToString();
            start.EnvironmentVariables["FASTCGI_PORT"] = FreePort().ToString();
            start.EnvironmentVariables["WEB_ROOT"] = WebRoot;
            server = Process.Start(start);
            // Output is read asynchronously with no handlers, which drains the redirected pipes so
            // they never fill and block the server.
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            // Polls up to 240 times, 500 ms apart (about two minutes), until /Admin/Login returns
            // 200. Connection failures surface from .Result as AggregateException and are retried.
            for (int i = 0; i < 240; i++)
            {
                try
                {
                    using (var client = new HttpClient())
                        if (client.GetAsync(BaseUrl + "/Admin/Login").Result.StatusCode == HttpStatusCode.OK) return;
                }
                catch (AggregateException) { }
                Thread.Sleep(500);
            }
            throw new Exception("the program did not start");
        }

        /// <summary>
        /// Binds to port 0 so the OS picks a free loopback port, reads that port, then releases the
        /// listener.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // Runs a command whose arguments hold no spaces, with the given standard input, and returns its output.
        public static string RunWithInput(string input, string file, params string[] args)
        {
            var info = new ProcessStartInfo(file, string.Join(" ", args)) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true };
            using (var process = Process.Start(info))
            {
                // Closing standard input after writing lets programs such as sqlite3 see end of
                // input and exit.
                process.StandardInput.Write(input);
                process.StandardInput.Close();
                // Output is read fully before WaitForExit, because waiting first could stall if
                // the output pipe filled.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        public static string Run(string file, params string[] args)
        {
            return RunWithInput("", file, args);
        }

        // Runs SQL on the test instance's own database and returns what sqlite3 prints.
        public string Sql(string sql)
        {
            // Trim drops sqlite3's trailing newline, so a single value compares cleanly, for
            // example as "0".
            return RunWithInput(sql, "sqlite3", Path.Combine(WebRoot, "App_Data", "CMSCustomer.db")).Trim();
        }

        public Browser NewBrowser()
        {
            return new Browser(BaseUrl);
        }

        public Browser SignedIn()
        {
            var browser = NewBrowser();
            // Signs in as admin with admin123. The returned browser keeps the session cookie for
            // later calls.
            browser.Post("/Admin/Login", "txttaikhoan", "admin", "txtmatkhau", "admin123", "remember2", "false");
            return browser;
        }

        public void Dispose()
        {
            // pkill -P kills the children of the bash running start.sh, and pkill -f kills any
            // process whose command line holds the unique WebRoot path; the copy is removed after
            // that.
            Run("pkill", "-P", server.Id.ToString());
            Run("pkill", "-f", WebRoot);
            server.WaitForExit(10000);
            Run("rm", "-rf", WebRoot);
        }
    }

    /// <summary>
    /// Test classes marked [Collection("app")] share one AppFixture, and with it one server and
    /// database; xunit does not run them in parallel with each other.
    /// </summary>
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}
