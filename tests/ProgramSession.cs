using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

// The program uses fixed folders under the temp and home folders: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MacMBoxExport.Tests
{
    // The program started through its Main as a new user would: a fresh HOME holding Desktop/,
    // the stand-in opener first on PATH, typed commands on standard input, the window read back.
    sealed class ProgramSession : IDisposable
    {
        static readonly TimeSpan Limit = TimeSpan.FromSeconds(60);
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();
        int read;
        int since;

        public ProgramSession()
        {
            Home = Directory.CreateTempSubdirectory("olm-home-").FullName;
            Desktop = Directory.CreateDirectory(Path.Combine(Home, "Desktop")).FullName;
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "MacMBoxExport.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.Environment["HOME"] = Home;
            start.Environment["TMPDIR"] = Directory.CreateDirectory(Path.Combine(Home, "tmp")).FullName;
            start.Environment["PATH"] = Path.Combine(RepositoryRoot(), "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH");
            process = Process.Start(start);
            process.OutputDataReceived += (sender, e) =>
            {
                lock (output)
                {
                    output.Append(e.Data).Append('\n');
                    Monitor.PulseAll(output);
                }
            };
            process.BeginOutputReadLine();
            Window = ReadWindow();
        }

        public string Home { get; }

        public string Desktop { get; }

        // The last window printed.
        public string Window { get; private set; }

        // Everything printed since the last command (not counting the "show" of WaitFor).
        public string Since
        {
            get
            {
                lock (output)
                {
                    return output.ToString(since, output.Length - since);
                }
            }
        }

        public string Send(string command)
        {
            lock (output)
            {
                since = output.Length;
            }
            return Write(command);
        }

        // Reads the window until what the last command started prints the text, within the time limit;
        // then the window as it is after that.
        public string WaitFor(string text)
        {
            var clock = Stopwatch.StartNew();
            while (!Since.Contains(text))
            {
                Assert.True(clock.Elapsed < Limit, "waited for " + text + " in:\n" + Since);
                lock (output)
                {
                    Monitor.Wait(output, 50);
                }
                Write("show");
            }
            return Write("show");
        }

        public string File(string name) => Path.Combine(Home, name);

        public string AddFiles(params string[] paths)
        {
            Send("answer " + string.Join("|", paths));
            return Send("click Tab1AddFiles");
        }

        // Adds the files and scans them: the window of tab 2 once the scan is complete.
        public string Scan(params string[] paths)
        {
            AddFiles(paths);
            Send("click NextButton");
            return WaitFor("Tab2WaitMessage2: \"OLM Files scanning is complete\"");
        }

        // From tab 2 with the folders ticked, exports and waits for the trial notice that ends it.
        public string Export()
        {
            Send("click NextButton");
            Send("click NextButton");
            return WaitFor("alert Informational: \"Trial version\"");
        }

        // The exported files under the Desktop, the default destination, whose paths end so.
        public string[] Exported(string ending)
        {
            return Directory.GetFiles(Desktop, "*.vcf", SearchOption.AllDirectories).Where(path => path.EndsWith(ending)).ToArray();
        }

        // Sends a command that should end the program, and says whether it ended.
        public bool Ends(string command)
        {
            process.StandardInput.WriteLine(command);
            return process.WaitForExit((int)Limit.TotalMilliseconds);
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.StandardInput.Close();
                if (!process.WaitForExit(10000))
                {
                    process.Kill(true);
                }
            }
            Directory.Delete(Home, true);
        }

        string Write(string command)
        {
            process.StandardInput.WriteLine(command);
            return Window = ReadWindow();
        }

        string ReadWindow()
        {
            var clock = Stopwatch.StartNew();
            lock (output)
            {
                while (true)
                {
                    int end = output.ToString().IndexOf("end window\n", read, StringComparison.Ordinal);
                    if (end >= 0)
                    {
                        int start = output.ToString().LastIndexOf("window \"", end, StringComparison.Ordinal);
                        read = end + "end window\n".Length;
                        return output.ToString(start, read - start);
                    }
                    Assert.True(clock.Elapsed < Limit && !process.HasExited, "no window came:\n" + output);
                    Monitor.Wait(output, 100);
                }
            }
        }

        static string RepositoryRoot()
        {
            string folder = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "stubs")))
            {
                folder = Path.GetDirectoryName(folder);
            }
            return folder;
        }
    }
}
