/*
 * Builds HTML drop-rate pages from drop-table data the user picks and writes them to a folder the
 * user chooses. The constructor does all of the prompting and loading. It reads a base file and
 * can lay a second file over it, parses the result with F.ReadDrops, keeps the first list, asks
 * for a folder and only then opens the progress dialog. The dialog raises DoWork, which reads the
 * fields the constructor set and writes one layout, or all three when the method number is -1.
 * Cancelling the base-file prompt or the folder prompt ends the constructor with nothing exported.
 */
using ItemRT_Editor.ViewModel;
using Ookii.Dialogs.Wpf;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.IO;

namespace ItemRT_Editor.Common
{
    public class Export
    {
        int method; // 0 - Filter, 1 - Non-Filter, 2 - All-in-one; -1 = all;
        /// <summary>
        /// Used only as the divisor for the progress percentage: after 1200 counted rows the dialog
        /// shows 25%.
        /// </summary>
        int dropmob = 4800;
        /// <summary>
        /// DoWork reads only this list, the first collection F.ReadDrops returns.
        /// </summary>
        ObservableCollection<RTIndex> mobdroplist;
        /// <summary>
        /// DoWork joins the page file names to this with a backslash.
        /// </summary>
        string path;
        PSOData pso;

        /// <summary>
        /// One dialog per Export, and DoWork polls its CancellationPending flag to stop early.
        /// </summary>
        ProgressDialog pd = new ProgressDialog()
        {
            ShowTimeRemaining = true
        };

        /// <summary>
        /// n picks the layout as the method field describes. The whole export starts from this
        /// constructor, so creating an Export opens the file dialogs at once.
        /// </summary>
        public Export(PSOData pso, int n)
        {
            this.method = n;
            this.pso = pso;
            // Attached before the dialog can start the work.
            pd.DoWork += DoWork;

            var baseRT = F.LoadFile(null, "Sega Container Stuff (*.gsl)|*.gsl|All types (*.*)|*.*", null);
            byte[] baseRTData,orig;
            // A blank path means the prompt was cancelled, and nothing further happens.
            if (!string.IsNullOrWhiteSpace(baseRT))
            {
                // A null result means the load failed, and the export stops here.
                baseRTData = F.LoadData(baseRT, false);
                if (baseRTData != null)
                {
                    // The second file is optional. A blank path or a failed load leaves the base
                    // bytes unmerged, and parsing still goes ahead.
                    var origFile = F.LoadFile(null, "Sega Container Stuff (*.gsl)|*.gsl|All types (*.*)|*.*", null);
                    ObservableCollection<RTIndex>[] rtlist;
                    if (!string.IsNullOrWhiteSpace(origFile))
                    {
                        orig = F.LoadData(origFile, false);
                        if (orig != null)
                        {
                            // The merge walks whole 4-byte words up to the shorter of the two
                            // arrays. A trailing part word is left as the base has it.
                            for (int i = 0; i + 4 <= baseRTData.Length && i + 4 <= orig.Length; i += 4)
                            {
                                // For example, if the second file holds a nonzero word at offset
                                // 8, bytes 8 to 11 of the base are replaced. A zero word leaves
                                // the base bytes as they were.
                                if (BitConverter.ToInt32(orig, i) != 0)
                                {
                                    Array.Copy(orig, i, baseRTData, i, 4);
                                }
                            }
                        }
                    }
                    // Parses the merged bytes, or the base alone when no second file was loaded.
                    rtlist = F.ReadDrops(baseRTData, pso);
                    // A null or empty result ends the export before the folder prompt.
                    if (rtlist != null && rtlist.Length > 0)
                    {
                        mobdroplist = rtlist[0];

                        VistaFolderBrowserDialog fldBrwDialog = new VistaFolderBrowserDialog();
                        bool? dlgresult = fldBrwDialog.ShowDialog();
                        // ShowDialog returns a nullable bool, and only an explicit true starts the
                        // export.
                        if (dlgresult == true)
                        {
                            path = fldBrwDialog.SelectedPath;
                            StartProcess();
                        }
                    }
                }
            }
        }

