namespace Notifications
{
    /// <summary>
    /// What a notice shows: its header, content and link, in one language.
    /// </summary>
    public class Notification
    {
        private string _id;
        private string _language;
        private string _header;
        private string _content;
        private string _link;
        private string _linkLabel;

        public Notification(string id, string language, string header, string content, string link, string linkLabel)
        {
            _id = id;
            _language = language;
            _header = header;
            _content = content;
            _link = link;
            _linkLabel = linkLabel;
        }

        public string ID()
        {
            return _id;
        }

        public string Header()
        {
            return _header;
        }

        public string Content()
        {
            return _content;
        }

        public string Link()
        {
            return _link;
        }

        public string LinkLabel()
        {
            return _linkLabel;
        }

        /// <summary>
        /// Compares with a two-letter code such as "en", in any case.
        /// </summary>
        public bool IsLanguage(string language)
        {
            return string.Equals(_language, language, System.StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// A notice known by its ID alone.
    /// </summary>
    public class RegistredNotification : Notification
    {
        public RegistredNotification(string id)
            : base(id, "", "", "", "", "")
        {
        }
    }

    /// <summary>
    /// A notice that carries a setting, stored by ConfigNotificationWriter and never shown.
    /// </summary>
    public class ConfigNotification : Notification
    {
        private string _name;
        private string _value;

        public ConfigNotification(string id, string language, string name, string value)
            : base(id, language, "", "", "", "")
        {
            _name = name;
            _value = value;
        }

        public string Name()
        {
            return _name;
        }

        public string Value()
        {
            return _value;
        }
    }

    /// <summary>
    /// A notice about the active licence; the program reads it but never shows it.
    /// </summary>
    public class ActiveLic_Noti : Notification
    {
        public ActiveLic_Noti(string id, string language, string header, string content, string link, string linkLabel)
            : base(id, language, header, content, link, linkLabel)
        {
        }
    }
}
