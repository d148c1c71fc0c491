namespace Elvobex.Tests
{
    using System.Diagnostics;
    using System.IO;
    using Xunit;

    /// <summary>Runs one of the build's programs under Mono, as its user or caller would start it.</summary>
    public static class ProgramRunner
    {
        public static string ExePath(string program)
        {
            var root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ProgramRunner).Assembly.Location), "../../../.."));
            return Path.Combine(root, "build", program, "bin", "Release", program + ".exe");
        }

        /// <summary>Writes the input, closes it, waits for the end; returns the exit code and what was written to standard output.</summary>
        public static (int ExitCode, string Output) Run(string program, string arguments, byte[] input = null, string home = null, bool display = false)
        {
            var command = "\"" + ExePath(program) + "\" " + arguments;
            var start = new ProcessStartInfo(display ? "xvfb-run" : "mono", display ? "-a mono " + command : command)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (home != null)
            {
                start.EnvironmentVariables["HOME"] = home;
            }

            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                if (input != null)
                {
                    process.StandardInput.BaseStream.Write(input, 0, input.Length);
                }

                process.StandardInput.Close();
                Assert.True(process.WaitForExit(60000));
                return (process.ExitCode, output.Result);
            }
        }
    }
}
