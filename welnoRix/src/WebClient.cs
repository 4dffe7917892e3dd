using System;
using System.Diagnostics;
using System.Text;

namespace welnoRix
{
    /// <summary>
    /// The program's side of the web site: update check, help pages, setup files and language
    /// packs, all under the address that config.xml gives (web_address).
    /// </summary>
    public static class WebClient
    {
        /// <summary>
        /// Base address of the site; empty while config.xml names none.
        /// </summary>
        public static string Address = "";

        /// <summary>
        /// Asks the site whether a newer program or firmware exists for these versions (it answers
        /// "1" when one does) and then offers it by opening its download page. 1: a newer version
        /// exists and its page was opened; 0: no update is available; -1: the site could not be
        /// reached.
        /// </summary>
        public static int CheckUpdate(string productId, string appVersion, string fwVersion)
        {
            try
            {
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    if (client.DownloadString(Url("update", "product", productId, "app", appVersion, "fw", fwVersion)).Trim() != "1")
                    {
                        return 0;
                    }
                }
                return (Open("download", "product", productId, "app", appVersion, "fw", fwVersion) == 0) ? 1 : -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Opens the help page of a topic (16 digits) in the browser; 0 when done.
        /// </summary>
        public static int OpenHelp(string productId, string langCode, string topic)
        {
            return Open("help", "product", productId, "lang", langCode, "topic", topic);
        }

        /// <summary>
        /// Opens the setup-file download page for this unit; 0 when done.
        /// </summary>
        public static int GetSetupFiles(string productCode, string serial)
        {
            return Open("setup", "product", productCode, "sn", serial);
        }

        /// <summary>
        /// Opens the language-pack download page; 0 when done.
        /// </summary>
        public static int GetLanguagePack(string sn, string langCode)
        {
            return Open("lang", "sn", sn, "lang", langCode);
        }

        /// <summary>
        /// Opens a page of the site in the browser: 0 when done, -1 when there is no address or
        /// the browser cannot be started.
        /// </summary>
        private static int Open(string page, params string[] query)
        {
            try
            {
                Process.Start(new ProcessStartInfo(Url(page, query)) { UseShellExecute = true });
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Address/page?name=value&amp;... from name, value pairs.
        /// </summary>
        private static string Url(string page, params string[] query)
        {
            if (string.IsNullOrEmpty(Address))
            {
                throw new InvalidOperationException("config.xml names no web address");
            }
            StringBuilder url = new StringBuilder(Address.TrimEnd('/') + "/" + page);
            for (int i = 0; i < query.Length; i += 2)
            {
                url.Append(i == 0 ? "?" : "&").Append(query[i]).Append("=").Append(Uri.EscapeDataString((query[i + 1] != null) ? query[i + 1] : ""));
            }
            return url.ToString();
        }
    }
}
