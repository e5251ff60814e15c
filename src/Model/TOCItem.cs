/*
 * One node of the contents tree: title, source page file name, children and parent. Title and
 * FileName raise change notifications while Children and Parent do not, and adding to Children
 * leaves Parent unset, so builders such as TOCReader assign it.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace CHMImporterLogic.Model
{
    public class TOCItem : ObservableObject
    {
        private string _title = "";

        public string Title
        {
            get { return _title; }
            set { Set(() => Title, ref _title, value); }
        }

        private string _fileName = "";

        public string FileName
        {
            get { return _fileName; }
            set { Set(() => FileName, ref _fileName, value); }
        }

        private ObservableCollection<TOCItem> _children = new ObservableCollection<TOCItem>();

        public ObservableCollection<TOCItem> Children
        {
            get { return _children; }
            set { _children = value; }
        }
        private TOCItem _parent;

        public TOCItem Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
    }
}
