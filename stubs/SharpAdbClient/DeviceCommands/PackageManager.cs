// Replacement for the SharpAdbClient package, written from SolraRix's callers: it works through
// the adb command-line program instead of talking to the adb server's socket.
using System;

namespace SharpAdbClient.DeviceCommands
{
    /// <summary>
    /// Installs packages on one device.
    /// </summary>
    public class PackageManager
    {
        private readonly DeviceData device;

        public PackageManager(AdbClient client, DeviceData device, bool thirdPartyOnly)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }
            this.device = device;
        }

        /// <summary>
        /// Runs `adb -s SERIAL install [-r] PATH`; throws with adb's message unless it reports Success.
        /// </summary>
        public void InstallPackage(string packageFilePath, bool reinstall)
        {
            string output, error;
            int exitCode = AdbProgram.Run(reinstall ? new[] { "-s", device.Serial, "install", "-r", packageFilePath }
                                                  : new[] { "-s", device.Serial, "install", packageFilePath }, out output, out error);
            if (exitCode != 0 || !output.Contains("Success"))
            {
                throw new Exception(("Installing " + packageFilePath + " failed: " + output + error).Trim());
            }
        }
    }
}
