/*
 * Lets the user switch notices on or off: the checkbox shows DisableNotifications.State, checked
 * meaning Enabled, and each change by the user writes the new state back at once.
 */
using System;
using System.Windows.Forms;
using Notifications;

namespace WinNotifications
{
    public partial class Settings_dlg : Form
    {
        public Settings_dlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set during onLoad so that setting Checked in initIsDisabled, which raises
        /// CheckedChanged, does not write the state it has just read back to DisableNotifications.
        /// </summary>
        private bool _isInitializing = false;

        private void onDisabledChange(object sender, EventArgs e)
        {
            if (_isInitializing) return;
            CheckBox cb = (CheckBox)sender;
            if (cb.Checked)
            {
                DisableNotifications.State = DisableNotifications.States.Enabled;
                return;
            }
            DisableNotifications.State = DisableNotifications.States.Disabled;
        }

        private void onLoad(object sender, EventArgs e)
        {
            _isInitializing = true;
            initLabels();
            initIsDisabled();
            _isInitializing = false;
        }

        private void initIsDisabled()
        {
            if (DisableNotifications.State == DisableNotifications.States.Enabled)
            {
                _IsEnabled_check.Checked = true;
                return;
            }
            _IsEnabled_check.Checked = false;
        }

        private void initLabels()
        {
            Text = Txt.Get("IDS_Settings");
            _close_btn.Text = Txt.Get("IDS_Close");
            _IsEnabled_check.Text = Txt.Get("IDS_IsEnabled");
        }

        private void _close_btn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
