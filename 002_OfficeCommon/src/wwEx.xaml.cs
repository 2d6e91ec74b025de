/*
 * Modal error dialog reachable only through its static methods, since the constructor is private.
 * Init fills the header, message and full exception text. The ShowDialog overloads attach either a
 * WPF Window owner or a WinForms owner handle through WindowInteropHelper, and ShowException does
 * the same for a server error string.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace OfficeCommon
{
    public partial class wwEx : Window
    {
        private double maxWidth = 800;

        private wwEx()
        {
            InitializeComponent();
            rectTop.PreviewMouseLeftButtonDown += (s, e) => DragMove();
            lblTop.PreviewMouseLeftButtonDown += (s, e) => DragMove();

        }

        /// <summary>
        /// Runs on every activation. A window wider than maxWidth (800) is clamped to that width,
        /// only its height keeps sizing to content, and the message text wraps.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (this.ActualWidth > maxWidth)
            {
                this.SizeToContent = SizeToContent.Height;
                this.Width = maxWidth;
                tblkText.TextWrapping = TextWrapping.Wrap;
            }
        }

        private void btZavrit_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = null;
            this.Close();
        }



        private void lblX_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released)
                this.Close();
        }

        /// <summary>
        /// Shows a server-side error string instead of an exception, and unlike Init does not set
        /// the header label.
        /// </summary>
        public static void ShowException(System.Windows.Forms.IWin32Window owner, string srvrException)
        {

            var dlg = new wwEx();
            dlg.Title = "WebSpis";
            dlg.tblkText.Text = "Na serveru WebSpis došlo k neočekávanému problému. Systém hlásí:";
            dlg.tbDetails.Text = srvrException;
            if (owner != null)
                new WindowInteropHelper(dlg).Owner = owner.Handle;
            dlg.ShowDialog();
        }

        public static void ShowDialog(Window owner, Exception ex)
        {
            ShowDialog(owner, ex.Message, ex);

        }

        public static void ShowDialog(Window owner, string msg, Exception ex)
        {
            var dlg = Init(msg, ex);
            dlg.Owner = owner;
            dlg.ShowDialog();
        }

        public static void ShowDialog(System.Windows.Forms.IWin32Window owner, Exception ex)
        {
            ShowDialog(owner, ex.Message, ex);

        }
        public static void ShowDialog(System.Windows.Forms.IWin32Window owner, string msg, Exception ex)
        {
            var dlg = Init(msg, ex);

            if (owner != null)
            {
                WindowInteropHelper wiop = new WindowInteropHelper(dlg);
                wiop.Owner = owner.Handle;
            }
            dlg.ShowDialog();
        }

        private static wwEx Init(string text, Exception ex)
        {
            var dlg = new wwEx();
            dlg.Title = "WebSpis";
            dlg.lblTop.Content = "Problém";
            dlg.tblkText.Text = text;
            // Uses ToString rather than Message, so the details box carries the exception type,
            // stack trace and inner exceptions.
            dlg.tbDetails.Text = ex.ToString();
            return dlg;
        }
    }
}
