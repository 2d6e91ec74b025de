/*
 * A message window that can be dragged by its top rectangle or label. Each time it is activated,
 * if it has grown wider than maxWidth, it fixes its width at maxWidth, sizes only its height to
 * the content and wraps the text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.CompilerServices;

namespace OfficeCommon
{
    public partial class wwTest : Window
    {
        private double maxWidth;

        public wwTest(string text, double maxWidth = 800)
        {
            InitializeComponent();
            tblkText.Text = text;
            this.maxWidth = maxWidth;
            this.rectTop.PreviewMouseLeftButtonDown += (s, e) => this.DragMove();
            this.lblTop.PreviewMouseLeftButtonDown += (s, e) => this.DragMove();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // For example, with the default 800 and text that lays out 1200 wide, the width
            // becomes 800, the text wraps and the height grows to fit. Later activations find the
            // width already at the limit and change nothing.
            if (this.ActualWidth > maxWidth)
            {
                this.SizeToContent = System.Windows.SizeToContent.Height;
                this.Width = maxWidth;
                tblkText.TextWrapping = TextWrapping.Wrap;
            }
        }

        private void btZavrit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void lblX_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The window closes only when the left button is up at the moment of the mouse-up
            // event.
            if (e.LeftButton == MouseButtonState.Released)
                this.Close();
        }
    }
}
