/*
 * Passes notices on to every registered notificator, dropping ActiveLic_Noti notices before any of
 * them sees one. The parameterless Display walks the set given to SetNotifications, which must be
 * called first, and forwards only notices whose language matches the current culture's two-letter
 * code.
 */
using Notifications;
using System.Collections.Generic;
using UserPC;


namespace WinNotifications
{
    public class CNotis_GUI : Notis_GUI
    {
        private List<INotificator> _notificators = new List<INotificator>();

        private Notis _notis;
        public void SetNotifications(Notis notis)
        {
            _notis = notis;
        }
        public void AddNotificator(INotificator n)
        {
            _notificators.Add(n);
        }

        public void Display(Notification note)
        {
            if (note is ActiveLic_Noti) return;
            foreach (var i in _notificators)
            {
                i.Display(note);
            }
        }

        public void Display()
        {
            System.Globalization.CultureInfo info;
            foreach (var note in _notis)
            {
                info = System.Globalization.CultureInfo.CurrentCulture;
                if (note.IsLanguage(info.TwoLetterISOLanguageName))
                {
                    Display(note);
                }
            }
        }
    }
}
