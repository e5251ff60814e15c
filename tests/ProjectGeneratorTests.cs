/*
 * Tests project generation from the sample table of contents. Each topic becomes a folder named
 * after its title and nested as in the tree, holding index.html and _meta.xml. Links are rewritten
 * relative to that folder, and referenced images are copied beside the page. A second test checks
 * that titles resolving outside the export folder are rejected without writing anything there.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using CHMImporterLogic;
using CHMImporterLogic.Model;
using Xunit;

namespace CHMImporterLogic.Tests
{
    public class ProjectGeneratorTests
    {
        [Fact]
        public void Generate_WritesTopicFoldersWithPagesImagesAndLinks()
        {
            string data = Path.Combine(AppContext.BaseDirectory, "data");
            string project = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(project);
            try
            {
                var reader = new TOCReader();
                var toc = reader.ReadTocFile(Path.Combine(data, "sample.hhc"));
                var generator = new ProjectGenerator();
                // The sample data folder serves as the source folder, as the extraction folder
                // does in the example program.
                generator.Generate(toc, project, data, reader.Encoding);
                generator.CopyDefaultFile(project);

                Assert.True(File.Exists(Path.Combine(project, "project.helpcreator")));
                string intro = Path.Combine(project, "Getting Started");
                string details = Path.Combine(intro, "Details");
                foreach (string topic in new[] { intro, details, Path.Combine(project, "Setup") })
                {
                    Assert.True(File.Exists(Path.Combine(topic, "index.html")));
                    Assert.True(File.Exists(Path.Combine(topic, "_meta.xml")));
                }

                string introHtml = File.ReadAllText(Path.Combine(intro, "index.html"));
                Assert.StartsWith("<html>" + Environment.NewLine + "<head>", introHtml);
                // A link holds the target topic's folder path relative to the page. It climbs with
                // one "../" per nesting level, and its title segments are URL-escaped and joined
                // by backslashes. From Getting Started (depth 1), Setup is "../Setup\index.html";
                // from Details (depth 2), it is "../../Setup\index.html".
                Assert.Contains("href=\"../Setup\\index.html\"", introHtml);
                Assert.Contains("href=\"../Getting%20Started\\Details\\index.html\"", introHtml);
                Assert.Contains("src=\"logo.png\"", introHtml);
                Assert.True(File.Exists(Path.Combine(intro, "logo.png")));

                string detailsHtml = File.ReadAllText(Path.Combine(details, "index.html"));
                Assert.Contains("href=\"../../Setup\\index.html\"", detailsHtml);
                // An image source keeps its path relative to the page, and the file is copied to
                // the same relative place under the topic folder.
                Assert.Contains("src=\"img/pic.png\"", detailsHtml);
                Assert.True(File.Exists(Path.Combine(details, "img", "pic.png")));
            }
            finally
            {
                Directory.Delete(project, true);
            }
        }

        [Fact]
        public void Generate_RefusesTopicFoldersOutsideExportFolder()
        {
            string data = Path.Combine(AppContext.BaseDirectory, "data");
            string project = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string export = Path.Combine(project, "export");
            Directory.CreateDirectory(export);
            try
            {
                // One title climbs out of the export folder with "..", and the other is a rooted
                // path beside it.
                foreach (string title in new[] { "../Outside", Path.Combine(project, "Rooted") })
                {
                    var toc = new ObservableCollection<TOCItem> { new TOCItem { Title = title, FileName = "intro.htm" } };
                    Assert.Throws<Exception>(() => new ProjectGenerator().Generate(toc, export, data, System.Text.Encoding.UTF8));
                }
                // The project folder must still hold only the export folder, so each refusal
                // happens before anything is created outside it.
                Assert.Equal(new[] { export }, Directory.GetFileSystemEntries(project));
            }
            finally
            {
                Directory.Delete(project, true);
            }
        }
    }
}
