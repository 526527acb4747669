/*
 * One row of the drop table: a name, episode and difficulty, a filter flag and an observable list
 * of DropVM cells. Each setter raises its change notification only when the value really changes.
 */
using System.Collections.ObjectModel;

using mvvm;

namespace ItemRT_Editor.ViewModel
{
    public class RTIndex : ViewModelBase
    {
        private bool _filter;
        public bool Filter
        {
            get { return _filter; }
            set
            {
                if (value != _filter)
                {
                    _filter = value;
                    OnPropertyChanged("Filter");
                }
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private int _episode;
        public int Episode
        {
            get { return _episode; }
            set
            {
                if (value != _episode)
                {
                    _episode = value;
                    OnPropertyChanged("Episode");
                }
            }
        }

        private int _difficulty;
        public int Difficulty
        {
            get { return _difficulty; }
            set
            {
                if (value != _difficulty)
                {
                    _difficulty = value;
                    OnPropertyChanged("Difficulty");
                }
            }
        }

        /// <summary>
        /// MainVM.EditDrop indexes this list by grid column and copies its first entry across the
        /// row. Replacing the collection notifies through this setter, while adding or removing
        /// entries notifies through the collection itself.
        /// </summary>
        private ObservableCollection<DropVM> _idList;
        public ObservableCollection<DropVM> IDList
        {
            get { return _idList; }
            set
            {
                // This is a reference comparison, so assigning the same collection instance again
                // raises nothing.
                if (value != _idList)
                {
                    _idList = value;
                    OnPropertyChanged("IDList");
                }
            }
        }

        public RTIndex(string name)
        {
            Name = name;
            // Starts as an empty collection rather than null.
            IDList = new ObservableCollection<DropVM>();
        }
    }
}
