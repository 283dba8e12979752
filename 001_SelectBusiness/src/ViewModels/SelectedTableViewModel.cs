/*
 * Identifies a chosen table by id together with the measurement units it is shown in, and is
 * marked serializable.
 */
using SelectBusiness.SelectObjects;
using System;

namespace SelectBusiness.ViewModels
{
    [Serializable]
    public class SelectedTableViewModel : ViewModelBase
    {
        public MeasurementUnits Units { get; set; }
        public Guid SelectedTableId { get; set; }
    }
}
