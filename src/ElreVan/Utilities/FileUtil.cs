/*
 * Copies directory trees recursively, tracing the entry and exit of each call. CopyFolder copies
 * the files and then recurses into each subfolder, letting any exception escape. The CopyDirectory
 * overloads all funnel into the four-argument version, which catches failures and reports them as
 * a false result instead.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace ElreVan.Utilities
{
    public class FileUtil
    {
        /// <summary>
        /// Copy Folder Along with Subfolder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyFolder(string sourceFolderPath, string destinationFolderPath)
        {
            Tracer.LogEntrace(sourceFolderPath, destinationFolderPath);

            Directory.CreateDirectory(destinationFolderPath);

            foreach (string file in Directory.GetFiles(sourceFolderPath))
            {
                // File.Copy without overwrite throws if the destination file already exists,
                // ending the whole copy with an exception and skipping LogExit.
                File.Copy(file, Path.Combine(destinationFolderPath, Path.GetFileName(file)));
            }


            foreach (string folder in Directory.GetDirectories(sourceFolderPath))
            {
                // Recursion is depth-first, and the subfolder name is reused under the
                // destination, so a\b is copied to dest\b.
                CopyFolder(folder, Path.Combine(destinationFolderPath, new DirectoryInfo(folder).Name));
            }
            Tracer.LogExit();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CopyDirectory(string SourcePath, string DestinationPath, bool overwriteexisting)
        {
            return CopyDirectory(SourcePath, DestinationPath, overwriteexisting, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CopyDirectory(string SourcePath, string DestinationPath)
        {
            return CopyDirectory(SourcePath, DestinationPath, false, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CopyDirectory(string SourcePath, string DestinationPath, bool overwriteexisting, bool quitOnFailure)
        {
            Tracer.LogEntrace(SourcePath, DestinationPath, overwriteexisting, quitOnFailure);

            bool ret = true;
            try
            {
                // Appends a trailing separator when it is missing, so "C:\src" becomes "C:\src\".
                SourcePath = SourcePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? SourcePath : SourcePath + Path.DirectorySeparatorChar;
                DestinationPath = DestinationPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? DestinationPath : DestinationPath + Path.DirectorySeparatorChar;


                if (Directory.Exists(SourcePath))
                {
                    if (Directory.Exists(DestinationPath) == false)
                    {
                        Directory.CreateDirectory(DestinationPath);
                    }

                    foreach (string fileName in Directory.GetFiles(SourcePath))
                    {
                        // If overwriteexisting is false and the file exists, File.Copy throws; the
                        // catch below then returns false and leaves the remaining files and
                        // subfolders at this level uncopied.
                        File.Copy(fileName, System.IO.Path.Combine(DestinationPath, new FileInfo(fileName).Name), overwriteexisting);
                    }

                    foreach (string drctryName in Directory.GetDirectories(SourcePath))
                    {
                        // A false from any subfolder makes this level false. With quitOnFailure
                        // the loop stops at that subfolder; otherwise later sibling folders are
                        // still tried.
                        if (CopyDirectory(drctryName, Path.Combine(DestinationPath, new DirectoryInfo(drctryName).Name), overwriteexisting, quitOnFailure) == false)
                        {
                            ret = false;
                            if (quitOnFailure == true)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A missing source is only logged, and the method still returns true.
                    Tracer.Log("The Source Directory - ", SourcePath);
                }
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                ret = false;
            }
            Tracer.LogExit(ret);
            return ret;
        }
    }
}
