// Stand-in for Ookii.Dialogs.Wpf's ProgressDialog (the package is not served by any registry here):
// only the members the program calls. A plain window shows WindowTitle, Text and the last text given
// to ReportProgress while DoWork runs on a BackgroundWorker, and closes when the work ends.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Ookii.Dialogs.Wpf
{
    public class ProgressDialog
    {
        private readonly BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        private readonly TextBlock text = new TextBlock();
        private readonly TextBlock description = new TextBlock();
        private Window window;

        public ProgressDialog()
        {
            worker.DoWork += (s, e) => DoWork?.Invoke(this, e);
            worker.ProgressChanged += (s, e) =>
            {
                var texts = (string[])e.UserState;
                text.Text = texts[0] ?? text.Text;
                description.Text = texts[1] ?? description.Text;
            };
            worker.RunWorkerCompleted += (s, e) => window.Close();
        }

        public event DoWorkEventHandler DoWork;

        public string WindowTitle { get; set; }

        public string Text
        {
            get { return text.Text; }
            set { text.Text = value; }
        }

        // The stand-in estimates no time; the setting is kept for the caller.
        public bool ShowTimeRemaining { get; set; }

        public bool IsBusy
        {
            get { return worker.IsBusy; }
        }

        public bool CancellationPending
        {
            get { return worker.CancellationPending; }
        }

        /// <summary>
        /// Starts the work and shows the window until it ends. Closing the window earlier asks the
        /// work to cancel.
        /// </summary>
        public void ShowDialog()
        {
            var panel = new StackPanel { Margin = new Thickness(12), MinWidth = 300 };
            panel.Children.Add(text);
            panel.Children.Add(description);
            window = new Window { Title = WindowTitle, Content = panel, SizeToContent = SizeToContent.WidthAndHeight, Owner = Application.Current?.MainWindow };
            window.Closing += (s, e) => worker.CancelAsync();
            worker.RunWorkerAsync();
            window.ShowDialog();
        }

        /// <summary>
        /// A null text or description leaves the one shown as it is.
        /// </summary>
        public void ReportProgress(int percentProgress, string text, string description)
        {
            worker.ReportProgress(percentProgress, new[] { text, description });
        }
    }
}
