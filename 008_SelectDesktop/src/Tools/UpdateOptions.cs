/*
 * Declares a class holding no state, with an empty public constructor.
 */
using DevExpress.Mvvm;

namespace SelectDesktop.Tools
{
    public class UpdateOptions
    {
        public UpdateOptions()
        {
        }
    }
}
