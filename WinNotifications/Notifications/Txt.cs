namespace Notifications
{
    public static class Txt
    {
        /// <summary>
        /// The label for a key, from the program's resources.
        /// </summary>
        public static string Get(string key)
        {
            return WinNotifications.Properties.Resources.ResourceManager.GetString(key);
        }
    }
}
