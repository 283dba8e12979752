/*
 * Pairs a display name with a set of measurement units.
 */
using SelectBusiness.SelectObjects;
using System;

namespace SelectBusiness.ViewModels {
 public class MeasurementUnitViewModel : ViewModelBase {
  public String DisplayName { get; set; }
  public MeasurementUnits Units { get; set; }
 }
}
