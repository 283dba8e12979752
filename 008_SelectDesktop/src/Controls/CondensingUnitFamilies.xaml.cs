/*
 * InitializeComponent builds the XAML view, and a parent supplies the MainViewModel by setting or
 * binding ViewModel.
 */
namespace SelectDesktop.Controls
{
using SelectDesktop.ViewModels;
using System.Windows;
using System.Windows.Controls;

public partial class CondensingUnitFamilies : UserControl
{
public MainViewModel ViewModel
{
get { return GetValue(ViewModelProperty) as MainViewModel; }
set { SetValue(ViewModelProperty, value); }
}

public CondensingUnitFamilies()
{
InitializeComponent();
}

/// <summary>
/// Registered with no default, so ViewModel reads null until something is assigned.
/// </summary>
public static readonly DependencyProperty ViewModelProperty =
DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(CondensingUnitFamilies));
}
}
