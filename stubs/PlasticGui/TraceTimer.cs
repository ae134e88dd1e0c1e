// Stand-in for PlasticGui.TraceTimer of the host program's GUI assembly: a Span runs each step
// and keeps how long it took under its label.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace PlasticGui
{
    public static class TraceTimer
    {
        public class Span
        {
            public List<KeyValuePair<string, TimeSpan>> Steps { get; } =
                new List<KeyValuePair<string, TimeSpan>>();

            public void Add(string label, Action action)
            {
                Stopwatch stopwatch = Stopwatch.StartNew();
                action();
                Steps.Add(new KeyValuePair<string, TimeSpan>(label, stopwatch.Elapsed));
            }
        }
    }
}
