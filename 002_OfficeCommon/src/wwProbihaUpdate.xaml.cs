/*
 * A draggable progress window whose message text and bar value pass straight through to its
 * controls, plus a ChceZrusit flag kept as a plain property.
 */
using System;
using System.Windows;
using System.Runtime.CompilerServices;

namespace OfficeCommon
{
    public partial class wwProbihaUpdate : Window
    {
        public wwProbihaUpdate()
        {
            this.InitializeComponent();
            rectHead.PreviewMouseLeftButtonDown += (s, e) => this.DragMove();
        }

        public Boolean ChceZrusit { get; set; }

        public String Hlaseni { get { return tblkHlaseni.Text; } set { tblkHlaseni.Text = value; } }

        /// <summary>
        /// The bar's double Value is cast to Int32, which truncates, so 42.9 reads back as 42.
        /// </summary>
        public Int32 Progress { get { return (Int32)pbProgress.Value; } set { pbProgress.Value = value; } }
    }
}
