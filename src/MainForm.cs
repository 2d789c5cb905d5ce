/*
 * Hosts one embedded browser control that fills a resizable window, opens a fixed login page at
 * startup and copies each page title into the window caption. Shortcut keys are caught at the form
 * level before the browser control sees them, giving reload, back, home and a switch to a second
 * login address.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IxsaNix
{
    public class MainForm : Form
    {
        /// <summary>
        /// Neither address is checked for reachability; moving to the second one happens only when
        /// the user presses its shortcut in ProcessCmdKey.
        /// </summary>
        private static readonly string PrimaryUrl = "https://lms.primary.example/login";
        private static readonly string FallbackUrl = "https://lms.fallback.example/login";

        private WebBrowser webBrowser;

        public MainForm()
        {
            Text = "TorvoTro Students — Learning Desktop Suite";
            Width = 1200;
            Height = 800;
            StartPosition = FormStartPosition.CenterScreen;
            Icon = SystemIcons.Application;
            MinimumSize = new Size(800, 600);

            webBrowser = new WebBrowser();
            webBrowser.Dock = DockStyle.Fill;
            // Script errors on loaded pages are hidden instead of being shown as dialogs.
            webBrowser.ScriptErrorsSuppressed = true;
            webBrowser.IsWebBrowserContextMenuEnabled = true;
            webBrowser.AllowWebBrowserDrop = false;
            webBrowser.DocumentTitleChanged += (s, e) =>
            {
                // An empty title is skipped, so the caption keeps its previous text instead of
                // showing only the suffix.
                if (!string.IsNullOrEmpty(webBrowser.DocumentTitle))
                {
                    Text = webBrowser.DocumentTitle + " — TorvoTro Students";
                }
            };

            Controls.Add(webBrowser);
            webBrowser.Navigate(PrimaryUrl);
        }

        /// <summary>
        /// Returning true marks a key as handled so it goes no further, and any key not matched
        /// here falls through to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F5 = Reload
            if (keyData == Keys.F5 || keyData == (Keys.Control | Keys.R))
            {
                webBrowser.Refresh();
                return true;
            }
            // Alt+Left = Back
            if (keyData == (Keys.Alt | Keys.Left) && webBrowser.CanGoBack)
            {
                webBrowser.GoBack();
                return true;
            }
            // Alt+Home = Home
            if (keyData == (Keys.Alt | Keys.Home))
            {
                webBrowser.Navigate(PrimaryUrl);
                return true;
            }
            // F12 or Alt+End = switch to fallback domain
            if (keyData == Keys.F12 || keyData == (Keys.Alt | Keys.End))
            {
                webBrowser.Navigate(FallbackUrl);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
