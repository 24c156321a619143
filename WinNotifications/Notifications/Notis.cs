using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Notifications
{
    public interface INotificator
    {
        void Display(Notification note);
    }

    public interface Notis_GUI
    {
        void SetNotifications(Notis notis);
        void AddNotificator(INotificator n);
        void Display(Notification note);
        void Display();
    }

    /// <summary>
    /// A set of notices, in the order they were added.
    /// </summary>
    public class Notis : IEnumerable<Notification>
    {
        protected List<Notification> _notis = new List<Notification>();

        /// <summary>
        /// Null when no notice has this ID.
        /// </summary>
        public Notification GetByID(string id)
        {
            return _notis.Find(note => note.ID() == id);
        }

        public IEnumerator<Notification> GetEnumerator()
        {
            return _notis.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Forum_Notis : Notis
    {
        internal void Add(Notification note)
        {
            _notis.Add(note);
        }
    }

    /// <summary>
    /// The forum's notices as stored in Notifications.xml beside the program.
    /// </summary>
    public static class Forum_Notis_mem
    {
        private static string FILE = "Notifications.xml";

        /// <summary>
        /// Each element is one notice: Notification, Config or ActiveLic, with its ID and
        /// language as attributes.
        /// </summary>
        public static Forum_Notis Get()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, FILE));

            Forum_Notis notis = new Forum_Notis();
            foreach (XmlElement node in doc.DocumentElement.SelectNodes("*"))
            {
                string id = node.GetAttribute("id");
                string lang = node.GetAttribute("lang");
                if (node.Name.Equals("Config"))
                {
                    notis.Add(new ConfigNotification(id, lang, node.GetAttribute("name"), node.GetAttribute("value")));
                    continue;
                }
                string header = node["Header"].InnerText;
                string content = node["Content"].InnerText;
                string link = node["Link"].InnerText;
                string linkLabel = node["LinkLabel"].InnerText;
                if (node.Name.Equals("ActiveLic"))
                {
                    notis.Add(new ActiveLic_Noti(id, lang, header, content, link, linkLabel));
                    continue;
                }
                notis.Add(new Notification(id, lang, header, content, link, linkLabel));
            }
            return notis;
        }
    }

    /// <summary>
    /// The stored notices less the excluded ones; none while notices are disabled.
    /// </summary>
    public class NotificationsToDisplay : Notis
    {
        public NotificationsToDisplay()
        {
            if (DisableNotifications.State == DisableNotifications.States.Disabled)
            {
                return;
            }
            foreach (Notification note in Forum_Notis_mem.Get())
            {
                if (!ExcludedNotifications.Contains(note))
                {
                    _notis.Add(note);
                }
            }
        }
    }
}
