/*
 * Holds the editable state of one existing custom condensing unit and reports user edits through
 * StatusUpdated. Each property setter raises StatusUpdated unless _loadingInProgress is set. Every
 * constructor sets that flag, resets the fields with Clear, optionally copies a saved unit, and
 * then clears the flag, so building the editor raises no events. ToModel reverses the copy and
 * keeps Id, CompressorId and the CO2 type unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectDesktop.ViewModels.Families;

namespace SelectDesktop.ViewModels
{
    public class CustomCUEditModel : BindableBase
    {
        /// <summary>
        /// Raised after each user edit. Subscribers receive this editor as the sender.
        /// </summary>
        public event EventHandler StatusUpdated;

        /// <summary>
        /// While true, setters and RaiseStatusUpdated stay silent. It must be reset once loading
        /// finishes, or no edit will ever be reported.
        /// </summary>
        private bool _loadingInProgress = false;

        /// <summary>
        /// These plain properties have no notification and no StatusUpdated. They change only
        /// through the constructor or Clear.
        /// </summary>
        public int Id { get; set; }

        public int CompressorId { get; set; }

        public bool IsCO2 { get; set;}

        private string _compressorName;
        public string CompressorName
        {
            get { return _compressorName; }
            set { SetProperty(ref _compressorName, value); }
        }

        private string _modelName;
        public string ModelName
        {
            get { return _modelName; }
            set
            {
                SetProperty(ref _modelName, value);
                // StatusUpdated fires on every assignment made outside loading, even when the
                // value did not change.
                if (!_loadingInProgress)
                {
                    RaiseStatusUpdated();
                }
            }
        }

        public ObservableCollection<FamilyOptionViewModel> Families { get; set; }

        private FamilyOptionViewModel _selectedFamily;
        public FamilyOptionViewModel SelectedFamily
        {
            get { return _selectedFamily; }
            set
            {
                SetProperty(ref _selectedFamily, value);
                if (!_loadingInProgress) { RaiseStatusUpdated(); }
            }
        }

        private decimal _rating;
        public decimal Rating
        {
            get { return _rating; }
            set
            {
                SetProperty(ref _rating, value);
                if (!_loadingInProgress) { RaiseStatusUpdated(); }
            }
        }

        private decimal _fanPower;
        public decimal FanPower
        {
            get { return _fanPower; }
            set
            {
                SetProperty(ref _fanPower, value);
                if (!_loadingInProgress) { RaiseStatusUpdated(); }
            }
        }
        private bool _ltSepr;
        public bool LTSEPR
        {
            get { return _ltSepr; }
            set
            {

                SetProperty(ref _ltSepr, value);
                if (!_loadingInProgress) { RaiseStatusUpdated(); }
            }
        }

        private bool _mtSepr;
        public bool MTSEPR
        {
            get { return _mtSepr; }
            set
            {

                SetProperty(ref _mtSepr, value);
                if (!_loadingInProgress) { RaiseStatusUpdated(); }
            }
        }
        /// <summary>
        /// Integer view of RatingPoint for index-based bindings. Setting it goes through the
        /// RatingPoint setter.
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
                if (!_loadingInProgress) { RaiseStatusUpdated(); }
            }
        }

        private TemperatureRef _ratingPoint;
        public TemperatureRef RatingPoint
        {
            get
            {
                return _ratingPoint;
            }
            set
            {
                SetProperty(ref _ratingPoint, value);
                RaisePropertyChanged("RatingPointIndex");
                if (!_loadingInProgress) { RaiseStatusUpdated(); }
            }
        }

        public CustomCUEditModel()
        {
            _loadingInProgress = true;
            this.Families = new ObservableCollection<FamilyOptionViewModel>();
            Clear();
            _loadingInProgress = false;
        }

        public CustomCUEditModel(IEnumerable<FamilyOptionViewModel> families)
        {
            _loadingInProgress = true;
            this.Families = new ObservableCollection<FamilyOptionViewModel>();
            families.ForEach(f => this.Families.Add(f));
            Clear();
            _loadingInProgress = false;
        }

        /// <summary>
        /// Copies a saved unit into the editor. SelectedFamily is matched by Index and becomes null
        /// when no family matches. SeprStatus is decoded the reverse way from ToModel: 1 or 3 sets
        /// LTSEPR, and 2 or 3 sets MTSEPR. For example, status 3 sets both flags and status 0 sets
        /// neither.
        /// </summary>
        public CustomCUEditModel(IEnumerable<FamilyOptionViewModel> families, CustomCondensingUnitViewModel model)
        {
            _loadingInProgress = true;
            this.Families = new ObservableCollection<FamilyOptionViewModel>();
            families.ForEach(f => this.Families.Add(f));
            Clear();

            Id = model.Id;
            CompressorName = model.CompressorName;
            CompressorId = model.CompressorId;
            ModelName = model.Name;
            SelectedFamily = this.Families.FirstOrDefault(f => f.Index == model.FamilyId);
            Rating = (decimal)model.Rating;
            FanPower = (decimal)model.FanPower;
            LTSEPR = model.SeprStatus == 1 || model.SeprStatus == 3;
            MTSEPR = model.SeprStatus == 2 || model.SeprStatus == 3;
            RatingPoint = model.RatingPoint;
            IsCO2 = model.Type == CuType.CO2;
            _loadingInProgress = false;
        }

        /// <summary>
        /// Resets every field to its default: ids 0, empty names, the first family, zero rating and
        /// fan power, both SEPR flags off, and DewPoint. Called outside loading, it raises
        /// StatusUpdated once for each notifying property.
        /// </summary>
        public void Clear()
        {
            this.Id = 0;
            this.CompressorId = 0;
            IsCO2 = false;
            this.CompressorName = string.Empty;
            this.ModelName = string.Empty;
            this.SelectedFamily = this.Families.FirstOrDefault();
            this.Rating = decimal.Zero;
            this.FanPower = decimal.Zero;
            this.LTSEPR = false;
            this.MTSEPR = false;
            this.RatingPoint = TemperatureRef.DewPoint;
        }

        public CustomCondensingUnitModel ToModel()
        {
            return ToModel(Guid.Empty);
        }

        /// <summary>
        /// Id, CompressorId and IsCO2 are written back as loaded. SeprStatus uses the same encoding
        /// as the creation form: 1 for LT only, 2 for MT only and 3 for both.
        /// </summary>
        public CustomCondensingUnitModel ToModel(Guid userId)
        {
            var model = new CustomCondensingUnitModel
            {
                Id = Id,
                CompressorId = CompressorId,
                FamilyId = SelectedFamily?.Index ?? 0,
                FanPower = Convert.ToDouble(FanPower),
                Rating = Convert.ToDouble(Rating),
                RatingPoint = RatingPoint,
                Name = ModelName,
                Type = IsCO2 ? CuType.CO2 : CuType.Normal,
                UserId = userId,
                SeprStatus = 0

            };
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

        /// <summary>
        /// Checks the loading flag again, so it also stays silent when called from outside during
        /// loading.
        /// </summary>
        public void RaiseStatusUpdated()
        {
            if (StatusUpdated != null && !_loadingInProgress)
            {
                StatusUpdated(this, EventArgs.Empty);
            }
        }


    }
}
