/*
 * Writes a per-user browser emulation setting for this executable, then runs the main window. The
 * setting is written before the form and its browser control exist.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace IxsaNix
{
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Set registry key for IE emulation (modern IE mode)
            SetWebBrowserFeatureControl();

            Application.Run(new MainForm());
        }

        private static void SetWebBrowserFeatureControl()
        {
            try
            {
                // The value name is only the executable's file name, so another copy with the same
                // file name shares this setting.
                string appName = System.IO.Path.GetFileName(Application.ExecutablePath);
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
                {
                    if (key != null)
                    {
                        key.SetValue(appName, 11001, RegistryValueKind.DWord); // IE11 Edge mode
                    }
                }
            }
            catch { /* silently ignore registry errors */ }
        }
    }
}
