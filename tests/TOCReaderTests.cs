/*
 * Checks that the sample .hhc becomes two top-level items in file order, each with a non-null
 * parent. The nested entry must sit under the first item, with that item as its Parent.
 */
using System;
using System.IO;
using CHMImporterLogic;
using Xunit;

namespace CHMImporterLogic.Tests
{
    public class TOCReaderTests
    {
        [Fact]
        public void ReadTocFile_BuildsTreeWithParents()
        {
            var toc = new TOCReader().ReadTocFile(Path.Combine(AppContext.BaseDirectory, "data", "sample.hhc"));

            Assert.Equal(2, toc.Count);
            Assert.Equal("Getting Started", toc[0].Title);
            Assert.Equal("intro.htm", toc[0].FileName);
            Assert.Equal("Setup", toc[1].Title);
            Assert.Equal("setup.htm", toc[1].FileName);
            Assert.NotNull(toc[0].Parent);
            Assert.NotNull(toc[1].Parent);

            var details = Assert.Single(toc[0].Children);
            Assert.Equal("Details", details.Title);
            // FileName keeps the forward slash of the nested path.
            Assert.Equal("sub/details.htm", details.FileName);
            Assert.Same(toc[0], details.Parent);
        }
    }
}
