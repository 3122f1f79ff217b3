using System;
using System.Runtime.InteropServices;

namespace EncoreAnalytics.Tests
{
    /// <summary>
    /// Runs xunit's console runner, then leaves the process at once. Now and then Mono 6.8 aborts
    /// (SIGABRT) while it shuts down the runner's timer thread after every test has run, which would
    /// turn a passing run into a failed one.
    /// </summary>
    internal static class Program
    {
        [DllImport("libc")]
        private static extern void _exit(int status);

        public static int Main(string[] args)
        {
            int result = Xunit.Runner.InProc.SystemConsole.ConsoleRunner.Run(args).GetAwaiter().GetResult();
            Console.Out.Flush();
            Console.Error.Flush();
            _exit(result);
            return result;
        }
    }
}
