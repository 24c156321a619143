/*
 * Main window of the tray application, which starts hidden and is reached mainly through two tray
 * icons. The constructor wires the notificators: the grid one is registered with CNotis_GUI,
 * configuration notices are saved at once, and the icon one is kept apart for the timer. On load
 * the notices are read once, the matching ones fill the grid, and an enumerator over the whole set
 * is kept for the timer. Each timer tick then shows the next notice as a balloon, and the menu
 * items show the window, disable all notices or exit.
 */
using Notifications;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using UserPC;

namespace WinNotifications
{
    public partial class GUI : Form
    {
        // object
        private CNotis_GUI _ngui = null;
        private IcoNotificator _nIco;
        private GridNotificator _nGrid;
        private ConfigNotificator _nCFG;

        // iterator
        private IEnumerator<Notification> _iterator;

        // notification
        Notis _notifications;

        public GUI()
        {
            InitializeComponent();
            _ngui = new CNotis_GUI();
            _nGrid = new GridNotificator(ref _grid);
            _ngui.AddNotificator(_nGrid);
            // Must run before OnLoad inserts rows, since Insert finds its cells by the column
            // names created here.
            _grid.InitColumns();
            _nCFG = new ConfigNotificator();
            // Configuration notices from Forum_Notis_mem are saved here, during construction,
            // independently of the set loaded in OnLoad.
            _nCFG.Run();
            // The notice icon's menu; its handlers read the notice's ID from the menu's Tag.
            _menu.InitAgentItems();
            _ico.ContextMenuStrip = _menu;
            // Not added to _ngui, so balloons come only from timerOnTick, one notice per tick.
            _nIco = new IcoNotificator(ref _ico, ref _menu);
            initLabels();
            FormClosing += OnClosing;
        }

        /// <summary>
        /// Under Mono a NotifyIcon disposed while visible can show itself again and then hang the
        /// exit in its finalizer, so the icons are hidden first.
        /// </summary>
        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            mainIco.Visible = false;
            _ico.Visible = false;
        }

        private void initLabels()
        {
            OK.Text = Txt.Get("IDS_Close");
            Text = Txt.Get("IDS_DialogLabel");
            _settings_btn.Text = Txt.Get("IDS_Settings");
            // Items are found by the Name values the designer gave them.
            _mainMenu.Items["iShowMore"].Text = Txt.Get("IDS_DisplayNotificationWindow");
            _mainMenu.Items["iDisable"].Text = Txt.Get("IDS_DisableAllNotifications");
            _mainMenu.Items["iClose"].Text = Txt.Get("IDS_Close");
        }

        public void SetNotifications(Notis notis)
        {
            _ngui.SetNotifications(notis);
        }
        
        private void OK_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Mono raises Load again whenever ShowInTaskbar recreates the handle; the notices are
            // loaded once.
            if (_notifications != null)
            {
                return;
            }
            _notifications = new NotificationsToDisplay();

            _ngui.SetNotifications(_notifications);
            _ngui.Display();
            // Unlike Display, which filters by language, the timer walks every notice in the set.
            _iterator = _notifications.GetEnumerator();
            // The window stays out of sight until the main icon's menu calls ShowWindow.
            HideWindow();
        }

        private void MainMenuOnClickShow(object sender, EventArgs e)
        {
            ShowWindow();
        }

        private void HideWindow()
        {
            WindowState = FormWindowState.Minimized;
            Opacity = 0;
            ShowInTaskbar = false;
        }

        private void ShowWindow()
        {
            WindowState = FormWindowState.Normal;
            Opacity = 1;
            ShowInTaskbar = true;
        }

        private void MainMenuOnClickClose(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void onGridResize(object sender, EventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            grid.OnResize();
        }

        private void onCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 2 is the link column, the third one added by InitColumns; its cell Tag holds
            // the notice's link, set by Insert.
            if (e.ColumnIndex == 2)
            {
                DataGridView grid = (DataGridView)sender;
                string link = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag.ToString();
                Uri uri;
                if (!tryGetWebUri(link, out uri))
                {
                    return;
                }
                ProcessStartInfo sInfo = new ProcessStartInfo(uri.AbsoluteUri);
                Process.Start(sInfo);
            }
        }

        /// <summary>
        /// Accepts only absolute http or https links after trimming; a file or ftp link parses as
        /// absolute but is refused, so nothing else is handed to Process.Start.
        /// </summary>
        private static bool tryGetWebUri(string link, out Uri uri)
        {
            uri = null;
            if (string.IsNullOrWhiteSpace(link)) return false;
            if (!Uri.TryCreate(link.Trim(), UriKind.Absolute, out uri)) return false;
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }

        private void timerOnTick(object sender, EventArgs e)
        {
            if(_iterator == null)
            {
                return;
            }
            // A pinned notice keeps its icon, and the cycle waits until it is released.
            if (_menu.IsPinned())
            {
                return;
            }
            // The previous notice's icon is hidden first, so once the enumerator is exhausted the
            // icon stays hidden and later ticks show nothing.
            _nIco.Hide();
            try
            {
                if (!_iterator.MoveNext())
                {
                    return;
                }
                Notification note = _iterator.Current;
                // License notices are skipped, leaving the icon hidden for this tick, just as
                // CNotis_GUI keeps them out of the grid.
                if (note is ActiveLic_Noti)
                {
                    return;
                }
                _nIco.Display(note);
            }
            catch (Exception) { }
        }

        private void onBaloonTipClicked(object sender, EventArgs e)
        { 
            NotifyIcon ico = (NotifyIcon)sender;
            // The icon's Tag holds the ID that IcoNotificator.Display stored for the notice shown.
            ico.GoToLink(_notifications.GetByID(ico.Tag.ToString()));
        }
    

        private void MainMenuOnClickDisable(object sender, EventArgs e)
        {
            SetDisabled();
        }

        private void SetDisabled()
        {
            DisableNotifications.State = DisableNotifications.States.Disabled;
            Application.Exit();
        }

        private void _settings_btn_Click(object sender, EventArgs e)
        {
            Settings_dlg dlg = new Settings_dlg();
            dlg.ShowDialog();
            // The dialog is disposed here because a form shown with ShowDialog is not disposed
            // when it closes.
            dlg.Dispose();
        }
    }
}
