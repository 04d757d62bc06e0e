/*
 * Appends one timestamped line per call, adding the exception's text when one is passed.
 */
using System;
using System.IO;

namespace GameNow
{
    // カレントディレクトリの trace.log へ追記するログ
    public class LOG
    {
        public static void WriteTraceLog(string message, Exception e)
        {
            String line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message;
            if (e != null)
            {
                line += " " + e;
            }
            // The path is resolved at each call, so changing the current directory moves where
            // later lines go.
            File.AppendAllText(Path.Combine(System.Environment.CurrentDirectory, "trace.log"), line + Environment.NewLine);
        }
    }
}
