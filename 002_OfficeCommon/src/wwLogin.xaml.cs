/*
 * Login dialog that edits the server URL, credentials and optional client certificate, checks them
 * through WebSpisClient.Login, and saves them only after a successful login. The constructor seeds
 * the fields from stored user and machine settings. OK and Test both build a client from the
 * current fields and end in SaveAndClose, which reloads the settings before overwriting only the
 * fields this dialog owns. certThumbprint is shared state, set by the constructor and
 * chbCert_Click and read by every login attempt.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Input;
using WebSpis.Api;
using WebSpis.Tools;

namespace OfficeCommon
{
    public partial class wwLogin : Window
    {
        /// <summary>
        /// Null or empty means login without a certificate; it is saved as an empty string.
        /// </summary>
        private string certThumbprint = null;

        public wwLogin(string newUrl, bool zobrVerze)
        {
            this.InitializeComponent();
            rectHead.PreviewMouseLeftButtonDown += (s, e) => DragMove();

            UserSettings us; MachineSettings ms;
            SettingsDataAccess.LoadSettings(out us, out ms);

            txtUrl.Text = ms.Url;
            // A caller-supplied URL overrides the stored one, but is saved only once a login
            // succeeds.
            if (!string.IsNullOrEmpty(newUrl))
                txtUrl.Text = newUrl;
            txtLogin.Text = us.Login;
            txtPwd.Password = us.Pwd;
            certThumbprint = us.CertThumbprint;
            if (!string.IsNullOrEmpty(certThumbprint))
                chbCert.IsChecked = true;

            if (zobrVerze)
                lblZahlavi.Content = "WebSpis - přihlášení (verze " + Update.CurrentVersion() + ")";
            else
                lblZahlavi.Content = "WebSpis - přihlášení";

            // Holding Ctrl while the dialog opens appends the current process id to the header.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                lblZahlavi.Content += " " + Process.GetCurrentProcess().Id.ToString();
            }
        }


        private void TestSaveAndClose()
        {
            if (string.IsNullOrEmpty(txtUrl.Text))
            {
                wwMsg.Show(this, "Musí být vyplěná adresa WebSpisu.", "WebSpis");
                return;
            }


            // The client receives PwdHash.Get of the typed password, while SaveAndClose stores the
            // password as typed.
            var wsc = new WebSpisClient(txtUrl.Text, txtLogin.Text, PwdHash.Get(txtPwd.Password), certThumbprint);

            try
            {
                WebSpis.Api.AddInLoginResp login = null;
                this.Cursor = Cursors.Wait;
                try
                {
                    login = wsc.Login();
                }
                finally
                {
                    // Restored in finally, so an exception from Login never leaves the wait cursor
                    // showing.
                    this.Cursor = Cursors.Arrow;
                }

                // A non-empty Err is shown and the dialog stays open for correction.
                if (!string.IsNullOrEmpty(login.Err))
                {
                    wwMsg.Show(this, login.Err, "WebSpis");
                    return;
                }
                SaveAndClose(login.AktDoc);
            }
            catch (Exception ex)
            {
                wwMsg.Show(this, "Nelze se připojit k serveru WebSpis, systém hlásí " + ex.Message + ".", "WebSpis", MessageBoxButton.OK);
                return;
            }
        }

        private void SaveAndClose(bool aktDoc)
        {
            UserSettings us; MachineSettings ms;
            // Reloads settings from storage so fields this dialog does not edit, such as
            // LastWSPath, NoWord and NoOutlook, keep their stored values.
            SettingsDataAccess.LoadSettings(out us, out ms);

            us.Login = txtLogin.Text;
            us.Pwd = txtPwd.Password;
            us.CertThumbprint = certThumbprint ?? "";
            SettingsDataAccess.SaveUserSettings(us);

            ms.Url = txtUrl.Text;
            // AktDoc comes from the server's login response and is stored per machine.
            ms.AktDoc = aktDoc;
            SettingsDataAccess.SaveMachineSettings(ms);

            this.DialogResult = true;
            this.Close();
        }

        private void btTest_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtUrl.Text))
            {
                wwMsg.Show(this, "Musí být vyplěná adresa WebSpisu.", "Webspis");
                return;
            }


            var wsc = new WebSpisClient(txtUrl.Text, txtLogin.Text, PwdHash.Get(txtPwd.Password), certThumbprint);

            try
            {
                WebSpis.Api.AddInLoginResp login = null;
                this.Cursor = Cursors.Wait;
                try
                {
                    login = wsc.Login();
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }

                if (!string.IsNullOrEmpty(login.Err))
                {
                    wwMsg.Show(this, login.Err, "WebSpis");
                    return;
                }

                // Unlike OK, Test shows the user name returned by the server and saves only on a
                // yes. Answering no leaves the dialog open and unchanged.
                var txt = "Uživatel je " + login.Jmeno + Environment.NewLine + "Chcete toto nastavení uložit ?";
                var dlgRes = wwMsg.Show(this, txt, "Dotaz", MessageBoxButton.YesNo);
                if (dlgRes == true)
                {

                    SaveAndClose(login.AktDoc);
                }
            }
            catch (Exception ex)
            {
                wwMsg.Show(this, "Nelze se připojit k serveru WebSpis, systém hlásí " + ex.Message + ".", "Problém", MessageBoxButton.OK);
                return;
            }
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            TestSaveAndClose();
        }

        private void btStorno_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;

            this.Close();
        }

        private void chbCert_Click(object sender, RoutedEventArgs e)
        {
            X509Certificate2 cert = null;
            if (chbCert.IsChecked.GetValueOrDefault())
            {
                var st = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                st.Open(OpenFlags.OpenExistingOnly);

                var found = st.Certificates;
                var valid = found.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
                // Offers only certificates whose issuer name matches WebSpis CA. Because the
                // validOnly argument is false, expired ones are included too.
                var wspisCert = found.Find(X509FindType.FindByIssuerName, "WebSpis CA", false);
                st.Close();

                var sel = X509Certificate2UI.SelectFromCollection(wspisCert, "Výběr certifikátu", "Vyberte certifikát pro přihlašování do WebSpisu", X509SelectionFlag.SingleSelection);
                if (sel.Count > 0)
                    cert = sel[0];

            }
            else
                cert = null;

            // Unticking, or closing the picker without a choice, clears both the thumbprint and
            // the checkbox. The checkbox therefore always shows whether a certificate is set.
            certThumbprint = cert?.Thumbprint;
            if (cert == null)
                chbCert.IsChecked = false;
        }
    }
}
