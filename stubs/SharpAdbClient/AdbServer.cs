// Replacement for the SharpAdbClient package, written from SolraRix's callers: it works through
// the adb command-line program instead of talking to the adb server's socket.
using System;
using System.IO;

namespace SharpAdbClient
{
    public enum StartServerResult
    {
        AlreadyRunning,
        Started
    }

    public class AdbServer
    {
        /// <summary>
        /// Starts the adb server with the adb program at adbPath, or with the adb found on PATH
        /// when there is no such file. Later calls of this assembly use the same program.
        /// </summary>
        public StartServerResult StartServer(string adbPath, bool restartServerIfNewer)
        {
            AdbProgram.Path = File.Exists(adbPath) ? adbPath : "adb";

            string output, error;
            if (AdbProgram.Run(new[] { "start-server" }, out output, out error) != 0)
            {
                throw new Exception(("adb start-server failed: " + output + error).Trim());
            }
            return (output + error).Contains("daemon started") ? StartServerResult.Started : StartServerResult.AlreadyRunning;
        }
    }
}
