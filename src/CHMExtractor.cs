/*
 * Unpacks a compiled help file into a freshly emptied folder with hh.exe, then finds the extracted
 * .hhc contents file, which is the format TOCReader parses.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace CHMImporterLogic
{
    public class CHMExtractor
    {
        public static void ExtractCHMFile(string sourceFile, string targetFolder)
        {
            if (File.Exists(sourceFile))
            {
                if (Directory.Exists(targetFolder))
                {
                    Directory.Delete(targetFolder, true);
                }
                Directory.CreateDirectory(targetFolder);

                //hh -decompile Target SourceFile.chm
                string exeFile = "hh.exe";
                string[] arguments = { "-decompile", targetFolder, sourceFile };
                using var process = System.Diagnostics.Process.Start(exeFile, arguments);
                // Blocks until hh.exe exits, so the extracted files exist before anyone searches
                // the folder.
                process.WaitForExit();

            }
            else
            {
                throw new Exception("Source file does not exist.");
            }
        }

        public static string GetTocFileFromFolder(string targetFolder)
        {
            if (Directory.Exists(targetFolder))
            {
                // Searches the top level only and takes the first match; null means the folder is
                // missing or holds no .hhc file.
                string[] files = Directory.GetFiles(targetFolder, "*.hhc");
                if (files.Length >= 1)
                {
                    return files[0];
                }
            }
            return null;
        }
    }
}
