/*
 * Builds the notice icon's menu with three items: disable this notice, disable all notices, and
 * pin. The handlers learn which notice is meant from the menu's Tag, which IcoNotificator sets to
 * the shown notice's ID, and the pin item's checked state is what GUI's timer reads through
 * IsPinned.
 */
using Notifications;
using System;
using System.Windows.Forms;

namespace WinNotifications
{
    public static class TrayMenuExtender
    {
        public static void InitAgentItems(this ContextMenuStrip menu)
        {
            menu.addDisableThis();
            menu.AddDisableAll();
            menu.AddPinThis();
        }

        private static void addDisableThis(this ContextMenuStrip menu)
        {
            ToolStripItem i = new ToolStripMenuItem();
            i.Text = Txt.Get("IDS_DisableNotification");
            i.Click += onClickDisable;
            menu.Items.Add(i);
        }

        private static void AddDisableAll(this ContextMenuStrip menu)
        {
            ToolStripItem i = new ToolStripMenuItem();
            i.Text = Txt.Get("IDS_DisableAllNotifications");
            i.Click += onClickDisableAll;
            menu.Items.Add(i);
        }

        /// <summary>
        /// Name under which IsPinned finds the pin item again.
        /// </summary>
        private static string PIN_NAME = "iPin";

        private static void AddPinThis(this ContextMenuStrip menu)
        {
            ToolStripItem i = new ToolStripMenuItem();
            i.Name = PIN_NAME;
            i.Text = Txt.Get("IDS_PinNotification");
            i.Click += onClickPin;
            menu.Items.Add(i);
        }

        private static void onClickDisable(Object Sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)Sender;
            // The item's Owner is the menu whose Tag holds the ID of the notice shown.
            ToolStrip menu = item.Owner;
            string id = menu.Tag.ToString();
            // A RegistredNotification built from the ID alone is what gets added to
            // ExcludedNotifications.
            Notification note = new RegistredNotification(id);
            ExcludedNotifications.Add(note);
        }

        /// <summary>
        /// Does what the main menu's Disable does: stores the disabled state, then exits.
        /// </summary>
        private static void onClickDisableAll(Object Sender, EventArgs e)
        {
            DisableNotifications.State = DisableNotifications.States.Disabled;
            Application.Exit();
        }

        /// <summary>
        /// Pins the notice shown, or releases it when it is pinned already.
        /// </summary>
        private static void onClickPin(Object Sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)Sender;
            item.Checked = !item.Checked;
        }

        public static bool IsPinned(this ContextMenuStrip menu)
        {
            // Looks the item up by name, so this needs InitAgentItems to have run on the same
            // menu.
            return ((ToolStripMenuItem)menu.Items[PIN_NAME]).Checked;
        }
    }
}
