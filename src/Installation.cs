namespace SolraRix
{
    /// <summary>
    /// Where one build is on one machine (a machine name) or headset (a serial), and its status there.
    /// </summary>
    public class Installation
    {
        public int BuildID;
        public string Status;
        public string Machine;
        public string installPath;

        public Installation() { }

        public Installation(string status, string machine, string installPath_)
        {
            Status = status;
            Machine = machine;
            installPath = installPath_;
        }
    }
}
