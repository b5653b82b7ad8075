/*
 * Runs the built ShellUtility.dll through the dotnet host with each argument passed separately.
 * Each run must end within 60 s with exit code 0.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SELTARIX.Tests
{
    public class ShellUtilityTests
    {
        private static void RunShellUtility(params string[] args)
        {
            var info = new ProcessStartInfo("dotnet") { UseShellExecute = false };
            // With ArgumentList, .NET quotes each argument itself, so a quoted program path and
            // the file path reach the utility unchanged.
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ShellUtility.dll"));
            foreach (var arg in args) info.ArgumentList.Add(arg);
            using (var process = Process.Start(info))
            {
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
            }
        }

        [Fact]
        public void StartRunsTheQuotedProgramWithItsArguments()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            RunShellUtility("/start", "'/usr/bin/touch' " + file);
            // The started program may still be running when the utility exits, so the test polls
            // for the file for up to 5 s (50 × 100 ms).
            for (int i = 0; i < 50 && !File.Exists(file); i++) System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(file));
            File.Delete(file);
        }

        [Fact]
        public void StartAsTheLastArgumentStartsNothing()
        {
            // A /start with nothing after it must still give exit code 0.
            RunShellUtility("/x", "/start");
        }
    }
}
