using System;
using System.Diagnostics;

namespace Interior_View_Generator
{
    /// <summary>
    /// Writes generation notes to the trace listeners. It is called from catch blocks, so it never
    /// throws.
    /// </summary>
    public static class Logger
    {
        public static void Log(string message)
        {
            try { Trace.WriteLine("RoomDocs: " + message); }
            catch (Exception) { }
        }
    }
}