        private void StartProcess()
        {
            // Keeps a second StartProcess from restarting the dialog while it is still running.
            if (pd.IsBusy != true)
            {
                pd.WindowTitle = "Exporting HTML";
                pd.Text = "Parsing drops, please wait.";
                pd.ShowDialog();
            }
        }
        /// <summary>
        /// Runs the layouts in the order filter, single-ID, all-in-one, each only when method
        /// matches it or is -1. count carries over from one layout to the next, so with -1 the
        /// percentage keeps rising across all three.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            string finalpath;
            var sb_row = new StringBuilder();
            var sb_column = new StringBuilder();
            DropVM drop;
            int count = 0,dc;

            // Builds the whole page in memory and writes it in one call only after every loop
            // ends.
            if (method == 0 || method == -1)
            {
                finalpath = path + @"\page_drop_filters.html";
                sb_row = new StringBuilder();
                for (int ep = 0; ep < 4; ep++)
                {
                    // Episode index 2 is skipped here and in the other two layouts, so the pages
                    // cover indices 0, 1 and 3.
                    if (ep == 2)
                    {
                        continue;
                    }
                    for (int diff = 0; diff < 4; diff++)
                    {
                        for (int sect = 0; sect < 10; sect++)
                        {
                            // A cancel from the dialog ends the run here: nothing more is built or written.
                            if (pd.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }
                            // Rows come out ordered by episode, then difficulty, then section,
                            // then list order.
                            for (int l = 0; l < mobdroplist.Count; l++)
                            {
                                // Only entries whose Filter is false get a row in any of the
                                // layouts.
                                if (mobdroplist[l].Filter == false)
                                {
                                    if (mobdroplist[l].Episode == ep && mobdroplist[l].Difficulty == diff)
                                    {
                                        // IDList is indexed by section number, so each entry needs
                                        // at least ten drops.
                                        drop = mobdroplist[l].IDList[sect];

                                        // Order must match the placeholders {0}..{8} in
                                        // strTableRowFilter. The fraction "a/b" becomes
                                        // "a&frasl;b", and a fraction without a '/' throws here.
                                        var values = new object[] {
                                        PSOData.Episodes[ep],
                                        PSOData.DifficultiesEx[diff],
                                        PSOData.SectionID[sect],
                                        drop.MonsterName,
                                        drop.Name,
                                        drop.DropRateFraction.Split('/')[0]+"&frasl;"+drop.DropRateFraction.Split('/')[1],
                                        drop.DAR,
                                        drop.RareRate,
                                        drop.DropRate
                                        };
                                        sb_row.Append(string.Format(Properties.Resources.strTableRowFilter, values));
                                        count++;
                                        // The float division keeps the fraction, so with 600 rows
                                        // counted (600 / 4800) × 100 gives 12. Without the cast
                                        // the integer division would give 0 until count reached
                                        // 4800.
                                        dc = (int)(((float)count / dropmob) * 100);
                                        // The progress value passed is 0. The percentage goes to
                                        // the dialog only as the description text.
                                        pd.ReportProgress(0, null, $"Completed: {dc}%");
                                    }
                                }
                            }
                        }
                    }
                }
                File.WriteAllText(finalpath, String.Format(Properties.Resources.strTableFilter, sb_row.ToString()));
            }
            
