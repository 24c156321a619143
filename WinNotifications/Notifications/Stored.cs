using Microsoft.Win32;
using UserPC;

namespace Notifications
{
    /// <summary>
    /// The program's key under HKEY_LOCAL_MACHINE. No installer makes it, so it is created when
    /// missing.
    /// </summary>
    internal static class NotisKey
    {
        private static string PATH = @"SOFTWARE\Szansa\Notifications";

        internal static string Path
        {
            get
            {
                Registry.LocalMachine.CreateSubKey(PATH).Close();
                return PATH;
            }
        }
    }

    public static class DisableNotifications
    {
        public enum States
        {
            Enabled,
            Disabled
        }

        /// <summary>
        /// Enabled until something stores another state.
        /// </summary>
        public static States State
        {
            get
            {
                if (States.Disabled.ToString().Equals(Rejestr.Read(NotisKey.Path, "State")))
                {
                    return States.Disabled;
                }
                return States.Enabled;
            }
            set
            {
                Rejestr.Save(NotisKey.Path, "State", value.ToString());
            }
        }
    }

    /// <summary>
    /// The IDs of the notices left out, each followed by a separator.
    /// </summary>
    public static class ExcludedNotifications
    {
        private static string VALUE = "Excluded";
        private static char SEPARATOR = ';';

        public static void Add(Notification note)
        {
            Rejestr.Append(NotisKey.Path, VALUE, note.ID() + SEPARATOR);
        }

        public static bool Contains(Notification note)
        {
            string ids = Rejestr.Read(NotisKey.Path, VALUE) ?? "";
            return System.Array.IndexOf(ids.Split(SEPARATOR), note.ID()) >= 0;
        }
    }

    /// <summary>
    /// Stores a config notice's value under its name in the program's key.
    /// </summary>
    public class ConfigNotificationWriter
    {
        private ConfigNotification _note;

        public ConfigNotificationWriter(ConfigNotification note)
        {
            _note = note;
        }

        public void Save()
        {
            Rejestr.Save(NotisKey.Path, _note.Name(), _note.Value());
        }
    }
}
