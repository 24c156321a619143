/*
 * Sets up and fills the notice grid as three columns named TOPIC, CONTENT and LINK, the last a
 * link column. Topic and link keep fixed widths, and content takes what is left of the grid width,
 * both at setup and on every resize.
 */
using Notifications;
using System.Windows.Forms;

namespace WinNotifications
{
    public static class GridExtender
    {
        private static int COLUMN_TOPIC_WIDTH = 100;
        private static int COLUMN_LINK_WIDTH = 200;
        private static string COLUMN_TOPIC_NAME = "TOPIC";
        private static string COLUMN_CONTENT_NAME = "CONTENT";
        private static string COLUMN_LINK_NAME = "LINK";

        public static void InitColumns(this DataGridView grid)
        {
            int i = grid.Columns.Add(COLUMN_TOPIC_NAME, COLUMN_TOPIC_NAME);
            grid.Columns[i].Width = COLUMN_TOPIC_WIDTH;
            grid.Columns[i].ReadOnly = true;
            int j = grid.Columns.Add(COLUMN_CONTENT_NAME, COLUMN_CONTENT_NAME);
            grid.Columns[j].ReadOnly = true;
            DataGridViewLinkColumn l = new DataGridViewLinkColumn();
            l.Name = COLUMN_LINK_NAME;
            l.Width = COLUMN_LINK_WIDTH;
            grid.Columns.Add(l);
            // Content width is the grid width minus the other two columns and one pixel per
            // column; with the designer's width of 599 that is 599 - 100 - 200 - 3 = 296.
            grid.Columns[j].Width = grid.Width - grid.Columns[i].Width - l.Width - grid.Columns.Count;
        }

        public static void Insert(this DataGridView grid, Notification note)
        {
            int i = grid.Rows.Add();
            grid.Rows[i].Cells[COLUMN_TOPIC_NAME].Value = note.Header();
            grid.Rows[i].Cells[COLUMN_CONTENT_NAME].Value = note.Content();
            var linkcell = grid.Rows[i].Cells[COLUMN_LINK_NAME];
            linkcell.Value = note.LinkLabel();
            // The cell shows the link label, while its Tag keeps the link that onCellContentClick
            // opens.
            linkcell.Tag = note.Link();
        }

        public static void OnResize(this DataGridView grid)
        {
            int w = grid.Width;
            // Resize can fire before InitColumns, when the grid has no columns to size yet.
            if (grid.ColumnCount == 0)
            {
                return;
            }
            grid.Columns[COLUMN_TOPIC_NAME].Width = COLUMN_TOPIC_WIDTH;
            grid.Columns[COLUMN_LINK_NAME].Width = COLUMN_LINK_WIDTH;
            grid.Columns[COLUMN_CONTENT_NAME].Width = w - grid.Columns[COLUMN_TOPIC_NAME].Width - grid.Columns[COLUMN_LINK_NAME].Width - grid.ColumnCount;
        }
    }
}
