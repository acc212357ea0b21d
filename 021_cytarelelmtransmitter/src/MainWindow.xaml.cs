/*
 * Code-behind that only loads the window's XAML layout through InitializeComponent.
 */
using System.Windows;

namespace cytarel.elm.transmitter
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
