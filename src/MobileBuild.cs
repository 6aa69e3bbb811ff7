namespace SolraRix
{
    /// <summary>
    /// A build for a headset or phone: one APK file and the package it installs.
    /// </summary>
    public class MobileBuild : Build
    {
        public string ApkFile;
        public string PackageName;
    }
}
