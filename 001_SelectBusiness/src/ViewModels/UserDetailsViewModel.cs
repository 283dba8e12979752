using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// Consists of information of the current user of the software
    /// </summary>
    [Serializable]
    public class UserDetailsViewModel : ViewModelBase
    {
        public Guid UserId { get; set; }

        /// <summary>
        /// The name of the user
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// The surname of the user
        /// </summary>
        public string Surname { get; set; }

        /// <summary>
        /// The company of the user
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// The first line of the user's postal address
        /// </summary>
        public string AddressLine1 { get; set; }

        /// <summary>
        /// The second line of the user's postal address
        /// </summary>
        public string AddressLine2 { get; set; }

        /// <summary>
        /// The third line of the user's postal address
        /// </summary>
        public string AddressLine3 { get; set; }

        /// <summary>
        /// The country of the user
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// The postcode of the user
        /// </summary>
        public string Postcode { get; set; }

        /// <summary>
        /// The phone number of the user
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// The email address of the user
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// The selected language for displaying text in the software
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// The selected units of measure for the fields in the software
        /// </summary>
        public MeasurementUnits Units { get; set; }

        /// <summary>
        /// Value to determine whether this is the user's first time logging in to the software
        /// </summary>
        public bool IsFirstLogin { get; set; }

        /// <summary>
        /// Kept apart from the per-unit lists below; GetSelectedTableId never reads it.
        /// </summary>
        public List<Guid> SelectedTableIds { get; set; }

        private List<SelectedTableViewModel> _compTables;
        /// <summary>
        /// Created on first use, so callers never see a null list, even when SetCompTables has not
        /// run.
        /// </summary>
        private List<SelectedTableViewModel> CompressorSelectedTables
        {
            get
            {
                if (_compTables == null)
                {
                    _compTables = new List<SelectedTableViewModel>();
                }
                return _compTables;
            }
        }

        private List<SelectedTableViewModel> _cuTables;
        private List<SelectedTableViewModel> CondensingUnitSelectedTables
        {
            get
            {
                if (_cuTables == null)
                {
                    _cuTables = new List<SelectedTableViewModel>();
                }
                return _cuTables;
            }
        }

        public bool IsAnonymous { get; set; }

        public bool AcceptedTerms { get; set; }

        public UserDetailsViewModel()
        {
            // Every instance starts with a fresh random id, so two instances only share an id if
            // one is assigned.
            UserId = System.Guid.NewGuid();
            FirstName = string.Empty;
            Surname = string.Empty;
            Company = string.Empty;
            AddressLine1 = string.Empty;
            AddressLine2 = string.Empty;
            AddressLine3 = string.Empty;
            Country = string.Empty;
            Postcode = string.Empty;
            PhoneNumber = string.Empty;
            EmailAddress = string.Empty;
            Language = string.Empty;
            // New profiles start with SI units and are treated as a first login.
            Units = MeasurementUnits.SI;
            IsFirstLogin = true;

            SelectedTableIds = new List<Guid>();
        }

        /// <summary>
        /// Returns the first entry whose units match, or Guid.Empty when there is none.
        /// </summary>
        public Guid GetSelectedTableId(MeasurementUnits units, bool isCondensingUnit)
        {
            Guid selectedTableId;
            if (isCondensingUnit)
            {
                foreach (var tab in CondensingUnitSelectedTables)
                {
                    if (tab.Units == units)
                    {
                        selectedTableId = tab.SelectedTableId;
                        return selectedTableId;
                    }
                }
            }
            else
            {
                foreach (var tab in CompressorSelectedTables)
                {
                    if (tab.Units == units)
                    {
                        selectedTableId = tab.SelectedTableId;
                        return selectedTableId;
                    }
                }
            }

            return System.Guid.Empty;
        }

        /// <summary>
        /// Updates the first entry for these units, or adds one. This method never adds a second
        /// entry for the same units, but SetCompTables and SetCondUnitTables copy entries as given,
        /// so duplicates can exist; only the first one is read or updated.
        /// </summary>
        public void SetSelectedTableId(MeasurementUnits units, bool isCondensingUnit, System.Guid selectedTableId)
        {
            if (isCondensingUnit)
            {
                var currTable = CondensingUnitSelectedTables.Where(s => s.Units == units).FirstOrDefault();
                if (currTable != null)
                {
                    currTable.SelectedTableId = selectedTableId;
                }
                else
                {
                    CondensingUnitSelectedTables.Add(new SelectedTableViewModel { Units = units, SelectedTableId = selectedTableId });
                }
            }
            else
            {
                var currtable = CompressorSelectedTables.Where(s => s.Units == units).FirstOrDefault();
                if (currtable != null)
                {
                    currtable.SelectedTableId = selectedTableId;
                }
                else
                {
                    CompressorSelectedTables.Add(new SelectedTableViewModel { Units = units, SelectedTableId = selectedTableId });
                }
            }
        }

        /// <summary>
        /// Sets the selected table Ids from the database to the Compressor tables list
        /// </summary>
        /// <param name="tables">Array of selected tables</param>
        public void SetCompTables(SelectedTableViewModel[] tables)
        {
            // Replaces the contents and keeps the same list instance. An empty array clears the
            // list; a null array throws from AddRange.
            if (_compTables == null)
            {
                _compTables = new List<SelectedTableViewModel>();
            }
            else
            {
                _compTables.Clear();
            }
            _compTables.AddRange(tables);
        }

        /// <summary>
        /// Sets the selected table Ids from the database to the Condensing Unit tables list
        /// </summary>
        /// <param name="tables">Array of selected tables</param>
        public void SetCondUnitTables(SelectedTableViewModel[] tables)
        {
            // Same replace-in-place rule as SetCompTables, for condensing unit tables.
            if (_cuTables == null)
            {
                _cuTables = new List<SelectedTableViewModel>();
            }
            else
            {
                _cuTables.Clear();
            }
            _cuTables.AddRange(tables);
        }
    }
}
