using System.Windows.Forms;

namespace R744Booster.Utilities
{
    /// <summary>
    /// Shows a cursor (e.g. the wait cursor while calculating) over a form.
    /// </summary>
    public class CursorManager
    {
        public void Set(Control control, Cursor cursor)
        {
            control.Cursor = cursor;
            Cursor.Current = cursor;
        }
    }
}
