// Stand-in for PlasticGui.TraceTimer of the host program's GUI assembly, which times start-up
// steps: here a Span just runs each step.
using System;

namespace PlasticGui
{
    public static class TraceTimer
    {
        public class Span
        {
            public void Add(string label, Action action)
            {
                action();
            }
        }
    }
}
