// Stand-in for Codice.LogWrapper.LogManager of the host program's logging assembly: writes each
// line, with its level and logger name, to the standard error stream.
using System;

namespace Codice.LogWrapper
{
    public static class LogManager
    {
        public static ILog GetLogger(string name)
        {
            return new ConsoleLog(name);
        }

        class ConsoleLog : ILog
        {
            internal ConsoleLog(string name)
            {
                mName = name;
            }

            public void ErrorFormat(string format, params object[] args)
            {
                Write("ERROR", format, args);
            }

            public void DebugFormat(string format, params object[] args)
            {
                Write("DEBUG", format, args);
            }

            void Write(string level, string format, object[] args)
            {
                string text = args == null || args.Length == 0 ?
                    format : string.Format(format, args);

                Console.Error.WriteLine("{0:HH:mm:ss.fff} {1} {2} - {3}",
                    DateTime.Now, level, mName, text);
            }

            readonly string mName;
        }
    }
}
