/*
 * Scans the command-line arguments for "/start" and launches the argument after it as a process.
 * Single quotes become double quotes, and the text is split at its first " /" into a program and
 * its arguments.
 */
using System;
using System.Diagnostics;

namespace ShellUtility
{
    class Program
    {
        static void Main(string[] args)
        {
            // Set by "/start" and cleared after one call, so only the next argument is handled.
            Action<string> nextArgCallback = null;

            foreach (string arg in args)
            {
                if (nextArgCallback != null)
                {
                    nextArgCallback(arg);
                    nextArgCallback = null;
                }
                else if (arg == "/start")
                {
                    nextArgCallback = StartArgHandler;
                }
            }
        }

        private static void StartArgHandler(string cmd)
        {
            if (!string.IsNullOrEmpty(cmd))
            {
                cmd = cmd.Replace("'", "\"");

                int index = cmd.IndexOf(" /");
                if (index > 0)
                {
                    // For "'ab' /x" the text becomes "\"ab\" /x" and index is 4, so Substring(1,
                    // 2) drops both quotes and yields ab.
                    string target = cmd.StartsWith("\"")
                        ? cmd.Substring(1, index - 2) : cmd.Substring(0, index);

                    // The arguments keep the leading " /", here " /x".
                    string argString = cmd.Substring(index);
                    Process.Start(target, argString);
                }
                else
                {
                    // When there is no " /", or it is at position 0, the whole text is started
                    // unchanged.
                    Process.Start(cmd);
                }
            }
        }
    }
}
