/*
 * Adds each notice as a grid row, except configuration notices, which ConfigNotificator saves
 * instead.
 */
using Notifications;
using System.Windows.Forms;

namespace WinNotifications
{
    internal class GridNotificator : INotificator
    {
        private DataGridView _grid;

        public GridNotificator(ref DataGridView grid)
        {
            _grid = grid;
        }

        public void Display(Notification note)
        {
            if (note is ConfigNotification) return;
            _grid.Insert(note);
        }
    }
}
