using System;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    /// <summary>
    /// A model class representing a populated CondensingUnit.
    /// </summary>
    [Serializable]
    public class CustomCondensingUnitModel
    {
        public int Id { get; set; }
        public Guid UserId { get; set; }
        public string Name { get; set; }
        public int CompressorId { get; set; }
        public double FanPower { get; set; }
        /// <summary>
        /// Temperature of the unit (Scroll and technical is rated at 43.3C).
        /// EasyCool is rated as an energy unit and doesn't have a ratingpoint.
        /// </summary>
        public TemperatureRef RatingPoint { get; set; }
        public CuType Type { get; set; }
        /// <summary>
        /// 1 if energy, 2 if capacity.
        /// </summary>
        public int SeprStatus { get; set; }
        /// <summary>
        /// Capacity in Watts for scroll and technical, energy in Watts for EasyCool.
        /// </summary>
        public double Rating { get; set; }

        public int FamilyId { get; set; }

        /// <summary>
        /// Lets code create the model empty and fill the properties afterwards.
        /// </summary>
        public CustomCondensingUnitModel()
        {
        }

        /// <summary>
        /// unit.Fan and unit.family must not be null. A unit without a compressor gives
        /// CompressorId 0. UserId is not set here.
        /// </summary>
        public CustomCondensingUnitModel(CondensingUnit unit)
        {
            Id = unit.index;
            Name = unit.modelName;
            CompressorId = unit.comp?.index ?? 0;
            FanPower = unit.Fan.Power();
            Rating = unit.rate;
            SeprStatus = unit.SeprStatus;
            Type = unit.CUType;
            RatingPoint = unit.RatingPoint;
            FamilyId = unit.family.index;
        }
    }
}
