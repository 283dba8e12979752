/*
 * Holds the form state for creating a custom condensing unit and turns it into a
 * CustomCondensingUnitModel. Each property raises change notification through SetProperty.
 * RatingPointIndex exposes the RatingPoint enum as an integer, and changing either one notifies
 * both. ToModel takes the compressor's index and refrigerant from the selected row and packs the
 * two SEPR flags into one status code.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System;
using SelectDesktop.ViewModels.Families;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System.Linq;

namespace SelectDesktop.ViewModels
{
    public class CustomCUCreationModel : BindableBase
    {
        #region Properties

        private SelectionListRowViewModel _selectedCompressor;
        public SelectionListRowViewModel SelectedCompressor
        {
            get { return _selectedCompressor; }
            set { SetProperty(ref _selectedCompressor, value); }
        }

        private string _modelName;
        public string ModelName
        {
            get { return _modelName; }
            set { SetProperty(ref _modelName, value); }
        }

        public ObservableCollection<FamilyOptionViewModel> Families { get; set; }

        private FamilyOptionViewModel _selectedFamily;
        public FamilyOptionViewModel SelectedFamily
        {
            get { return _selectedFamily; }
            set { SetProperty(ref _selectedFamily, value); }
        }

        private decimal _rating;
        public decimal Rating
        {
            get { return _rating; }
            set { SetProperty(ref _rating, value); }
        }

        private decimal _fanPower;
        public decimal FanPower
        {
            get { return _fanPower; }
            set { SetProperty(ref _fanPower, value); }
        }
        private bool _ltSepr;
        public bool LTSEPR
        {
            get { return _ltSepr; }
            set { SetProperty(ref _ltSepr, value); }
        }

        private bool _mtSepr;
        public bool MTSEPR
        {
            get { return _mtSepr; }
            set { SetProperty(ref _mtSepr, value); }
        }
        /// <summary>
        /// Integer view of RatingPoint for index-based bindings. Setting it goes through
        /// RatingPoint, so both change notifications fire.
        /// </summary>
        public int RatingPointIndex
        {
            get
            {
                return (int)RatingPoint;
            }
            set
            {
                RatingPoint = (TemperatureRef)value;
            }
        }

        private TemperatureRef _ratingPoint;
        public TemperatureRef RatingPoint
        {
            get { return _ratingPoint; }
            set
            {
                SetProperty(ref _ratingPoint, value);
                // The index is derived from RatingPoint, so bindings on RatingPointIndex must be
                // told to refresh as well.
                RaisePropertyChanged("RatingPointIndex");
            }
        }
        #endregion

        #region Constructors

        public CustomCUCreationModel()
        {
            this.Families = new ObservableCollection<FamilyOptionViewModel>();
        }

        /// <summary>
        /// The first family is preselected. With an empty sequence SelectedFamily stays null, and
        /// ToModel then writes FamilyId 0.
        /// </summary>
        public CustomCUCreationModel(IEnumerable<FamilyOptionViewModel> families)
        {
            this.Families = new ObservableCollection<FamilyOptionViewModel>();
            families.ForEach(item => this.Families.Add(item));
            this.SelectedFamily = this.Families.FirstOrDefault();
        }

        #endregion

        /// <summary>
        /// Builds the model with Guid.Empty as the user id.
        /// </summary>
        public CustomCondensingUnitModel ToModel()
        {
            return ToModel(Guid.Empty);
        }

        public CustomCondensingUnitModel ToModel(Guid userId)
        {
            // Id 0 marks a unit that does not exist yet. A missing compressor or family becomes 0.
            // The type is CO2 only when the refrigerant's IsCO2 is true, and a null refrigerant
            // counts as Normal.
            var model = new CustomCondensingUnitModel
            {
                Id = 0,
                CompressorId = SelectedCompressor?.BaseModel?.Index ?? 0,
                FamilyId = SelectedFamily?.Index ?? 0,
                FanPower = Convert.ToDouble(FanPower),
                Rating = Convert.ToDouble(Rating),
                RatingPoint = RatingPoint,
                Name = ModelName,
                Type = SelectedCompressor?.BaseModel?.Refrigerant?.IsCO2 == true ? CuType.CO2 : CuType.Normal,
                UserId = userId,
                SeprStatus = 0
            };
            // SeprStatus encoding: 0 means neither flag, 1 means LT only, 2 means MT only, 3 means
            // both. The three conditions exclude each other, so at most one of them applies.
            if (LTSEPR && !MTSEPR)
            {
                model.SeprStatus = 1;
            }
            if (!LTSEPR && MTSEPR)
            {
                model.SeprStatus = 2;
            }
            if (LTSEPR && MTSEPR)
            {
                model.SeprStatus = 3;
            }

            return model;
        }

    }
}
