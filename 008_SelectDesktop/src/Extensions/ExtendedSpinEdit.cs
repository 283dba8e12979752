using DevExpress.Xpf.Editors;

namespace SelectDesktop.Extensions
{
    /// <summary>
    /// Spin editor of the conditions and cycle diagrams.
    /// </summary>
    public class ExtendedSpinEdit : SpinEdit
    {
    }
}
