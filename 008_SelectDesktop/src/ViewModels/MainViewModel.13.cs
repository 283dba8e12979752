using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Ribbon;
using Ninject;
using Omu.ValueInjecter;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Families;
using SelectBusiness.Comparers;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.Services.Serialization;
using SelectBusiness.Tools;
using SelectBusiness.ViewModels;
using SelectDesktop.Services;
using SelectDesktop.Tools;
using SelectDesktop.Views;
using System.Windows;
using System.Windows.Controls;
using Ionic.Zip;
using DevExpress.Xpf.Core;
using SelectConfiguration;
using SelectDesktop.Tools.ScreenRecognitions;
using SelectDesktop.Validations;
using SelectBusiness.Abstract.Validation;
using SelectBusiness.Validations;
using SelectBusiness.Services;
using SelectBusiness.ViewModels.PipingCalculations.Factories;
using SelectBusiness.ViewModels.PipingCalculations;
using DevExpress.Xpf.PdfViewer;
using SelectBusiness.ViewModels.ProductFilter;
using SelectBusiness.Enums;
using SelectBusiness.ViewModels.PressureDropCorrection;
using SelectBusiness.Entity;
using SelectDesktop.Resources;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel
        : BindableBase, IDesktopProjectSettings
    {
    }
}
