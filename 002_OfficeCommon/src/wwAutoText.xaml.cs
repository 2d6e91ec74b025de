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
            get { return ""; }
            set { }
        }
        public int Progress
        {
            get { return 0; }
            set { }
        }
    }
}
