/*
 * Turns the TOC tree into an export folder tree. Each item becomes a folder named after its title,
 * holding index.html from the filtered source page plus a copied _meta.xml, and children recurse
 * into their parent's folder. The first call's collection is kept in _toc and handed to every
 * HTMLFilter, so links resolve against the whole tree.
 */
using CHMImporterLogic.Model;
using DALogic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

namespace CHMImporterLogic
{
    public class ProjectGenerator
    {
        private ObservableCollection<TOCItem> _toc;

        //generate files and folders with baseFolder and encoding      
        public void Generate(ObservableCollection<TOCItem> items, string folder, string baseFolder, Encoding encoding)
        {
            // Only the outermost call stores items; recursive calls pass children, so _toc keeps
            // the full top level.
            if (_toc == null)
            {
                _toc = items;
            }
            foreach (var item in items)
            {
                string newFolder = Path.Combine(folder, item.Title);
                newFolder = HelperFunctions.RemoveInvalidCharsFromPath(newFolder);
                // Rejects a title whose cleaned path resolves outside the current folder, throwing
                // before any directory for it is created and ending the whole run.
                if (!HTMLFilter.IsInsideFolder(Path.Combine(newFolder, "index.html"), folder))
                {
                    throw new System.Exception("Topic folder is outside the export folder: " + item.Title);
                }

                Directory.CreateDirectory(newFolder);

                //open base folder, find file called item.FileName and copy it
                //to new folder, rename to index.html
                string htmlSourceFile = Path.Combine(baseFolder, item.FileName);
                string htmlTargetFile = Path.Combine(newFolder, "index.html");
                // Items without an existing source page still get a folder but no index.html or
                // _meta.xml, and their children are still processed.
                if (File.Exists(htmlSourceFile))
                {
                    string htmlcontent = File.ReadAllText(htmlSourceFile, encoding);

                    HTMLFilter htmlFilter = new HTMLFilter();
                    htmlFilter.TOC = _toc;
                    htmlFilter.Filter(htmlcontent, htmlTargetFile, baseFolder, item, encoding);

                    string defaultMetaFile = Path.Combine(GlobalFunctions.GetApplicationPath(), "res", "_meta.xml");
                    string metaFile = Path.Combine(newFolder, "_meta.xml");
                    File.Copy(defaultMetaFile, metaFile, true);
                }

                //if item has children, go recursive with children

                if (item.Children.Count > 0)
                {
                    Generate(item.Children, newFolder, baseFolder, encoding);
                }
            }
        }

        public void CopyDefaultFile(string folder)
        {
            string defaultFile = Path.Combine(GlobalFunctions.GetApplicationPath(), "res", "default.helpcreator");
            string targetFile = Path.Combine(folder, "project.helpcreator");
            File.Copy(defaultFile, targetFile, true);
        }
    }
}
