using System;
using System.IO;
using CHMImporterLogic;
using Xunit;

namespace CHMImporterLogic.Tests
{
    public class CHMExtractorTests
    {
        [Fact]
        public void ExtractCHMFile_DecompilesIntoEmptiedFolderAndFindsToc()
        {
            string data = Path.Combine(AppContext.BaseDirectory, "data");
            string target = Path.Combine(Path.GetTempPath(), "chm " + Guid.NewGuid());
            Directory.CreateDirectory(target);
            // This leftover file lets the test prove that extraction clears the target folder
            // first.
            File.WriteAllText(Path.Combine(target, "stray.txt"), "old");
            try
            {
                CHMExtractor.ExtractCHMFile(Path.Combine(data, "sample.chm"), target);

                Assert.False(File.Exists(Path.Combine(target, "stray.txt")));
                foreach (string file in new[] { "intro.htm", "setup.htm", "sub/details.htm", "logo.png", "sub/img/pic.png" })
                {
                    Assert.True(File.Exists(Path.Combine(target, file)), file);
                }
                Assert.Equal(Path.Combine(target, "sample.hhc"), CHMExtractor.GetTocFileFromFolder(target));
                // A folder that does not exist yields null rather than throwing.
                Assert.Null(CHMExtractor.GetTocFileFromFolder(Path.Combine(target, "missing")));

                // Assert.Throws matches only the exact Exception type, not a subclass.
                var error = Assert.Throws<Exception>(() => CHMExtractor.ExtractCHMFile(Path.Combine(data, "missing.chm"), target));
                Assert.Equal("Source file does not exist.", error.Message);
            }
            finally
            {
                Directory.Delete(target, true);
            }
        }
    }
}
