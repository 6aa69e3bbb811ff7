namespace SolraRix
{
    /// <summary>
    /// One entry of the account's download history: the build and the date it was first downloaded.
    /// </summary>
    public class DownloadInfo
    {
        public int BuildID;
        public string Date;

        public DownloadInfo() { }

        public DownloadInfo(int buildID, string date)
        {
            BuildID = buildID;
            Date = date;
        }
    }
}
