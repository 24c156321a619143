/*
 * Saves configuration notices through ConfigNotificationWriter and ignores every other kind. Run
 * feeds it the notices returned by Forum_Notis_mem.Get(), and a SystemException while saving is
 * swallowed, so one notice that fails does not stop the rest.
 */
using Notifications;
using System;

namespace WinNotifications
{
    public class ConfigNotificator : INotificator
    {
        public void Display(Notification note)
        {
            if (!(note is ConfigNotification))
            {
                return;
            }
            try
            {
                ConfigNotification cfgNote = (ConfigNotification)note;
                if (cfgNote == null)
                {
                    return;
                }
                ConfigNotificationWriter writer = new ConfigNotificationWriter(cfgNote);
                writer.Save();
            }
            catch (SystemException) { }
        }

        internal void Run()
        {
            Forum_Notis notis = Forum_Notis_mem.Get();
            foreach (Notification Note in notis)
            {
                Display(Note);
            }
        }
    }
}
