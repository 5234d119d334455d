/*
 * A modal yes/no dialog whose buttons set DialogResult and close it, so a ShowDialog caller gets
 * true for OK and false for Cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace eltaLix
{
    /// <summary>
    /// Confirm.xaml 的交互逻辑
    /// </summary>
    public partial class Confirm : Window
    {
        public Confirm()
        {
            InitializeComponent();
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Assigning DialogResult throws unless the window was opened through ShowDialog.
            this.DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
