/*
 * Holds per-user login data, the chosen certificate and add-in preferences. CreateDefault starts
 * the credential fields as empty strings rather than nulls.
 */
namespace OfficeCommon
{
    public class UserSettings
    {
        public string Login { get; set; }
        public string Pwd { get; set; }

        public string CertThumbprint { get; set; }

        public string LastWSPath { get; set; }
        public bool NoWord { get; set; }
        public bool NoOutlook { get; set; }       

        public static UserSettings CreateDefault()
        {
            UserSettings st = new UserSettings();
            st.Login = "";
            st.Pwd = "";
            st.CertThumbprint = "";
            return st;
        }
    }
}
