/*
 * Code-behind for a dialog header user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Selravik.Neon.Client.UserControl
{
    /// <summary>
    /// Interaction logic for DialogHeader.xaml
    /// </summary>
    public partial class DialogHeader : System.Windows.Controls.UserControl
    {
        public DialogHeader()
        {
            InitializeComponent();
        }
    }
}
