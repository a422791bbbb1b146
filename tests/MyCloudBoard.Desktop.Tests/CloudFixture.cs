/*
 * Runs a local Python cloud server for the whole test run and points the program at it through
 * environment variables. xUnit builds one CloudFixture for every class marked with the "cloud"
 * collection and disposes it after the last of them. The assembly attribute turns off parallel
 * tests because all tests share this server, the process environment and static session state. The
 * constructor makes a unique temporary root, moves HOME and XDG_CONFIG_HOME into it, finds the
 * server script, starts the server with three accounts and reads the URL it prints. Dispose stops
 * the server and removes the root.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelvitia.MyCloudBoard.Device.Desktop.Tests
{
    /// <summary>
    /// Starts the cloud stand-in (stubs/cloud) on a free port of 127.0.0.1 and points the program at
    /// it, with a throw-away home for the settings and the cache, before DDCCode is first used.
    /// </summary>
    public sealed class CloudFixture : IDisposable
    {
        /// <summary>
        /// The three accounts registered on the server below all log in with Password; the course
        /// each one gets is set in its --account argument.
        /// </summary>
        public const string Mail = "taro@example.com";
        public const string Password = "secret1";
        public const string PlusMail = "hanako@example.com";
        public const string FullMail = "full@example.com";

        private readonly Process _Server;

        public string Root { get; private set; }

        public string DataDir { get; private set; }

        public CloudFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "mcb-tests-" + Guid.NewGuid().ToString("N"));
            DataDir = Path.Combine(Root, "cloud");
            Directory.CreateDirectory(DataDir);
            // These are set before the program reads its settings or cache, so everything it
            // writes lands under Root, which Dispose deletes.
            Environment.SetEnvironmentVariable("HOME", Root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));

            // Climbs parent folders from the test binaries until one holds the server script. The
            // separator is trimmed first because GetDirectoryName of a path ending in a separator
            // returns that same folder, so the loop would not move up.
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "stubs", "cloud", "server.py")))
            {
                repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar));
            }
            var start = new ProcessStartInfo("python3")
            {
                Arguments = string.Format("\"{0}\" --port 0 --data \"{1}\" --account {2}:{3}:ABCDEN --account {4}:{3}:ABCDEP --account {5}:{3}:ABCDEP:10",
                    Path.Combine(repo, "stubs", "cloud", "server.py"), DataDir, Mail, Password, PlusMail, FullMail),
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            _Server = Process.Start(start);
            string line = _Server.StandardOutput.ReadLine();
            Environment.SetEnvironmentVariable("MCL_CONNECT_URI", line.Substring(line.IndexOf("http://")));
        }

        public void Dispose()
        {
            // The server is killed and waited for before the folder is deleted, and a failed
            // delete is ignored so that teardown cannot fail the run.
            _Server.Kill();
            _Server.WaitForExit();
            try { Directory.Delete(Root, true); } catch { }
        }
    }

    [CollectionDefinition("cloud")]
    public class CloudCollection : ICollectionFixture<CloudFixture>
    {
    }
}
