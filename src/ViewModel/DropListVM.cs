using System.Collections.ObjectModel;
using System.Windows.Data;

using mvvm;

namespace ItemRT_Editor.ViewModel
{
    /// <summary>
    /// One of the two drop lists, enemies or boxes, that the grid shows through MainVM.Drops.
    /// </summary>
    public class DropListVM : ViewModelBase
    {
        MainVM vm;

        private ObservableCollection<RTIndex> dropList;
        public ObservableCollection<RTIndex> DropList
        {
            get { return dropList; }
            set
            {
                dropList = value;
                OnPropertyChanged("DropList");
            }
        }

        public DropListVM(MainVM vm)
        {
            this.vm = vm;
            DropList = new ObservableCollection<RTIndex>();
        }

        /// <summary>
        /// Shows the rows of the checked episodes and difficulties whose name or one of whose drops
        /// holds the filter text. Rows with Filter set never show. MainVM's constructor gets here
        /// before its Filter is set; nothing is filtered then.
        /// </summary>
        public void FilterList()
        {
            var f = vm.Filter;
            if (f == null)
                return;

            bool[] episodes = { f.Ep1, f.Ep2, f.CMode, f.Ep4 };
            bool[] difficulties = { f.DiffN, f.DiffH, f.DiffV, f.DiffU };
            string text = f.FilterString?.Trim().ToLowerInvariant() ?? "";

            CollectionViewSource.GetDefaultView(DropList).Filter = o =>
            {
                var r = (RTIndex)o;
                if (r.Filter || !episodes[r.Episode] || !difficulties[r.Difficulty])
                    return false;
                if (text.Length == 0 || r.Name.ToLowerInvariant().Contains(text))
                    return true;
                foreach (var d in r.IDList)
                {
                    if (d.Name.ToLowerInvariant().Contains(text))
                        return true;
                }
                return false;
            };
        }
    }
}
