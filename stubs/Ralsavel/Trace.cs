// Stand-in for the Ralsavel trace library: writes an exception to the program's trace output.
using System;

namespace Ralsavel.Diagnostics
{
    public static class Trace
    {
        public static void Write(Exception exception) => System.Diagnostics.Trace.WriteLine(exception.ToString());
    }
}
