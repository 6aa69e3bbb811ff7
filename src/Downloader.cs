/*
 * Downloads build files from Azure blob storage to local folders and deletes them again, keeping
 * two records in step: the build's in-memory installations list and the Machine unit store.
 * Download and APKDownload first check whether the files are already present; if so they only
 * record that state, otherwise they pull each blob through DownloadFile. DownloadFile streams a
 * blob in 4 MiB ranges, drives the main menu's progress bar and returns a running byte total.
 * Delete and APKDelete reverse the downloads, and every public method catches exceptions, shows
 * them in a message window and reports failure instead of rethrowing.
 */
using Microsoft.Azure.Storage;
using Microsoft.Azure.Storage.Blob;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SolraRix
{
    
    class Downloader
    {
        public static long bytesProcessed = 0;
        /// <summary>
        /// Read once from Program when the class is first used; every DownloadFile call parses it
        /// into a storage account anew.
        /// </summary>
        private static string connectionString = Program.StorageConnectionString;

        /// <summary>
        /// Returns true when the build ends up downloaded or installed on this machine, and false
        /// on cancel, a missing file or an exception. Every success path, including the
        /// already-present ones, adds an entry to both the unit store and build.installations.
        /// </summary>
        public static bool Download(MainMenu mainMenu, UnitInfo unitInfo, PCBuild build)
        {
            try
            {
                string[] files = build.blob;
                bytesProcessed = 0;

                // Already-downloaded is checked before installed, so a build that is both is
                // recorded as Downloaded.
                if (Machine.IsDownloaded(unitInfo, build))
                {
                    mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' is already downloaded");
                    Machine.InsertUnit(build, "Downloaded", Machine.machine, build.InstallPath + build.PlayExe);
                    build.installations.Add(new Installation("Downloaded", Machine.machine, build.GetInstallationPath(Machine.machine)));
                    // Blocks the calling thread for three seconds while the status text is shown,
                    // then reports success without fetching anything.
                    Thread.Sleep(3000);
                    return true;
                }

                if (Machine.IsInstalled(unitInfo, build))
                {
                    mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' is already installed");
                    Machine.InsertUnit(build, "Installed", Machine.machine, build.InstallPath + build.PlayExe);
                    build.installations.Add(new Installation("Installed", Machine.machine, build.GetInstallationPath(Machine.machine)));
                    Thread.Sleep(3000);
                    return true;
                }

                // Bytes of the build fetched so far; passed into each DownloadFile call so the
                // progress bar covers the whole build rather than restarting for each file.
                long totalProgress = 0;


                for (int i = 0; i < files.Length; i++)
                {

                    mainMenu.UpdateBackgroundText("Downloading '" + unitInfo.Name + "' (" + (i + 1) + "/" + files.Length + ")");

                    // DownloadFile returns the running total including this file, or -1 on cancel
                    // or error; any value of zero or less stops the whole build, leaving earlier
                    // files on disk.
                    long progress = DownloadFile("pcfiles", files[i], Machine.pcPath, totalProgress, build.FileSize, mainMenu, true);

                    if (progress > 0)
                    {
                        totalProgress = progress;
                    }
                    else
                    {
                        return false;
                    }

                    // A file still missing after a successful call also aborts, and the unit is
                    // then not recorded.
                    if (!File.Exists(Machine.pcPath + files[i]))
                    {
                        return false;
                    }
                }

                // Reached only after every file in build.blob came down; an empty blob array skips
                // the loop and records the build as downloaded straight away.
                Machine.InsertUnit(build, "Downloaded", Machine.machine, build.GetInstallationPath(Machine.machine));
                build.installations.Add(new Installation("Downloaded", Machine.machine, build.GetInstallationPath(Machine.machine)));

                return true;
            }
            catch (Exception x)
            {
                // Any exception, including one thrown by the Machine calls, ends as a message on
                // the main menu and false.
                mainMenu.DisplayMessageWindow("An error occurred: " + x.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns true when nothing of the build is left downloaded here, and false when it is
        /// still installed, when a setup executable remains, or when an exception occurs.
        /// </summary>
        public static bool Delete(MainMenu mainMenu, UnitInfo unitInfo, PCBuild build)
        {
            try
            {
                string[] files = build.blob;

                // Nothing on disk counts as success: the in-memory entry for this machine is
                // dropped so the list matches the disk, but the unit store is not touched.
                if (!Machine.IsDownloaded(unitInfo, build))
                {
                    mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' has not been downloaded yet");
                    Installation installation = build.GetInstallation(Machine.machine);
                    build.installations.Remove(installation);
                    Thread.Sleep(3000);
                    return true;
                }

                // An installed build is not deleted; its record is set back to Installed in both
                // the store and the in-memory entry, and false is returned.
                if (Machine.IsInstalled(unitInfo, build))
                {
                    Machine.UpdateUnit(build, "Installed", Machine.machine, build.GetInstallationPath(Machine.machine));
                    build.GetInstallation(Machine.machine).Status = "Installed";
                    mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' has not been uninstalled yet");
                    Thread.Sleep(3000);
                    return false;
                }

                for (int i = 0; i < files.Length; i++)
                {
                    // Share of files already deleted, in whole percent by integer division: with 4
                    // files it shows 0, 25, 50 and 75 and never 100 inside the loop. An empty
                    // array skips the loop, so the division by zero never runs.
                    int progress = (i * 100 / files.Length);
                    mainMenu.UpdateProgressBar(progress);
                    mainMenu.UpdateProgressText(progress);
                    // The count shown is zero-based, so the first of four files reads 0/4.
                    mainMenu.UpdateBackgroundText("Deleting '" + unitInfo.Name + "' (" + i + "/" + files.Length + ")");
                    File.Delete(Machine.pcPath + files[i]);
                }

                Machine.RemoveUnit(build, Machine.machine, build.GetInstallationPath(Machine.machine));

                // The store record is already gone here; if the setup executable is still in
                // pcPath, false is returned and the in-memory installation entry is kept.
                if (File.Exists(Machine.pcPath + build.SetupExe))
                {
                    return false;
                }

                Installation installation2 = build.GetInstallation(Machine.machine);
                build.installations.Remove(installation2);

                return true;
            }
            catch (Exception x)
            {
                mainMenu.DisplayMessageWindow("An error occurred: " + x.Message);
                return false;
            }
        }

        /// <summary>
        /// Same flow as Download for a single APK from the mobilefiles container, recorded with an
        /// empty installation path. Only a file already in apkPath counts as present; there is no
        /// installed check.
        /// </summary>
        public static bool APKDownload(MainMenu mainMenu, UnitInfo apkInfo, MobileBuild build)
        {
            try
            {
                bytesProcessed = 0;

                if (File.Exists(Machine.apkPath + build.ApkFile))
                {
                    mainMenu.UpdateBackgroundText("'" + apkInfo.Name + "' is already downloaded");
                    build.installations.Add(new Installation("Downloaded", Machine.machine, ""));
                    Machine.InsertUnit(build, "Downloaded", Machine.machine, "");
                    Thread.Sleep(3000);
                    return true;
                }

                mainMenu.UpdateBackgroundText("Downloading '" + apkInfo.Name + "'");

                long progress = DownloadFile("mobilefiles", build.ApkFile, Machine.apkPath, 0, build.FileSize, mainMenu, true);

                // Only a negative result fails here; since totalProgress is 0, DownloadFile
                // otherwise returns just the blob's length.
                if (progress < 0)
                {
                    return false;
                }

                if (!File.Exists(Machine.apkPath + build.ApkFile))
                {
                    MessageWindow messageWindow = new MessageWindow("The file failed to download to the right place", false);
                    messageWindow.Show();
                    return false;
                }

                build.installations.Add(new Installation("Downloaded", Machine.machine, ""));
                Machine.InsertUnit(build, "Downloaded", Machine.machine, "");

                return true;
            }
            catch (Exception x)
            {
                // Errors here open a standalone MessageWindow rather than going through mainMenu.
                MessageWindow messageWindow = new MessageWindow("An error occurred: " + x.Message, false);
                messageWindow.Show();
                return false;
            }
        }

        public static bool APKDelete(MainMenu mainMenu, UnitInfo apkInfo, MobileBuild build)
        {
            try
            {
                // A missing APK counts as already deleted; only the in-memory entry is removed,
                // not the store record.
                if (!File.Exists(Machine.apkPath + build.ApkFile))
                {
                    Installation installation = build.GetInstallation(Machine.machine);
                    build.installations.Remove(installation);
                    mainMenu.UpdateBackgroundText("'" + apkInfo.Name + "' has not been downloaded");
                    Thread.Sleep(3000);
                    return true;
                }

                mainMenu.UpdateBackgroundText("Deleting '" + apkInfo.Name + "'");

                File.Delete(Machine.apkPath + build.ApkFile);

                // Checked again after File.Delete, so a file that could not be removed returns
                // false before any record changes.
                if (File.Exists(Machine.apkPath + build.ApkFile))
                {
                    return false;
                }

                Installation installation2 = build.GetInstallation(Machine.machine);
                build.installations.Remove(installation2);
                Machine.RemoveUnit(build, Machine.machine, "");
                return true;
            }
            catch (Exception x)
            {
                MessageWindow messageWindow = new MessageWindow("An error occurred: " + x.Message, false);
                messageWindow.Show();
                return false;
            }
        }

        /// <summary>
        /// Copies one blob to destination + blobReference and returns totalProgress plus the blob's
        /// length in bytes, or -1 on cancel or any exception. The loop length comes from the blob's
        /// own length; fileSize and totalProgress only feed the progress figure. A null mainMenu
        /// disables the cancel check, and updateInfo must then be false because progress updates
        /// call into mainMenu.
        /// </summary>
        public static long DownloadFile(string containerName, string blobReference, string destination, long totalProgress, long fileSize, MainMenu mainMenu, bool updateInfo)
        {
            try
            {
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(connectionString);

                int chunkSize = 4 * 1024 * 1024;

                CloudBlockBlob blockBlob = storageAccount.CreateCloudBlobClient()
                  .GetContainerReference(containerName)
                  .GetBlockBlobReference(blobReference);

                // Loads the blob's properties so that Properties.Length holds its real size.
                blockBlob.FetchAttributes();

                long fileSizeTemp = blockBlob.Properties.Length;

                // fileSize2 counts the bytes still to fetch, while fileSizeTemp keeps the full
                // length.
                long fileSize2 = fileSizeTemp;

                long startPosition = 0;

                string outputPath = destination + blobReference;

                do
                {
                    // The cancel flag is checked before each chunk, so cancelling stops at a chunk
                    // boundary and leaves the chunks already written in the output file.
                    if (mainMenu == null || !mainMenu.processManager.cancelling)
                    {
                        // Every range is 4 MiB except the last: a 10 MiB blob is read as 4, 4 and
                        // 2 MiB at offsets 0, 4 and 8 MiB.
                        long bytesSize = Math.Min(chunkSize, fileSize2);

                        byte[] downloadBytesInChunk = new byte[bytesSize];

                        using (var memoryStream = new MemoryStream())
                        {
                            blockBlob.DownloadRangeToStream(memoryStream, startPosition, bytesSize);

                            memoryStream.Position = 0;
                            memoryStream.Read(downloadBytesInChunk, 0, downloadBytesInChunk.Length);

                            // The file is reopened for every chunk and written at startPosition,
                            // so the chunks land in order at their own offsets; the first chunk
                            // empties a file left from before.
                            using (FileStream outputStream = new FileStream(outputPath, startPosition == 0 ? FileMode.Create : FileMode.OpenOrCreate))
                            {
                                outputStream.Position = startPosition;
                                outputStream.Write(downloadBytesInChunk, 0, downloadBytesInChunk.Length);
                            }
                        }

                        startPosition += bytesSize;

                        fileSize2 -= bytesSize;

                        if (updateInfo)
                        {
                            int progress;

                            if (fileSize2 > 0)
                            {
                                // (Bytes done in this file + totalProgress) / (fileSize * 10),
                                // truncated: with fileSize 80,000 and 4,194,304 bytes done, the
                                // result is 5. This is a percentage when fileSize is the total
                                // byte count divided by 1,000; a fileSize of zero throws and ends
                                // in the catch with -1.
                                progress = (int)((fileSizeTemp - fileSize2 + totalProgress) / (fileSize * 10));
                            }
                            else
                            {
                                // With fileSize2 at zero, this gives the same value the other
                                // branch would.
                                progress = (int)((fileSizeTemp + totalProgress) / (fileSize * 10));
                            }

                            mainMenu.UpdateProgressBar(progress);
                            mainMenu.UpdateProgressText(progress);
                        }
                    }
                    else
                    {
                        if (mainMenu != null)
                        {
                            mainMenu.UpdateBackgroundText("Aborting process...");
                            return -1;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                }

                while (fileSize2 > 0);

                // The new running total, which the caller passes back in as totalProgress for its
                // next file.
                return totalProgress + fileSizeTemp;
            }
            catch (Exception x)
            {
                MessageWindow messageWindow = new MessageWindow("An error occurred: " + x.Message, false);
                messageWindow.Show();
                return -1;
            }

        }
    }
}
