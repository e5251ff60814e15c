/*
 * Rewrites one extracted help page for export. Images it references are copied beside the output
 * page, and links to other TOC pages are repointed at their per-topic index.html. Only the body is
 * written, wrapped in a bare html/head shell. Link targets are looked up in a flattened copy of
 * the whole TOC tree, and relative prefixes come from the item's depth in that tree.
 */
using CHMImporterLogic.Model;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

namespace CHMImporterLogic
{
    public class HTMLFilter
    {
        private HtmlNode _htmlBody;
        private HtmlDocument _htmlDoc;
        private string _targetHtmlFile = "";
        private string _baseFolder = "";
        private TOCItem _item;
        private List<TOCItem> _flatTocList = new List<TOCItem>();
        /// <summary>
        /// Top level of the whole tree; if unset, the flat list stays empty and link targets keep
        /// their file names, still prefixed by the page depth.
        /// </summary>
        public ObservableCollection<TOCItem> TOC { get; internal set; }

        //read content of html and filter out images,
        //save them to the current file location and create relative link.
        public void Filter(string html, string targetHtmlFile, string baseFolder, TOCItem item, Encoding encoding)
        {
            if (TOC != null)
            {
                FlattenTocList(TOC);
            }
            _targetHtmlFile = targetHtmlFile;
            _baseFolder = baseFolder;

            _item = item;
            _htmlDoc = new HtmlDocument();

            _htmlDoc.LoadHtml(html);

            //search for images, copy them to target folder
            HandleImages();

            HandleLinks();

            // The original head and anything outside body are dropped, and the output is always
            // UTF-8, whatever encoding the source was read with.
            _htmlBody = _htmlDoc.DocumentNode.SelectSingleNode("//body");
            string htmlString = _htmlBody.WriteTo();

            htmlString = "<html>" + Environment.NewLine +
                         "<head>" + Environment.NewLine +
                         "</head>" + Environment.NewLine +
                         htmlString;

            htmlString += Environment.NewLine + "</html>";
            File.WriteAllText(targetHtmlFile, htmlString, Encoding.UTF8);
        }

        private void HandleImages()
        {
            var images = _htmlDoc.DocumentNode.SelectNodes("//img");
            if (images != null)
            {
                foreach (var image in images)
                {
                    string relativeSourceUrl = image.Attributes["src"]?.Value ?? "";
                    string sourceUrl = Path.Combine(_baseFolder, relativeSourceUrl);
                    //try to find image path in base folder
                    //if not found, try to find it relative to the folder of item's file

                    if (File.Exists(sourceUrl) && IsInsideFolder(sourceUrl, _baseFolder))
                    {
                        // Found under the base folder: the image is copied flat beside the output
                        // page, overwriting any file with the same name, and src becomes the bare
                        // name, e.g. 'img/a.png' turns into 'a.png'.
                        string name = Path.GetFileName(sourceUrl);
                        string target = Path.GetDirectoryName(_targetHtmlFile);
                        target = Path.Combine(target, name);
                        File.Copy(sourceUrl, target, true);

                        image.SetAttributeValue("src", name);
                    }
                    else
                    {
                        string searchFile = Path.Combine(_baseFolder, _item.FileName);
                        searchFile = Path.GetDirectoryName(searchFile);
                        searchFile = searchFile.Replace('/', Path.DirectorySeparatorChar);
                        searchFile = Path.Combine(searchFile, relativeSourceUrl);

                        if (File.Exists(searchFile) && IsInsideFolder(searchFile, _baseFolder))
                        {
                            string targetFolder = Path.GetDirectoryName(_targetHtmlFile);
                            string target = Path.Combine(targetFolder, relativeSourceUrl);
                            // Here the relative path is kept under the output folder, so src stays
                            // unchanged; a target such as '../x.png' that would leave that folder
                            // is not copied.
                            if (IsInsideFolder(target, targetFolder))
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(target));
                                File.Copy(searchFile, target, true);
                            }
                        }
                    }
                }
            }
        }

        internal static bool IsInsideFolder(string path, string folder)
        {
            // Both paths are made absolute and the folder gets exactly one trailing separator, so
            // 'C:\out' accepts 'C:\out\a\index.html' but not 'C:\outside\x'; an empty folder means
            // the current directory, and case is ignored.
            string fullFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        private void FlattenTocList(ObservableCollection<TOCItem> items)
        {
            foreach (var item in items)
            {
                _flatTocList.Add(item);
                if (item.Children.Count > 0)
                {
                    FlattenTocList(item.Children);
                }
            }
        }

        private void HandleLinks()
        {
            var links = _htmlDoc.DocumentNode.SelectNodes("//a");
            if (links != null)
            {
                foreach (var link in links)
                {
                    string url = link.Attributes["href"]?.Value;
                    // Only hrefs that name an existing file under the base folder are rewritten;
                    // all others are left untouched.
                    if (url != null && File.Exists(Path.Combine(_baseFolder, url)))
                    {
                        string newUrl = GetNewUrlForHtmlFile(url);
                        // Example with a TOCReader tree, ignoring what the helper functions change
                        // in titles: on a page whose parent is top-level, a link to 'b.htm' whose
                        // item is 'Intro' under top-level 'Guide' becomes
                        // '../../Guide\Intro\index.html'.
                        newUrl = NodeDepth(_item) + newUrl;

                        link.SetAttributeValue("href", newUrl);
                    }
                }
            }
        }

        private string PrepareFolderName(string fullPath)
        {
            while (fullPath.StartsWith("../"))
            {
                fullPath = fullPath.Substring(3);
            }
            fullPath = fullPath.Replace("/", @"\");

            return fullPath;
        }

        private string NodeDepth(TOCItem item)
        {
            TOCItem currentItem = item;
            string result = "";
            // Adds one '../' per ancestor; TOCReader hangs top-level items under an untitled root,
            // so they get '../', which matches their folder one level below the export folder.
            while (currentItem.Parent != null)
            {
                currentItem = currentItem.Parent;
                result += "../";
            }
            return result;
        }

        private string GetNewUrlForHtmlFile(string name)
        {
            foreach (var item in _flatTocList)
            {
                // Exact, case-sensitive match against the TOC file name; the first matching item
                // wins.
                if (item.FileName == name)
                {
                    string url = GenerateUrl(item);

                    url = HelperFunctions.RemoveInvalidCharsFromPath(url);
                    url = HelperFunctions.FormatFileNameForExport(url);
                    url = url + @"\" + "index.html";
                    // Removes the leading backslash left by the untitled root's empty title, e.g.
                    // '\Guide\Intro\index.html' becomes 'Guide\Intro\index.html'.
                    url = url.Trim('\\');
                    return url;
                }
            }
            return name;
        }

        private string GenerateUrl(TOCItem item)
        {
            string result = item.Title;
            if (item.Parent != null)
            {
                result = GenerateUrl(item.Parent) + @"\" + result;
            }
            return result;
        }
    }
}
