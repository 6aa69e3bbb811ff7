using System.Web;
using System.Windows.Forms;

namespace SolraRix
{
    class PCBuild : Build
    {
        public string SetupExe;
        public string InstallPath;
        public string PlayExe;
        public string Password;

        /// <summary>
        /// Falls back to plain concatenation when the machine has no installation record, so
        /// InstallPath must end with a directory separator.
        /// </summary>
        public string GetInstallationPath(string machine)
        {
            Installation install = GetInstallation(machine);

            // A reported installation's installPath already holds the full executable path.
            if(install != null)
            {
                //old solrarix launcher used to pass through in / install
                //new Launcher reports full path to exe, so return it.
                return install.installPath;
            }

            //old one. no install record yet
            return InstallPath + PlayExe;
        }
    }
}
