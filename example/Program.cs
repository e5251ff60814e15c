/*
 * Extracts a CHM file into a unique temporary folder, reads its table of contents and writes a
 * project into the given folder. The temporary folder is deleted whether the run succeeds or
 * fails.
 */
using System;
using System.IO;
using CHMImporterLogic;

namespace Example
{
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Example CHM_FILE PROJECT_FOLDER");
                // Exit code 2 marks bad usage, apart from 1 for a failed import and 0 for success.
                return 2;
            }
            var dataModel = new DataModel { ChmPath = args[0], ExportFolder = Path.GetFullPath(args[1]) };
            // A fresh GUID keeps separate runs from sharing or deleting each other's extraction
            // folder.
            string workFolder = Path.Combine(Path.GetTempPath(), "chm-import-" + Guid.NewGuid());
            try
            {
                CHMExtractor.ExtractCHMFile(dataModel.ChmPath, workFolder);
                var reader = new TOCReader();
                dataModel.TOC = reader.ReadTocFile(CHMExtractor.GetTocFileFromFolder(workFolder));

                Directory.CreateDirectory(dataModel.ExportFolder);
                var generator = new ProjectGenerator();
                generator.CopyDefaultFile(dataModel.ExportFolder);
                generator.Generate(dataModel.TOC, dataModel.ExportFolder, workFolder, reader.Encoding);
                Console.WriteLine("Project written to " + dataModel.ExportFolder);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            finally
            {
                if (Directory.Exists(workFolder))
                {
                    Directory.Delete(workFolder, true);
                }
            }
        }
    }
}
