/*
 * Wraps a raw window handle as a WinForms IWin32Window, so that a handle obtained elsewhere can
 * act as an owner wherever WinForms expects one.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Forms;

namespace OfficeCommon
{
    using IWin32Window = System.Windows.Forms.IWin32Window;

    public class WindowWrapper: System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;

        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        #region IWin32Window Members

        public IntPtr Handle
        {
            get { return _hwnd; }
        }

        #endregion
    }
}
