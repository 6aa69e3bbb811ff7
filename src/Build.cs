/*
 * Build holds one build's ID, platform, size, a semicolon-separated blob string and per-machine
 * Installation records. In this class, blob is filled only by ParseBlobFiles, so call it after
 * BlobFiles is set and before reading blob. Machine lookups scan installations in order and take
 * the first record whose Machine matches. UpdateInstallationPath goes through GetInstallation and
 * does nothing for a machine with no record.
 */
using System;
using System.Collections.Generic;

namespace SolraRix
{
    public class Build
    {
        public int BuildID;
        public string Platform;
        public int FileSize;

        public string BlobFiles;

        public string[] blob;

        public List<Installation> installations = new List<Installation>();

        public Build() { }    

        public void ParseBlobFiles()
        {
            // Split keeps empty entries, so "a;;b" gives three elements including an empty one,
            // and a trailing semicolon adds an empty last entry. A null BlobFiles throws here.
            blob = BlobFiles.Split(';');
        }

        public int GetMachineCount()
        {
            int count = 0;
            for (int i = 0; i < installations.Count; i++)
            {
                // Only records whose Status is exactly "Installed" are counted, because string
                // equality is ordinal and case-sensitive.
                if (installations[i].Status == "Installed")
                {
                    count++;
                }
            }
            return count;
        }        

        public string GetInstallationStatus(string machine)
        {
            for (int i = 0; i < installations.Count; i++)
            {
                if (installations[i].Machine == machine)
                {
                    return installations[i].Status;
                }
            }
            // A machine with no Installation record reports "Not Downloaded" rather than null.
            return "Not Downloaded";
        }

        public Installation GetInstallation(string machine)
        {
            for (int i = 0; i < installations.Count; i++)
            {
                if (installations[i].Machine == machine)
                {
                    return installations[i];
                }
            }
            return null;
        }

        public void UpdateInstallationPath(string machine, string path)
        {
            Installation installation = GetInstallation(machine);
            // GetInstallation returns null for an unknown machine, so the path change is skipped
            // without any error.
            if (installation != null)
            {
                installation.installPath = path;
            }
        }

    }
}
