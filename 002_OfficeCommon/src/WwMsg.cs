/*
 * Shows a modal message box built from a WPF window, returning true, false or null according to
 * the button pressed. Each public Show overload calls Init, which creates the window and collapses
 * the buttons that the MessageBoxButton value does not use. Show then sets the owner and blocks in
 * ShowDialog. A second window reports a document found on the local computer and saved under a new
 * version number, and closes on its single button.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace OfficeCommon
{
    /// <summary>
    /// Interaction logic for wwMsg.xaml
    /// </summary>
    public partial class wwMsg : Window
    {
        /// <summary>
        /// Width limit applied the first time the window activates wider than this; the
        /// constructor's default is 800.
        /// </summary>
        private double maxWidth;
        private wwMsg(string text, string nadpis, double maxWidth = 800)
        {
            InitializeComponent();
            Title = nadpis;
            tblkText.Text = text;
            lblTop.Content = nadpis;
            this.maxWidth = maxWidth;

            // The preview left-button-down event guarantees the left button is pressed, which
            // DragMove requires, so both elements act as drag handles.
            rectTop.PreviewMouseLeftButtonDown += (s, e) => DragMove();
            lblTop.PreviewMouseLeftButtonDown += (s, e) => DragMove();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            //Enforces the max width.  Setting SizeToContent 
            //makes the window resize with the textblock.
            if (ActualWidth > maxWidth)
            {
                SizeToContent = SizeToContent.Height;
                Width = maxWidth;
                tblkText.TextWrapping = TextWrapping.Wrap;
            }
        }

        private void btZavrit_Click(object sender, RoutedEventArgs e)
        {
            // In the OKCancel and YesNoCancel layouts this button plays the Cancel role, so null
            // is the Cancel outcome.
            DialogResult = null;
            Close();
        }


        private void lblX_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released)
                Close();
        }

        private void btNe_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btAno_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            // OK reports true just like btAno, so callers cannot tell OK from Yes.
            DialogResult = true;
            Close();
        }

        public static bool? Show(string text, string nadpis)
        {
            return Show((Window)null, text, nadpis, MessageBoxButton.OK);
        }

        public static bool? Show(string text, string nadpis, MessageBoxButton button)
        {
            return Show((Window)null, text, nadpis, button);
        }

        public static bool? Show(Window owner, string text, string nadpis)
        {
            return Show(owner, text, nadpis, MessageBoxButton.OK);
        }

        public static bool? Show(Window owner, string text, string nadpis, MessageBoxButton button)
        {
            // Owner is assigned even when null, which the owner-less overloads rely on.
            var wwMsg = Init(text, nadpis, button);
            wwMsg.Owner = owner;
            return wwMsg.ShowDialog();
        }

        public static bool? Show(IWin32Window owner, string text, string nadpis)
        {
            return Show(owner, text, nadpis, MessageBoxButton.OK);
        }

        public static bool? Show(IWin32Window owner, string text, string nadpis, MessageBoxButton button)
        {
            var wwMsg = Init(text, nadpis, button);

            // A Windows Forms owner only has a native handle, so ownership is set through
            // WindowInteropHelper rather than the Owner property.
            if (owner != null)
            {
                var helper = new WindowInteropHelper(wwMsg);
                helper.Owner = owner.Handle;
            }

            return wwMsg.ShowDialog();
        }

        private static wwMsg Init(string text, string nadpis, MessageBoxButton button)
        {
            var wwMsg = new wwMsg(text, nadpis);
            // Visible buttons: OK leaves btOK alone; OKCancel leaves btOK and btZavrit; YesNo
            // leaves btAno and btNe; YesNoCancel leaves btAno, btNe and btZavrit.
            switch (button)
            {
                case MessageBoxButton.OK:
                    wwMsg.btAno.Visibility = Visibility.Collapsed;
                    wwMsg.btNe.Visibility = Visibility.Collapsed;
                    wwMsg.btZavrit.Visibility = Visibility.Collapsed;
                    break;
                case MessageBoxButton.OKCancel:
                    wwMsg.btAno.Visibility = Visibility.Collapsed;
                    wwMsg.btNe.Visibility = Visibility.Collapsed;
                    break;
                case MessageBoxButton.YesNo:
                    wwMsg.btOK.Visibility = Visibility.Collapsed;
                    wwMsg.btZavrit.Visibility = Visibility.Collapsed;
                    break;
                case MessageBoxButton.YesNoCancel:
                    wwMsg.btOK.Visibility = Visibility.Collapsed;
                    break;
            }

            // Hidden rather than Collapsed keeps the label's layout space while removing it as a
            // way to close.
            wwMsg.lblX.Visibility = Visibility.Hidden;
            return wwMsg;
        }
    }


    /// <summary>
    /// Interaction logic for wwNovejsiDokument.xaml
    /// </summary>
    public partial class wwNovejsiDokument : Window
    {
        public wwNovejsiDokument(string nazevPrip, string klient, string spis, int novaVerze, DateTime? poslOtevreni)
        {
            InitializeComponent();
            rectHead.PreviewMouseLeftButtonDown += (sender, e) => DragMove();
            Title = "WebSpis - neuložený dokument";
            lblDokument.Content = "Dokument \"" + nazevPrip + "\"";

            // Starts empty so that a missing klient and spis leave no leading line text.
            string s = "";
            if (!String.IsNullOrEmpty(klient)) s = "Klient " + klient;
            if (!String.IsNullOrEmpty(spis)) s = s + ", spis " + spis;

            // If poslOtevreni is null, the {0:g} placeholder formats as an empty string.
            s += System.Environment.NewLine +
                 string.Format("nebyl při poslední editaci {0:g} vrácen zpět na server.", poslOtevreni) +
                 System.Environment.NewLine + System.Environment.NewLine +
                 string.Format("Nalezenou poslední verzi na lokálním počítači jsme uložili pod nové číslo (verze {0}).", novaVerze) +
                 System.Environment.NewLine + "Pro kontrolu si verze porovnejte.";

            lblKlient.Content = s;
        }

        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
