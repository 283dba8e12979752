/*
 * Links a selected table's id to the measurement units it uses. The class is marked Serializable
 * so that instances can go through .NET runtime serialization. The id defaults to Guid.Empty.
 */
using SelectBusiness.SelectObjects;
using System;

namespace SelectBusiness.ViewModels
{
    [Serializable()]
    public class SelectedTableViewModel : ViewModelBase
    {
        #region Properties
        public MeasurementUnits Units { get; set; }
        public Guid SelectedTableId { get; set; }
        #endregion

        #region Constructor
        public SelectedTableViewModel() { }
        #endregion
    }
}
