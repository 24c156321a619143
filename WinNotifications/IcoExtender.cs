/*
 * Opens a notice's link from its balloon by starting the browser at UserPC.DefaultBrowser.Path
 * with the URL as its argument. Empty links and any that are not absolute http or https are
 * ignored, and a SystemException from the launch is swallowed.
 */
using Notifications;
using System;
using System.Windows.Forms;

namespace WinNotifications
{
    public static class IcoExtender
    {
        public static void GoToLink(this NotifyIcon ico, Notification note)
        {
            string link = note.Link();
            if (string.IsNullOrWhiteSpace(link)) return;
            Uri uri;
            if (!tryGetWebUri(link, out uri)) return;
            try
            {
                System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo(UserPC.DefaultBrowser.Path);
                sInfo.Arguments = uri.AbsoluteUri;
                System.Diagnostics.Process.Start(sInfo);
            }
            catch (SystemException)
            {
                return;
            }
        }

        private static bool tryGetWebUri(string link, out Uri uri)
        {
            // Has no null check of its own; GoToLink has already refused a null or blank link.
            if (!Uri.TryCreate(link.Trim(), UriKind.Absolute, out uri)) return false;
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }
    }
}
