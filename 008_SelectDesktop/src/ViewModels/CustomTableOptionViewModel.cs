/*
 * One entry in the custom-table picker: either the standard table (IsCustom false, no CustomTable)
 * or a user table. IsNotSelected is the inverse of IsSelected, and no property notifies changes.
 */
using SelectBusiness.ViewModels;
using System;

namespace SelectDesktop.ViewModels
{
    public class CustomTableOptionViewModel
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public bool IsSelected { get; set; }
        public bool IsNotSelected { get { return !IsSelected; } }
        public bool IsCustom { get; set; }
        public CustomTableViewModel CustomTable { get; set; }
    }
}
