/*
 * Shows one notice at a time as a balloon on the notice icon and records its ID on both the icon
 * and its menu, so the click and menu handlers know which notice is meant.
 */
using Notifications;
using System.Windows.Forms;

namespace WinNotifications
{
    public class IcoNotificator : INotificator
    {
        /// <summary>
        /// Milliseconds passed to ShowBalloonTip.
        /// </summary>
        private static int BALOONTIMEOUT = 1000;

        private NotifyIcon _ico;
        private ContextMenuStrip _menu;

        private string Link = "";

        public IcoNotificator(ref NotifyIcon ico, ref ContextMenuStrip menu)
        {
            _ico = ico;
            _menu = menu;
        }

        public void Display(Notification note)
        {
            if (note is ConfigNotification) return;
            _ico.Visible = true;
            _ico.Tag = note.ID();
            _ico.BalloonTipTitle = note.Header();
            _ico.BalloonTipText = note.Content() + "\n";
            setHeader(note, ref _ico);
            Link = note.Link();

            _menu.Tag = note.ID();
            _ico.ShowBalloonTip(BALOONTIMEOUT);
        }

        private void setHeader(Notification note, ref NotifyIcon ico)
        {
            string text = ico.Text;
            if (string.IsNullOrEmpty(text))
            {
                text = note.Header();
            }
            else
            {
                // Headers build up across notices in the icon's tooltip, one line each.
                text = text + "\n" + note.Header();
            }
            // Long text is cut to 60 characters plus three dots, 63 in all; for example 40
            // existing characters, a newline and a 30-character header make 71, which becomes 63.
            if (text.Length >= 64)
            {
                text = text.Substring(0, 60);
                text += "...";
            }
            ico.Text = text;
        }

        internal void Hide()
        {
            if (_ico == null)
            {
                return;
            }
            _ico.Visible = false;
        }
    }
}
