// Replacement for the SharpAdbClient package, written from SolraRix's callers: it works through
// the adb command-line program instead of talking to the adb server's socket.
using System;
using System.Collections.Generic;
using System.IO;

namespace SharpAdbClient
{
    public class AdbClient
    {
        /// <summary>
        /// The devices `adb devices -l` lists, for example
        /// "1WMHH0000000  device product:x model:Quest device:x transport_id:1".
        /// </summary>
        public List<DeviceData> GetDevices()
        {
            string output, error;
            if (AdbProgram.Run(new[] { "devices", "-l" }, out output, out error) != 0)
            {
                throw new Exception(("adb devices failed: " + output + error).Trim());
            }

            List<DeviceData> devices = new List<DeviceData>();
            using (StringReader reader = new StringReader(output))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length < 2 || line.StartsWith("List of devices") || line.StartsWith("*"))
                    {
                        continue;
                    }

                    DeviceData device = new DeviceData { Serial = words[0], Model = "", State = GetState(words[1]) };
                    foreach (string word in words)
                    {
                        if (word.StartsWith("model:"))
                        {
                            device.Model = word.Substring("model:".Length);
                        }
                    }
                    devices.Add(device);
                }
            }
            return devices;
        }

        private static DeviceState GetState(string state)
        {
            switch (state)
            {
                case "device": return DeviceState.Online;
                case "offline": return DeviceState.Offline;
                case "unauthorized": return DeviceState.Unauthorized;
                case "authorizing": return DeviceState.Authorizing;
                case "bootloader": return DeviceState.BootLoader;
                case "recovery": return DeviceState.Recovery;
                case "sideload": return DeviceState.Sideload;
                case "no": return DeviceState.NoPermissions; // "no permissions (...)"
                case "host": return DeviceState.Host;
                default: return DeviceState.Unknown;
            }
        }
    }
}
