/*
 * Starts the window after hooking assembly resolution, so the Library, License and UserPC
 * assemblies load from resources embedded in this executable. Library and License each come in an
 * x86 and an x64 build chosen by the process bitness, while UserPC has a single build.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Notifications;

namespace WinNotifications
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Registered before GUI is created, so references from GUI to those libraries resolve
            // through this handler.
            AppDomain.CurrentDomain.AssemblyResolve += Library_AssemblyResolve;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Run the application
            Application.Run(new GUI());
        }

        private static Assembly Library_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            // The requested name is the full display name; the text before the first comma is the
            // simple name matched below.
            string[] components = args.Name.Split(",".ToCharArray());
            string libName = components[0];

            string platform = GetBuildTarget();
            string folder = "WinNotifications.";

            Assembly assembly = Assembly.GetExecutingAssembly();

            switch (libName)
            {
                case ("Library"):
                    {
                        // In a 64-bit process this reads the resource
                        // WinNotifications.Library_x64.dll.
                        using (Stream stream = assembly.GetManifestResourceStream(folder + "Library_" + platform + ".dll"))
                        {
                            return Loadstream(stream);
                        }
                    }
                case ("License"):
                    {
                        using (Stream stream = assembly.GetManifestResourceStream(folder + "License_" + platform + ".dll"))
                        {
                            return Loadstream(stream);
                        }
                    }
                case ("UserPC"):
                    {
                        using (Stream stream = assembly.GetManifestResourceStream(folder + "UserPC.dll"))
                        {
                            return Loadstream(stream);
                        }
                    }
                default: { break; }
            }
            // Any other name, such as a satellite resource assembly, is not served here.
            return null;
        }

        private static Assembly Loadstream(Stream stream)
        {
            // The whole resource is read into memory and the assembly is loaded from those bytes.
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return Assembly.Load(buffer);
        }

        private static string GetBuildTarget()
        {
            if (System.Environment.Is64BitProcess)
            {
                return "x64";
            }
            return "x86";
        }
    }
}
