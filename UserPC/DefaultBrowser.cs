namespace UserPC
{
    public static class DefaultBrowser
    {
        /// <summary>
        /// The program of the http handler's command, which reads like "C:\...\browser.exe" -url "%1".
        /// A missing key throws, as Rejestr.Read does.
        /// </summary>
        public static string Path
        {
            get
            {
                string command = Rejestr.Read(@"SOFTWARE\Classes\http\shell\open\command", "");
                if (command.StartsWith("\""))
                {
                    return command.Substring(1, command.IndexOf('"', 1) - 1);
                }
                return command.Split(' ')[0];
            }
        }
    }
}
