/*
 * Tests the logging paths. Logger.Log and Logger.ThreadLogger append entries to a per-day file.
 * UltimateSupremeOverlordLogger queues lines and writes them to a named file after Log returns.
 * PerformanceGauge prints elapsed time to the console. Each test puts a fresh Guid into its text
 * so it can find its own entry in files that other tests also append to.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CalvoMex.Data;
using CalvoMex.Debugging;
using Xunit;

namespace Tests.CalvoMex
{
    public class LoggingTests
    {
        /// <summary>
        /// The day file name puts the year, then the day, then the month with no leading zero.
        /// </summary>
        static string Today => DateTime.Now.ToString("yyyy-dd-M") + ".log";

        [Fact]
        public void Log_AppendsAnEntryToTheDaysFile()
        {
            string text = "entry " + Guid.NewGuid();
            Logger.Log(text, LogType.Warning, new InvalidOperationException("broken", new Exception("inner cause")));

            // Logger.Log writes to the Logging subfolder of the base path.
            string log = File.ReadAllText(Path.Combine(Settings.BaseFilePath, "Logging\\" + Today));
            // Cuts the file from the last line break that is followed by "@". Tests run one at a
            // time, so that is the entry written just above.
            string entry = log.Substring(log.LastIndexOf(Environment.NewLine + "@", StringComparison.Ordinal));
            Assert.Contains($"Warning - {text} v", entry);
            Assert.Contains("Exception Info: System.InvalidOperationException: broken", entry);
            Assert.Contains("Inner Exception: System.Exception: inner cause", entry);
        }

        [Fact]
        public void ThreadLogger_AppendsToTheBaseFolderFile()
        {
            string first = "first " + Guid.NewGuid(), second = "second " + Guid.NewGuid();
            // A completed task is logged as "Exception Info: None", while a faulted one has its
            // exception written, as the asserts below check.
            Logger.ThreadLogger(first, LogType.Info, Task.FromResult<object>(null));
            Logger.ThreadLogger(second, "App", LogType.Error, Task.FromException(new TimeoutException("late")));

            // Unlike Log, ThreadLogger writes to the base folder itself, not the Logging
            // subfolder.
            string[] lines = File.ReadAllLines(Settings.BaseFilePath + Today);
            Assert.Contains(lines, l => l.StartsWith("Info @") && l.Contains($" - {first} v") && l.EndsWith("Exception Info: None"));
            Assert.Contains(lines, l => l.StartsWith("Error @") && l.Contains($" - {second} v") && l.Contains("TimeoutException"));
        }

        [Fact]
        public void UltimateSupremeOverlordLogger_WritesQueuedLinesWithTheirTime()
        {
            string name = "Queue" + Guid.NewGuid().ToString("N");
            // Log only queues the line, and the file appears later, so the loop below polls for
            // it.
            UltimateSupremeOverlordLogger.Log("one", name);
            UltimateSupremeOverlordLogger.Log("two", name);

            string file = Settings.BaseFilePath + "Logging\\" + name + "_" + DateTime.Now.ToString("yy_MM_dd") + ".log";
            // Waits up to about 20 seconds, 100 tries of 200 ms each, for the file to appear.
            for (int i = 0; i < 100 && !File.Exists(file); i++)
                Thread.Sleep(200);

            string[] lines = File.ReadAllLines(file);
            // Both lines must already be in the file when it first appears, each followed by the
            // time it was logged. The name's entry must be gone from Queue.
            Assert.Equal(2, lines.Length);
            Assert.Matches(@"^one - \d\d:\d\d:\d\d$", lines[0]);
            Assert.Matches(@"^two - \d\d:\d\d:\d\d$", lines[1]);
            Assert.DoesNotContain(UltimateSupremeOverlordLogger.Queue, kv => kv.Key == name);
        }

        [Fact]
        public void PerformanceGauge_PrintsTheElapsedTimeAndRejectsAnUnknownText()
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Start and Stop are paired by their text. Stop prints "text: elapsed" to
                // Console.Out, which is a StringWriter here.
                PerformanceGauge.Start("gauge");
                PerformanceGauge.Stop("gauge");
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Matches(@"^gauge: \d\d:\d\d:\d\d", output.ToString());
            // A second Stop for the same text throws, so Stop removes what Start recorded.
            Assert.Throws<ArgumentOutOfRangeException>(() => PerformanceGauge.Stop("gauge"));
        }
    }
}
