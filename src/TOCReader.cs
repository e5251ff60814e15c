/*
 * Parses an HTML Help contents (.hhc) file into a TOCItem tree. Each object under a list item
 * becomes one node, taking its title from the 'Name' param and its page from 'Local'. Lists nested
 * in the same li become that node's children through recursion. Nodes are collected under an
 * untitled root, and the root's Children are returned.
 */
using CHMImporterLogic.Model;
using HtmlAgilityPack;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

namespace CHMImporterLogic
{
    public class TOCReader
    {
        public Encoding Encoding { get; set; } = Encoding.UTF8;

        public ObservableCollection<TOCItem> ReadTocFile(string tocFile)
        {
            ObservableCollection<TOCItem> result = new ObservableCollection<TOCItem>();

            string tocContent = File.ReadAllText(tocFile, Encoding);
            HtmlDocument htmlDoc = new HtmlDocument();
            // Makes SelectNodes return an empty collection instead of null when nothing matches,
            // so the nested loops need no null checks.
            htmlDoc.OptionEmptyCollection = true;

            htmlDoc.LoadHtml(tocContent);
            var uls = htmlDoc.DocumentNode.SelectSingleNode("//body").SelectNodes("ul");
            TOCItem rootItem = new TOCItem();
            GetItems(uls, rootItem);

            return rootItem.Children; 
        }

        private void GetItems(HtmlNodeCollection htmlNodes, TOCItem rootItem)
        {
            foreach (var list in htmlNodes)
            {
                var lis = list.SelectNodes("li");
                foreach (var li in lis)
                {
                    var objects = li.SelectNodes("object");
                    foreach (var obj in objects)
                    {
                        TOCItem newItem = new TOCItem();

                        var parameters = obj.SelectNodes("param");
                        foreach (var param in parameters)
                        {
                            // Param names are compared case-sensitively; a missing Name or Local
                            // param leaves the empty-string default.
                            if (param.Attributes["name"]?.Value == "Name")
                            {
                                newItem.Title = param.Attributes["value"].Value;
                            }
                            if (param.Attributes["name"]?.Value == "Local")
                            {
                                newItem.FileName = param.Attributes["value"].Value;
                            }
                        }
                        // Top-level nodes point at the synthetic root, not null, which HTMLFilter
                        // relies on for its '../' depth and path building.
                        newItem.Parent = rootItem;
                        rootItem.Children.Add(newItem);

                        var underlyingLists = li.SelectNodes("ul");
                        if (underlyingLists != null)
                        {
                            GetItems(underlyingLists, newItem);
                        }
                    }
                }
            }
        }
    }
}
