/*
 * Holds the settings that choose and filter the drop list shown by MainVM. Each property setter
 * stores the new value, raises its change notification and then calls the owner's
 * SelectDropAndFilter, so every edit from the view reselects and refilters at once. The
 * constructor stores the owner before touching any property. It turns on all episode and
 * difficulty flags and leaves CMode false, DropType 0 and FilterString null.
 */
using mvvm;

namespace ItemRT_Editor.ViewModel
{
    public class Filter : ViewModelBase
    {
        /// <summary>
        /// Owner called by every setter; it must be assigned before any property is set, or the
        /// setter throws a NullReferenceException.
        /// </summary>
        MainVM vm;

        private int dropType;
        public int DropType
        {
            get { return dropType; }
            // There is no equality check here, so assigning the current value still reselects and
            // refilters. Once a file is loaded, MainVM uses the value as an index into its
            // two-entry list, so only 0 and 1 work then.
            set
            {
                dropType = value;
                OnPropertyChanged("DropType");
                vm.SelectDropAndFilter();
            }
        }

        private bool ep1;
        public bool Ep1
        {
            get { return ep1; }
            set
            {
                // An unchanged value is ignored, so neither the notification nor a refilter runs;
                // the other flags and FilterString follow the same pattern.
                if (value != ep1)
                {
                    ep1 = value;
                    OnPropertyChanged("Ep1");
                    vm.SelectDropAndFilter();
                }
            }
        }

        private bool ep2;
        public bool Ep2
        {
            get { return ep2; }
            set
            {
                if (value != ep2)
                {
                    ep2 = value;
                    OnPropertyChanged("Ep2");
                    vm.SelectDropAndFilter();
                }
            }
        }

        private bool ep4;
        public bool Ep4
        {
            get { return ep4; }
            set
            {
                if (value != ep4)
                {
                    ep4 = value;
                    OnPropertyChanged("Ep4");
                    vm.SelectDropAndFilter();
                }
            }
        }

        private bool cmode;
        public bool CMode
        {
            get { return cmode; }
            set
            {
                if (value != cmode)
                {
                    cmode = value;
                    OnPropertyChanged("CMode");
                    vm.SelectDropAndFilter();
                }
            }
        }

        private bool diffn;
        public bool DiffN
        {
            get { return diffn; }
            set
            {
                if (value != diffn)
                {
                    diffn = value;
                    OnPropertyChanged("DiffN");
                    vm.SelectDropAndFilter();
                }
            }
        }

        private bool diffh;
        public bool DiffH
        {
            get { return diffh; }
            set
            {
                if (value != diffh)
                {
                    diffh = value;
                    OnPropertyChanged("DiffH");
                    vm.SelectDropAndFilter();
                }
            }
        }

        private bool diffv;
        public bool DiffV
        {
            get { return diffv; }
            set
            {
                if (value != diffv)
                {
                    diffv = value;
                    OnPropertyChanged("DiffV");
                    vm.SelectDropAndFilter();
                }
            }
        }

        private bool diffu;
        public bool DiffU
        {
            get { return diffu; }
            set
            {
                if (value != diffu)
                {
                    diffu = value;
                    OnPropertyChanged("DiffU");
                    vm.SelectDropAndFilter();
                }
            }
        }

        private string filterString;
        public string FilterString
        {
            get { return filterString; }
            set
            {
                // String inequality compares contents, so setting equal text again does not
                // refilter.
                if (value != filterString)
                {
                    filterString = value;
                    OnPropertyChanged("FilterString");
                    vm.SelectDropAndFilter();
                }
            }
        }

        public Filter(MainVM vm)
        {
            this.vm = vm;
            // Each of these seven assignments turns a false field true, so each one calls
            // SelectDropAndFilter. Under MainVM's constructor dropList is still null, so every
            // such call only refilters the current Drops.
            Ep1 = true;
            Ep2 = true;
            Ep4 = true;
            DiffN = true;
            DiffH = true;
            DiffV = true;
            DiffU = true;
        }
    }
}
