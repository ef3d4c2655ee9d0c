// Stand-in for the maker's Dus library (Ixvera.Proglibs.Dus): assertions, fatal
// errors and tracing. Fatal throws instead of terminating the process.
using System;

namespace Ixvera.Proglibs.Dus
{
    public static class Dus
    {
        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                Fatal(message);
            }
        }

        public static void Fatal(string message)
        {
            throw new ApplicationException(message);
        }

        public static void Trace1(string message)
        {
            Console.Error.WriteLine(message);
        }

        public static void Trace2(string message)
        {
            Console.Error.WriteLine(message);
        }

        public static void Trace3(string message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