            if (method == 1 || method == -1)
            {
                finalpath = path + @"\page_drop.html";
                // Empties any earlier page first, because everything below appends to the file.
                File.WriteAllText(finalpath, "");
                for (int ep = 0; ep < 4; ep++)
                {
                    if (ep == 2)
                    {
                        continue;
                    }
                    for (int diff = 0; diff < 4; diff++)
                    {
                        // The div id uses the raw indices, so episode index 3 at difficulty 1
                        // becomes "ep_3_diff_1".
                        File.AppendAllText(finalpath, string.Format("<div id=\"ep_{0}_diff_{1}\" style=\"display: none;\">\n", ep, diff));
                        for (int sect = 0; sect < 10; sect++)
                        {
                            // A cancel ends the run here too; the sections already appended stay.
                            if (pd.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }
                            // A fresh builder for each section, so each table gets only that
                            // section's rows.
                            sb_row = new StringBuilder();
                            for (int l = 0; l < mobdroplist.Count; l++)
                            {
                                if (mobdroplist[l].Filter == false)
                                {
                                    if (mobdroplist[l].Episode == ep && mobdroplist[l].Difficulty == diff)
                                    {
                                        drop = mobdroplist[l].IDList[sect];

                                        var values = new object[] {
                                        drop.MonsterName,
                                        drop.Name,
                                        drop.DropRateFraction.Split('/')[0]+"&frasl;"+drop.DropRateFraction.Split('/')[1],
                                        drop.DAR,
                                        drop.RareRate,
                                        drop.DropRate
                                        };
                                        sb_row.Append(string.Format(Properties.Resources.strTableRowSingleID, values));
                                        count++;
                                        dc = (int)(((float)count / dropmob) * 100);
                                        pd.ReportProgress(0, null, $"Completed: {dc}%");
                                    }
                                }
                            }

                            // Every section gets a table, even one with no rows.
                            File.AppendAllText(finalpath, string.Format(Properties.Resources.strTableSingleID, PSOData.SectionID[sect], sb_row.ToString()));
                        }
                        File.AppendAllText(finalpath, "</div>\n");
                    }
                }
            }

            if (method == 2 || method == -1)
            {
                for (int ep = 0; ep < 4; ep++)
                {
                    if (ep == 2)
                    {
                        continue;
                    }

                    // The file number is the index plus one, so indices 0, 1 and 3 give
                    // page_drop_aio_1, _2 and _4.
                    finalpath = path + string.Format(@"\page_drop_aio_{0}.html", ep + 1);
                    // Writes the episode heading, overwriting any earlier file; the difficulty
                    // tables are then appended.
                    File.WriteAllText(finalpath, $"<h2 id=\"Ep{PSOData.Episodes[ep]}\">Episode {PSOData.Episodes[ep]}</h2>\n");

                    for (int diff = 0; diff < 4; diff++)
                    {
                        // Here cancel is checked once per difficulty, and the tables already
                        // appended stay in the file.
                        if (pd.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }
                        sb_row = new StringBuilder();
                        for (int l = 0; l < mobdroplist.Count; l++)
                        {
                            if (mobdroplist[l].Filter == false)
                            {
                                if (mobdroplist[l].Episode == ep && mobdroplist[l].Difficulty == diff)
                                {
                                    sb_column = new StringBuilder();
                                    var rt = mobdroplist[l];
                                    // One column per section, all inside the monster's single row.
                                    for (int sect = 0; sect < 10; sect++)
                                    {
                                        drop = rt.IDList[sect];

                                        var values = new object[] {
                                        PSOData.SectionID[sect],
                                        drop.Name,
                                        drop.DropRateFraction.Split('/')[0]+"&frasl;"+drop.DropRateFraction.Split('/')[1],
                                        drop.DAR,
                                        drop.RareRate,
                                        drop.DropRate
                                        };
                                        sb_column.Append(string.Format(Properties.Resources.strTableColumnAIO, values));
                                    }

                                    sb_row.Append(String.Format(Properties.Resources.strTableRowAIO, rt.Name, sb_column.ToString()));

                                    // In this layout count goes up once per monster entry, not
                                    // once per section drop as in the other two.
                                    count++;
                                    dc = (int)(((float)count / dropmob) * 100);
                                    pd.ReportProgress(0, null, $"Completed: {dc}%");
                                }
                            }
                        }
                        File.AppendAllText(finalpath, string.Format(Properties.Resources.strTableAIO, PSOData.Episodes[ep], PSOData.DifficultiesEx[diff], sb_row.ToString()));
                    }
                }
            }
        }
    }
}
