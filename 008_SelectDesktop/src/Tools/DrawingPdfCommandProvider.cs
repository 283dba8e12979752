/*
 * Extends the DevExpress PDF viewer command provider with one extra bindable command.
 */
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.PdfViewer;
using SelectDesktop.Properties;

namespace SelectDesktop.Tools
{
    public class DrawingPdfCommandProvider : PdfCommandProvider
    {
        private ICommand _myVoidCommand;

        public ICommand MyVoidCommand
        {
            get
            {
                // Created on first read and then kept, so every binding gets the same command
                // instance.
                if (_myVoidCommand == null)
                {
                    _myVoidCommand = new DelegateCommand(SomeMethod);
                }

                return _myVoidCommand;
            }
        }

        private void SomeMethod()
        {
            
        }
    }
}
