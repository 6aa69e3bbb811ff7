// Replacement for the SharpAdbClient package, written from SolraRix's callers: it works through
// the adb command-line program instead of talking to the adb server's socket.
namespace SharpAdbClient
{
    /// <summary>
    /// A device's state as `adb devices` names it ("device" is Online).
    /// </summary>
    public enum DeviceState
    {
        Unknown,
        Online,
        Offline,
        Unauthorized,
        Authorizing,
        BootLoader,
        Recovery,
        Sideload,
        NoPermissions,
        Host
    }

    public class DeviceData
    {
        public string Serial { get; set; }

        /// <summary>
        /// The model adb reports, "" when it reports none (as for an unauthorized device).
        /// </summary>
        public string Model { get; set; }

        public DeviceState State { get; set; }
    }
}
