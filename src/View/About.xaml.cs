using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ItemRT_Editor.View
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            // Indexing with [0] throws if the assembly has no title attribute. The description
            // below is read the same way.
            this.name.Content = ((System.Reflection.AssemblyTitleAttribute)asm.GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false)[0]).Title;
            // Only the major and minor parts of the version are shown.
            this.ver.Content = $"v{asm.GetName().Version.Major}.{asm.GetName().Version.Minor}";
            this.desc.Text = ((System.Reflection.AssemblyDescriptionAttribute)asm.GetCustomAttributes(typeof(System.Reflection.AssemblyDescriptionAttribute), false)[0]).Description;
        }

        /// <summary>
        /// A click anywhere in the window closes it.
        /// </summary>
        private void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.gameserver.example/");
        }
    }
}
