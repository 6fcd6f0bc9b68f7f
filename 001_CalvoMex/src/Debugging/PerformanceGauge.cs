/*
 * Times named sections: Start keeps a running Stopwatch and its text at the same index of two
 * lists, and Stop prints the elapsed time and drops both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace CalvoMex.Debugging
{
    public class PerformanceGauge
    {
        readonly static List<Stopwatch> Timers = new List<Stopwatch>();
        readonly static List<string> TimerText = new List<string>();

        public static void Start(string text)
        {
            var sw = new Stopwatch();
            Timers.Add(sw);
            TimerText.Add(text);
            sw.Start();
        }

        public static void Stop(string text)
        {
            // With repeated texts, the earliest started timer is stopped; an unknown text gives -1
            // and the indexer throws.
            int i = TimerText.IndexOf(text);
            Timers[i].Stop();
            Console.WriteLine("{0}: {1}", TimerText[i], Timers[i].Elapsed);
            Timers.RemoveAt(i);
            TimerText.RemoveAt(i);
        }
    }
}
