/*
 * Holds the importer's bindable state: the help file path, the export folder and the parsed table
 * of contents. Each raises a property-change notification through MvvmLight's Set when it is given
 * a different value.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace CHMImporterLogic
{
    public class DataModel : ObservableObject
    {
        private string _chmPath = "";
        public string ChmPath
        {
            get { return _chmPath; }
            set { Set(() => ChmPath, ref _chmPath, value); }
        }
        private string _exportFolder = "";
        public string ExportFolder
        {
            get { return _exportFolder; }
            set { Set(() => ExportFolder, ref _exportFolder, value); }
        }
        /// <summary>
        /// Starts as an empty collection rather than null.
        /// </summary>
        private ObservableCollection<Model.TOCItem> _toc = new ObservableCollection<Model.TOCItem>();
        public ObservableCollection<Model.TOCItem> TOC
        {
            get { return _toc; }
            set { Set(() => TOC, ref _toc, value); }
        }
    }
}
