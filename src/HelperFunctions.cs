/*
 * Path string helpers: one strips invalid path characters, the other URL-escapes each
 * backslash-separated segment.
 */
using System;
using System.IO;
using System.Linq;

namespace CHMImporterLogic
{
    public class HelperFunctions
    {
        public static string RemoveInvalidCharsFromPath(string path)
        {
            char[] invalidChars = Path.GetInvalidPathChars();
            return new string(path.Where(c => !invalidChars.Contains(c)).ToArray());
        }

        public static string FormatFileNameForExport(string fileName)
        {
            // For example, "Getting Started\Details" becomes "Getting%20Started\Details".
            return string.Join(@"\", fileName.Split('\\').Select(Uri.EscapeDataString));
        }
    }
}
