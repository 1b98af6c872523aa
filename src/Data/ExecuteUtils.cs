/*
 * Retries a database step while SQLite reports the file busy or locked, pausing 100 ms between
 * tries. Attempts 1 to 9 are caught and retried, and the tenth failure propagates, as does any
 * other error.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.Threading;

namespace GaldeDex.Data
{
    /// <summary>
    /// Runs a database step again while another connection holds the file locked.
    /// </summary>
    static class ExecuteUtils
    {
        internal static T Loop<T>(Func<T> step, string name)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    return step();
                }
                catch (SQLiteException ex) when ((ex.ResultCode == SQLiteErrorCode.Busy || ex.ResultCode == SQLiteErrorCode.Locked) && attempt < 10)
                {
                    Debug.Print($"{name}: {ex.Message}, attempt {attempt}");
                    Thread.Sleep(100);
                }
            }
        }

        internal static void Loop(Action step, string name)
        {
            // The action is wrapped as a function returning true, so both overloads share one
            // retry loop.
            Loop(() => { step(); return true; }, name);
        }
    }
}
