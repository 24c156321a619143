/*
 * Drives the tray program's GUI form end to end. Each test writes Notifications.xml beside the
 * test assembly, builds the form on an STA thread, and reaches private fields and handlers by
 * reflection to tick the balloon timer, click menus and read the grid. Before each test, the
 * constructor deletes the program's key and the http handler key, so no stored state, exclusion or
 * browser carries over from an earlier test.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Notifications;
using WinNotifications;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tray program, run as Program.Main joins it, on notices written into its data file and
    /// with the registry kept in a folder of the test's.
    /// </summary>
    public class NotificationsTests
    {
        /// <summary>
        /// The same path NotisKey uses, so the tests read and clear what the program stores.
        /// </summary>
        static string KEY = @"SOFTWARE\Szansa\Notifications";
        static string DIR = Path.Combine(Path.GetTempPath(), "notifications-tests");

        static NotificationsTests()
        {
            Directory.CreateDirectory(DIR);
            // Mono reads this variable for where its registry lives; it is set in the static
            // constructor so it is in place before any test touches the registry.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(DIR, "registry"));
        }

        public NotificationsTests()
        {
            // Passing false means an absent key, as on the first run, raises no error.
            Registry.LocalMachine.DeleteSubKeyTree(KEY, false);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Classes\http", false);
        }

        static string Note(string id, string element = "Notification", string lang = "en", string link = null)
        {
            // Builds one element in the shape Forum_Notis_mem.Get reads, with every text ending in
            // the id so assertions can tell notices apart; the attributes are single-quoted
            // without escaping, so ids and languages must not contain quotes.
            return "<" + element + " id='" + id + "' lang='" + lang + "'><Header>Header " + id + "</Header><Content>Content " + id
                + "</Content><Link>" + (link ?? "https://example.com/" + id) + "</Link><LinkLabel>Label " + id + "</LinkLabel></" + element + ">";
        }

        static void WriteNotices(params string[] notices)
        {
            // The reader takes only the root's child elements, so the root's name is not checked.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Notifications.xml"), "<Notifications>" + string.Concat(notices) + "</Notifications>");
        }

        /// <summary>
        /// Windows Forms work goes on a thread of its own, with the user's language English.
        /// </summary>
        static void OnUIThread(Action body)
        {
            // An exception on the UI thread would otherwise be lost; it is captured, unwrapped
            // from the TargetInvocationException of reflective calls, and rethrown on the test
            // thread after Join with its original stack trace.
            ExceptionDispatchInfo error = null;
            Thread thread = new Thread(() =>
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                try { body(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e is TargetInvocationException ? e.InnerException : e); }
            });
            // Windows Forms controls need a single-threaded apartment, and it must be set before
            // Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            error?.Throw();
        }

        static T Field<T>(object o, string name)
        {
            // GetField returns null for an unknown name, so a mistyped field name surfaces as a
            // NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static object Call(Type type, object o, string name, params object[] args)
        {
            // Finds a private instance or static method by name; pass null as o for a static one,
            // and expect exceptions from the method to arrive wrapped in
            // TargetInvocationException.
            return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(o, args);
        }

        static void Tick(GUI gui)
        {
            // Runs the timer handler once directly, so a test steps the balloons without waiting
            // for the timer.
            Call(typeof(GUI), gui, "timerOnTick", gui, EventArgs.Empty);
        }

        /// <summary>
        /// Builds and loads the window as Application.Run does; the body ends by closing it, if
        /// nothing else has.
        /// </summary>
        static void WithProgram(Action<GUI> body)
        {
            GUI gui = new GUI();
            try
            {
                gui.Show();
                body(gui);
            }
            finally
            {
                // A body that closes the form through a menu or button leaves it disposed, so
                // Close runs only when it has not.
                if (!gui.IsDisposed) gui.Close();
            }
        }

        static DataGridView Grid(GUI gui)
        {
            return Field<DataGridView>(gui, "_grid");
        }

        [Fact]
        public void StartStoresConfigListsTheLanguagesNoticesAndShowsOneBalloonATick()
        {
            // Only notices 1 and 5 are expected in the grid: 2 is in another language, and the
            // Config and ActiveLic entries are not listed.
            WriteNotices(Note("1"), Note("2", lang: "pl"), "<Config id='3' name='Server' value='localhost'/>", Note("4", "ActiveLic"), Note("5"));
            OnUIThread(() =>
            {
                Type program = typeof(GUI).Assembly.GetType("WinNotifications.Program");
                // The resolve handler is called directly: a request for UserPC is expected to
                // return that assembly, and one for the resources assembly to return null.
                Assembly userPC = (Assembly)Call(program, null, "Library_AssemblyResolve", null, new ResolveEventArgs("UserPC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
                Assert.Equal("UserPC", userPC.GetName().Name);
                Assert.Null(Call(program, null, "Library_AssemblyResolve", null, new ResolveEventArgs("WinNotifications.resources, Version=1.0.0.0, Culture=en-US, PublicKeyToken=null")));

                WithProgram(gui =>
                {
                    // Once the window is shown, the Config entry's value is expected to be stored
                    // under its name in the program's key.
                    Assert.Equal("localhost", Registry.LocalMachine.OpenSubKey(KEY).GetValue("Server"));
                    Assert.Equal(new[] { "Header 1", "Header 5" }, Grid(gui).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                    // The content column takes what the topic (100) and link (200) columns leave.
                    Assert.Equal(Grid(gui).Width - 100 - 200 - 3, Grid(gui).Columns[1].Width);
                    // The caption reads Close under the English culture that OnUIThread sets.
                    Assert.Equal("Close", Field<Button>(gui, "OK").Text);

                    NotifyIcon ico = Field<NotifyIcon>(gui, "_ico");
                    // The first tick is expected to show notice 1's balloon; after the second tick
                    // the tag reads 2, and two more ticks leave it there with the icon hidden.
                    Tick(gui);
                    Assert.Equal("1", ico.Tag);
                    Assert.Equal("Header 1", ico.BalloonTipTitle);
                    Tick(gui);
                    Assert.Equal("2", ico.Tag);
                    Tick(gui);
                    Tick(gui);
                    Assert.Equal("2", ico.Tag);
                    Assert.False(ico.Visible);
                });
            });
        }

        [Fact]
        public void MainMenuShowsTheWindowDisablesNoticesForLaterStartsAndCloses()
        {
            WriteNotices(Note("1"));
            OnUIThread(() => WithProgram(gui =>
            {
                ContextMenuStrip menu = Field<ContextMenuStrip>(gui, "_mainMenu");
                Assert.Equal("Show notifications", menu.Items["iShowMore"].Text);
                menu.Items["iShowMore"].PerformClick();
                Assert.Equal(FormWindowState.Normal, gui.WindowState);
                Assert.Equal(1, gui.Opacity);
                // iDisable is expected to store the Disabled state and close the form, which the
                // check after the thread ends reads back from the registry.
                menu.Items["iDisable"].PerformClick();
                Assert.True(gui.IsDisposed);
            }));
            Assert.Equal(DisableNotifications.States.Disabled, DisableNotifications.State);
            // A later start, after that exit, as a new run of the program.
            OnUIThread(() => WithProgram(gui =>
            {
                // With Disabled stored, the new form lists nothing, though Notifications.xml still
                // holds a notice.
                Assert.Equal(0, Grid(gui).Rows.Count);
                Field<ContextMenuStrip>(gui, "_mainMenu").Items["iClose"].PerformClick();
                Assert.True(gui.IsDisposed);
            }));
        }

        [Fact]
        public void WindowOpensSettingsAndOkCloses()
        {
            WriteNotices(Note("1"));
            OnUIThread(() => WithProgram(gui =>
            {
                Form opened = null;
                // The settings click is expected not to return while the dialog is open, so a
                // timer on the same thread finds the dialog after 200 ms and closes it, which lets
                // PerformClick return with opened set.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    opened = Application.OpenForms.OfType<Settings_dlg>().FirstOrDefault();
                    opened?.Close();
                };
                timer.Start();
                Field<Button>(gui, "_settings_btn").PerformClick();
                Assert.NotNull(opened);
                Assert.Equal("Settings", opened.Text);

                // OK is expected to close the form, leaving it disposed.
                Field<Button>(gui, "OK").PerformClick();
                Assert.True(gui.IsDisposed);
            }));
        }

        [Fact]
        public void SettingsCheckBoxShowsAndStoresTheStateAtOnce()
        {
            OnUIThread(() =>
            {
                // The constructor deleted the key, so the first dialog is expected to open
                // checked; each change of the box stores the state at once, with no OK, and the
                // second dialog reads that stored Disabled state.
                Settings_dlg dlg = new Settings_dlg();
                dlg.Show();
                CheckBox check = Field<CheckBox>(dlg, "_IsEnabled_check");
                Assert.True(check.Checked);
                check.Checked = false;
                Assert.Equal(DisableNotifications.States.Disabled, DisableNotifications.State);
                dlg.Close();

                dlg = new Settings_dlg();
                dlg.Show();
                check = Field<CheckBox>(dlg, "_IsEnabled_check");
                Assert.False(check.Checked);
                check.Checked = true;
                Assert.Equal(DisableNotifications.States.Enabled, DisableNotifications.State);
                dlg.Close();
            });
        }

        [Fact]
        public void OnlyAnHttpLinkCellReachesTheShell()
        {
            WriteNotices(Note("1"), Note("2", link: "file:///etc/passwd"));
            OnUIThread(() => WithProgram(gui =>
            {
                MethodInfo click = typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance);
                // Column 2 holds the link, and row 1 is notice 2, whose non-http link is expected
                // to be dropped without reaching the shell, so this call does not throw.
                click.Invoke(Grid(gui), new object[] { new DataGridViewCellEventArgs(2, 1) });
                // Debian's Mono 6.8 runs no handler for a URL, so its shell's refusal shows that the
                // link reached it.
                TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => click.Invoke(Grid(gui), new object[] { new DataGridViewCellEventArgs(2, 0) }));
                Assert.IsType<Win32Exception>(e.InnerException);
            }));
        }

        [Fact]
        public void ClickedBalloonOpensItsLinkInTheDefaultBrowser()
        {
            string opened = Path.Combine(DIR, "opened");
            string browser = Path.Combine(DIR, "browser");
            File.Delete(opened);
            // A shell script takes the browser's place: it writes its first argument to the opened
            // file, so the test sees which URL was passed.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            // The script must be executable for a process start to run it.
            Process.Start("chmod", "+x " + browser).WaitForExit();
            WriteNotices(Note("1"));
            OnUIThread(() => WithProgram(gui =>
            {
                NotifyIcon ico = Field<NotifyIcon>(gui, "_ico");
                Tick(gui);
                // With no browser registered nothing opens.
                Call(typeof(GUI), gui, "onBaloonTipClicked", ico, EventArgs.Empty);

                RegistryKey command = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Classes\http\shell\open\command");
                // DefaultBrowser.Path cuts the quoted program path out of this command; the
                // expected file contents show that the script receives the URL alone as its first
                // argument, not the -url arguments written here.
                command.SetValue("", "\"" + browser + "\" -url \"%1\"");
                command.Close();
                Call(typeof(GUI), gui, "onBaloonTipClicked", ico, EventArgs.Empty);
            }));
            // The browser runs as its own process, so the test polls up to five seconds for the
            // file, then waits 100 ms more for the script to finish writing.
            for (int i = 0; i < 50 && !File.Exists(opened); i++) Thread.Sleep(100);
            Thread.Sleep(100);
            Assert.Equal("https://example.com/1\n", File.ReadAllText(opened));
        }

        [Fact]
        public void NoticeMenuDisablesOneNoticePinsItAndDisablesAll()
        {
            WriteNotices(Note("1"), Note("2"), Note("3"));
            OnUIThread(() => WithProgram(gui =>
            {
                NotifyIcon ico = Field<NotifyIcon>(gui, "_ico");
                ContextMenuStrip menu = Field<ContextMenuStrip>(gui, "_menu");
                // The balloon's right-click menu is _menu, apart from _mainMenu, and the clicks
                // below reach its three items by index.
                Assert.Same(menu, ico.ContextMenuStrip);
                Assert.Equal(new[] { "Disable this notification", "Disable all notifications", "Pin this notification" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));

                Tick(gui);
                ToolStripMenuItem pin = (ToolStripMenuItem)menu.Items[2];
                // Pinning is expected to keep the current notice: the next tick leaves tag 1 with
                // the icon visible, and after unpinning the tick moves on to 2.
                pin.PerformClick();
                Assert.True(pin.Checked);
                Tick(gui);
                Assert.Equal("1", ico.Tag);
                Assert.True(ico.Visible);
                pin.PerformClick();
                Assert.False(pin.Checked);
                Tick(gui);
                Assert.Equal("2", ico.Tag);

                menu.Items[0].PerformClick();
                // Disabling one notice stores its ID in the exclusions, which a fresh
                // NotificationsToDisplay reads, leaving 1 and 3.
                Assert.Equal(new[] { "1", "3" }, new NotificationsToDisplay().Select(n => n.ID()));

                // Disable all is expected to store Disabled and close the form, after which a
                // fresh NotificationsToDisplay holds no notices.
                menu.Items[1].PerformClick();
                Assert.True(gui.IsDisposed);
                Assert.Equal(DisableNotifications.States.Disabled, DisableNotifications.State);
                Assert.Empty(new NotificationsToDisplay());
            }));
        }
    }
}
