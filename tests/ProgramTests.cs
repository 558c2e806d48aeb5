/*
 * Tests the ReplaceToken program end to end. Each test writes a temporary file, starts the program
 * on it through Run with command-line switches, then checks the console output and the file's new
 * contents. Run also checks, for every call, that the banner line is printed and that the exit
 * code is 0 exactly when the completion line appears.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ReplaceToken.Tests
{
    // Each run starts the built program as its own process, since it keeps its switches in static fields.
    public class ProgramTests
    {
        const string Completed = "Completed successfully.";

        static string TempFile(string text)
        {
            // Creates an empty file under a unique name, which the given text then fills.
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        static string Run(params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            // Arguments go through ArgumentList one at a time, so a temp path containing spaces
            // stays a single argument.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ReplaceToken.dll"));
            foreach (var arg in args)
                start.ArgumentList.Add(arg);
            using var process = Process.Start(start);
            // Output is read to the end before waiting, so the child cannot block on a full pipe.
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(output.Contains(Completed) ? 0 : 1, process.ExitCode);
            Assert.Contains("ReplaceToken : Replaces all instances of a token", output);
            return output;
        }

        [Theory]
        [InlineData("-")]
        [InlineData("/")]
        public void ReplacesEveryInstanceInPlace(string prefix)
        {
            var file = TempFile("host=@HOST@;\nurl=http://@HOST@/\n");
            var output = Run(prefix + "f", file, prefix + "t", "@HOST@", prefix + "v", "example.org");
            Assert.Contains(Completed, output);
            Assert.Equal("host=example.org;\nurl=http://example.org/\n", File.ReadAllText(file));
            File.Delete(file);
        }

        [Fact]
        public void RemovesTokenWhenNoValueIsGiven()
        {
            var file = TempFile("a@X@b@X@c");
            // With no -v switch the token is replaced by nothing, so a@X@b@X@c becomes abc.
            Assert.Contains(Completed, Run("-f", file, "-t", "@X@"));
            Assert.Equal("abc", File.ReadAllText(file));
            File.Delete(file);
        }

        [Theory]
        [InlineData("-?")]
        [InlineData("/?")]
        public void HelpPrintsUsageAndTheRunGoesOn(string help)
        {
            var file = TempFile("v=@V@");
            var output = Run(help, "-f", file, "-t", "@V@", "-v", "1");
            Assert.Contains("Usage        : ReplaceToken -f filename -t token -v value", output);
            Assert.Contains(Completed, output);
            Assert.Equal("v=1", File.ReadAllText(file));
            File.Delete(file);
        }

        [Theory]
        [InlineData("-f", "FILE.missing", "-t", "@V@", "-v", "1")]
        [InlineData("-f", "FILE", "-v", "1")]
        [InlineData("-f", "FILE", "-t", "@V@", "-v")]
        public void FailureLeavesFileUntouchedWithoutCompletedLine(params string[] args)
        {
            var file = TempFile("v=@V@");
            for (int i = 0; i < args.Length; i++)
                args[i] = args[i].Replace("FILE", file);
            Assert.DoesNotContain(Completed, Run(args));
            Assert.Equal("v=@V@", File.ReadAllText(file));
            File.Delete(file);
        }
    }
}
