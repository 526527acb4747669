/*
 * Dialog for choosing or editing a single drop. It binds to a DropSelectorVM built from the drop
 * it was given. Save copies the edited item ID, name, area and rate back onto that drop and marks
 * the result. The Close handler shuts the window without copying or setting the result.
 */
using ItemRT_Editor.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common = ItemRT_Editor.Common;

namespace ItemRT_Editor.View
{
    /// <summary>
    /// Interaction logic for DropSelector.xaml
    /// </summary>
    public partial class DropSelector:Window
    {
        public DropSelectorVM vm;
        DropVM _drop;
        public DropSelector(Common.PSOData pso, DropVM drop)
        {
            InitializeComponent();
            _drop = drop;
            this.DataContext = vm = new DropSelectorVM(this, pso, drop);
        }
        public void Save(object sender, RoutedEventArgs e)
        {
            // Copies field by field onto the caller's drop, so the caller sees the changes through
            // its own object.
            _drop.ItemID = vm.Drop.ItemID;
            _drop.Name = vm.Drop.Name;
            _drop.Area = vm.Drop.Area;
            _drop.Rate = vm.Drop.Rate;
            // Result is set to true only here, so callers can tell a save from a plain close.
            vm.Result = true;
            this.Close();
        }

        /// <summary>
        /// This overload is the button's click handler. It calls the framework's Close and leaves
        /// Result unset.
        /// </summary>
        public void Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TextBox_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var t = sender as TextBox;
            int value;
            if (t == null || !int.TryParse(t.Text, out value))
            {
                return;
            }
            // Each wheel event changes the value by exactly one, whatever the size of Delta. "5"
            // scrolled up becomes "6", and text that isn't an integer is left alone.
            value += (e.Delta > 0) ? 1 : -1;
            t.Text = value.ToString();
        }
    }
}
