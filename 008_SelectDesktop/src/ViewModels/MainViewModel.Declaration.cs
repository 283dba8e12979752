using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Ribbon;
using Ninject;
using Omu.ValueInjecter;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Families;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectDesktop.Tools;
using System.Windows;
using System.Windows.Controls;
using Ionic.Zip;
using DevExpress.Xpf.Core;
using SelectConfiguration;
using DevExpress.Xpf.PdfViewer;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel
        : BindableBase, IDesktopProjectSettings
    {
    }
}
