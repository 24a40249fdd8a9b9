/*
 * Lets a caller redirect the shared data folder; while unset or null it falls back to
 * Application.CommonAppDataPath.
 */
using System.Windows.Forms;

namespace Mars.Common
{
    public static class AppInfo
    {
        private static string commonDataDir;

        public static string CommonDataDir
        {
            get { return commonDataDir ?? Application.CommonAppDataPath; }
            set { commonDataDir = value; }
        }
    }
}
