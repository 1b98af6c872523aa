/*
 * Writes a timestamped interruption note to the Trace listeners; the Conditional attribute drops
 * every call to it unless DEBUG is defined.
 */
using System;
using System.Diagnostics;

namespace GaldeDex.Helpers
{
    class DebugUtils
    {
        [Conditional("DEBUG")]
        internal static void PrintDebugMessage(string message)
        {
            try
            {
                message = string.Format("{0};\r\n{1}: {2};\r\n\r\n", DateTime.Now, "task completion interrupted", message);
                Trace.Write(message);
            }
            catch { throw; }
        }
    }
}
