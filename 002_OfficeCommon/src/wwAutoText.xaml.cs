/*
 * Progress window whose Hlaseni and Progress properties read and write the message text and
 * progress bar directly, with Progress truncating the bar's value to int. ChceZrusit is a plain
 * flag for the caller, and dragging the header rectangle moves the window.
 */
using System.Windows;

namespace OfficeCommon
{
    /// <summary>
    /// Interaction logic for wwAutoText.xaml
    /// </summary>
    public partial class wwAutoText : Window
    {
        public wwAutoText()
        {
            InitializeComponent();
            rectHead.PreviewMouseLeftButtonDown += (s, e) => DragMove();
        }

        public bool ChceZrusit { get; set; }
        public string Hlaseni
        {
            get { return tblkHlaseni.Text; }
            set { tblkHlaseni.Text = value; }
        }
        public int Progress
        {
            get { return (int)pbProgress.Value; }
            set { pbProgress.Value = value; }
        }
    }
}
