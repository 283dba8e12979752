using System.Windows.Controls;

namespace SelectDesktop.Extensions
{
    /// <summary>
    /// Button of the lists and dialogs; its Tag carries the item the button acts on.
    /// </summary>
    public class ExtendedButton : Button
    {
    }
}
