/*
 * Drives the editor's main window: it loads a table file into two DropListVM lists, shows the one
 * chosen by Filter.DropType, and reads, writes and converts the table through the static helpers
 * of F. Opening, CSV import and legacy import all end in ShowDrops, which rebuilds both lists from
 * bytes and then calls SelectDropAndFilter. Saving and CSV import turn both lists back into bytes
 * with F.WriteDrops. The remembered folder and file name feed the dialog defaults and the window
 * title, and SelectedCell and SelectedColumn track the grid cursor that EditDrop reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using mvvm;
using Ookii.Dialogs.Wpf;
using ItemRT_Editor.View;
using ItemRT_Editor.Common;

namespace ItemRT_Editor.ViewModel
{
    public class MainVM : ViewModelBase
    {
        private Window w;
        public PSOData pso;
        /// <summary>
        /// Set only after a successful open or save, then reused as the start folder for later
        /// dialogs and shown in the title.
        /// </summary>
        private string path;
        private string file;
        /// <summary>
        /// Null until the first table is shown; SaveAs, ExportCSV and ImportCSV do nothing while it
        /// is null. Slot 0 or 1 is picked by Filter.DropType.
        /// </summary>
        private DropListVM[] dropList;

        private string info;
        public string Info
        {
            get { return info; }
            set
            {
                if (value != info)
                {
                    info = value;
                    OnPropertyChanged("Info");
                }
            }
        }

        private Filter filter;
        public Filter Filter
        {
            get
            {
                return filter;
            }
            set
            {
                filter = value;
                OnPropertyChanged("Filter");
            }
        }

        private DropListVM drops;
        public DropListVM Drops
        {
            get
            {
                return drops;
            }
            set
            {
                drops = value;
                OnPropertyChanged("Drops");
            }
        }

        private DataGridCellInfo selectedCell;
        public DataGridCellInfo SelectedCell
        {
            get { return selectedCell; }
            set
            {
                selectedCell = value;
                OnPropertyChanged("SelectedCell");

                // A cell with no column leaves -1, which the single-cell range check in EditDrop
                // rejects.
                if (selectedCell.Column != null)
                {
                    SelectedColumn = selectedCell.Column.DisplayIndex;
                }
                else
                {
                    selectedColumn = -1;
                }
            }
        }

        private int selectedColumn;
        public int SelectedColumn
        {
            get { return selectedColumn; }
            set
            {
                selectedColumn = value;
                OnPropertyChanged("SelectedColumn");
            }
        }

        public MainVM(Window w)
        {
            this.w = w;
            pso = new PSOData();
            // Drops gets an empty list before Filter is built, because Filter's constructor calls
            // SelectDropAndFilter, which calls Drops.FilterList.
            Drops = new DropListVM(this);
            Filter = new Filter(this);

            CEditDrop = new Command(EditDrop, true);
            COpen = new Command(Open, true);
            CSaveAs = new Command(SaveAs, true);
            CExportHTML = new Command(ExportHTML, true);
            CExportCSV = new Command(ExportCSV, true);
            CImportCSV = new Command(ImportCSV, true);
            CImportLegacy = new Command(ImportLegacy, true);
            CAbout = new Command(About, true);
        }

        public void SelectDropAndFilter()
        {
            // Before any load the current Drops is only refiltered. After a load, Drops is first
            // switched to the slot for DropType, and any value other than 0 or 1 throws.
            if (dropList != null)
                Drops = dropList[Filter.DropType];

            Drops.FilterList();
        }

        private void InitializeDrops()
        {
            // Fresh lists are made on every load, so the previous table and its edits are dropped.
            dropList = new DropListVM[2];
            dropList[0] = new DropListVM(this);
            dropList[1] = new DropListVM(this);
        }

        /// <summary>
        /// Shows a whole table read from data, in place of the current one.
        /// </summary>
        private void ShowDrops(byte[] data)
        {
            InitializeDrops();
            var dropLists = F.ReadDrops(data, pso);
            dropList[0].DropList = dropLists[0];
            dropList[1].DropList = dropLists[1];

            SelectDropAndFilter();
        }

        public Command COpen { get; set; }
        public void Open(object o)
        {
            string fn = F.LoadFile(w, "Sega Container Thing (*.gsl)|*.gsl", null);
            if (!string.IsNullOrWhiteSpace(fn))
            {
                byte[] data = F.LoadData(fn, false);
                if (data != null)
                {
                    // Only a file of exactly 339968 bytes is accepted; any other length shows both
                    // numbers and leaves the current table, folder and title unchanged.
                    if (data.Length == 339968)
                    {
                        ShowDrops(data);

                        file = System.IO.Path.GetFileName(fn);
                        path = System.IO.Path.GetDirectoryName(fn);
                        w.Title = $"ItemRT Editor - [{System.IO.Path.Combine(path, file)}]";
                    }
                    else
                    {
                        MessageBox.Show($"Invalid file length.\nData length: {data.Length}\nExpected data length: {339968}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        public Command CSaveAs { get; set; }
        public void SaveAs(object o)
        {
            if (dropList != null)
            {
                string fn = F.SaveFile(w, "Sega Container Thing (*.gsl)|*.gsl", true, true, path, file);
                if (string.IsNullOrWhiteSpace(fn))
                    return;

                // Both lists are written, not only the one on screen.
                byte[] data = F.WriteDrops(dropList);
                if (data != null)
                {
                    // The folder, name and title follow the new file only when SaveData reports
                    // success.
                    if (F.SaveData(fn, data, false))
                    {
                        path = System.IO.Path.GetDirectoryName(fn);
                        file = System.IO.Path.GetFileName(fn);

                        w.Title = $"ItemRT Editor - [{System.IO.Path.Combine(path, file)}]";
                    }
                }
            }
        }

        public Command CExportCSV { get; set; }
        public void ExportCSV(object o)
        {
            // Writes the shown list; nothing can be exported until a file has been opened.
            if (dropList != null)
            {
                // No default name is passed, so only the last folder is suggested.
                string fn = F.SaveFile(w, "CSV (*.csv)|*.csv", true, true, path, null);
                if (!string.IsNullOrWhiteSpace(fn))
                    F.SaveCSV(fn, Drops);
            }
        }

        public Command CImportCSV { get; set; }
        public void ImportCSV(object o)
        {
            // The rows go into the open table, for the shown drop type.
            if (dropList != null)
            {
                string fn = F.LoadFile(w, "CSV (*.csv)|*.csv", path);
                if (string.IsNullOrWhiteSpace(fn))
                    return;

                // LoadCSV receives the whole current table as bytes together with the shown drop
                // type. A non-null result rebuilds both lists through ShowDrops, while a null one
                // leaves the table untouched; folder, name and title are not changed either way.
                byte[] data = F.LoadCSV(fn, F.WriteDrops(dropList), Filter.DropType);
                if (data != null)
                    ShowDrops(data);
            }
        }

        public Command CImportLegacy { get; set; }
        public void ImportLegacy(object o)
        {
            var d = new VistaFolderBrowserDialog();
            if (d.ShowDialog() == true)
            {
                // Unlike the other imports this works before any file is open, and it leaves the
                // remembered folder, name and title as they were.
                byte[] data = F.LoadLegacyDrops(d.SelectedPath);
                if (data != null)
                    ShowDrops(data);
            }
        }

        public Command CExportHTML { get; set; }
        public void ExportHTML(object o)
        {
            // The command parameter becomes an int and is passed along with pso; no drop list is
            // handed over.
            new Export(pso, Convert.ToInt32(o));
        }

        public Command CAbout { get; set; }
        public void About(object o)
        {
            new About() { Owner = w }.ShowDialog();
        }

        public Command CEditDrop { get; set; }
        public void EditDrop(object o)
        {
            // Parameter 0 edits the selected cell and 1 the whole row; any other value does
            // nothing.
            switch (Convert.ToInt32(o))
            {
                case 0: //Select single.
                    if (Drops != null)
                    {
                        // SelectedColumn indexes IDList directly, so only 0 to 9 pass, and the -1
                        // from a column-less selection is rejected.
                        if (SelectedCell.Item != null && SelectedColumn >= 0 && SelectedColumn < 10)
                        {
                            DropVM drop = (SelectedCell.Item as RTIndex).IDList[SelectedColumn];

                            // The selector is opened with Show rather than ShowDialog, so this
                            // branch returns at once and reads no result.
                            if (drop != null)
                            {
                                //Single.
                                new DropSelector(pso, drop) { Owner = w }.Show();
                            }
                        }
                    }
                    return;
                case 1: //Select row.
                    if (Drops != null)
                    {
                        if (SelectedCell.Item != null)
                        {
                            var rt = SelectedCell.Item as RTIndex;
                            // The row's first entry is the one edited in the dialog and serves as
                            // the template for the rest.
                            var dr = rt.IDList[0];
                            if (dr != null)
                            {
                                //Row.
                                DropSelector ds = new DropSelector(pso, dr) { Owner = w };
                                ds.ShowDialog();
                                // Only a confirmed dialog copies Area, ItemID and Rate from the
                                // first entry to every entry, itself included, and calls Update on
                                // each. For a ten-entry row, all ten end up with the first entry's
                                // three values.
                                if (ds.vm.Result)
                                {
                                    for (int i = 0; i < rt.IDList.Count; i++)
                                    {
                                        rt.IDList[i].Area = dr.Area;
                                        rt.IDList[i].ItemID = dr.ItemID;
                                        rt.IDList[i].Rate = dr.Rate;
                                        rt.IDList[i].Update();
                                    }
                                }
                            }
                        }
                    }
                    return;
            }
        }
    }
}
