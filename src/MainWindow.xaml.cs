/*
 * Hosts the main editor window and its view model. It migrates and saves user settings around the
 * window's lifetime. It also passes the grid's current column to the view model.
 */
using ItemRT_Editor.ViewModel;
using System.Windows;

namespace ItemRT_Editor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        MainVM vm;

        public MainWindow() {
            // The upgrade flag defaults to true, so after an install with fresh settings the
            // earlier user settings are copied once. Clearing and saving the flag stops the copy
            // from repeating on later starts.
            if (Properties.Settings.Default.upgrade)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.upgrade = false;
                Properties.Settings.Default.Save();
            }
            InitializeComponent();
            // The view model gets a reference to this window and also becomes the binding source
            // for the XAML.
            this.DataContext = vm = new MainVM(this);
        }

        private void dg_CurrentCellChanged(object sender, System.EventArgs e)
        {
            if(dg.CurrentColumn != null)
            {
                // The columns can't be reordered, so the display position is the section index.
                vm.SelectedColumn = dg.CurrentColumn.DisplayIndex;
            }
        }
        
        private void Exit(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            // Settings are saved only on close, so values changed during the session persist only
            // if the window closes normally.
            Properties.Settings.Default.Save();
        }
    }
}
