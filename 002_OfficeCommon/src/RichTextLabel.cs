/*
 * RichTextBox made to behave like a static label: read-only, borderless, neither tabbable nor
 * selectable, with the default cursor and with right-click messages swallowed.
 */
using System.Windows.Forms;

namespace OfficeCommon
{
    /*
     * Neaktivní stetické prvky zobrazují stejný text jako RichTextBox
     * Mají některé serepetičky které je formátují jako STATIC textový prvek
     */
    public class RichTextLabel : RichTextBox
    {
        public RichTextLabel()
        {
            ReadOnly = true;
            BorderStyle = BorderStyle.None;
            TabStop = false;
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.UserMouse, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // The cursor is reset on every mouse enter so that the box shows the arrow instead of
            // RichTextBox's usual text cursor.
            MouseEnter += (sender, e) => { Cursor = Cursors.Default; };
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0204) return; //WM_RBUTTONDOWN
            if (m.Msg == 0x0205) return; //WM_RBUTTONUP
            base.WndProc(ref m);
        }
    }
}
