/*
 * Serializable snapshot of a CondensingUnit, reducing its compressor, fan and family to an ID, a
 * power figure and an index. The empty constructor serves deserialization; the other copies values
 * from a live unit.
 */
using SelectBusiness.SelectObjects;
using System;

namespace SelectBusiness.Models
{
    [System.Serializable]
    public class CustomCondensingUnitModel
    {
        public int Id { get; set; }
        public Guid UserId { get; set; }

        public string Name { get; set; }

        public int CompressorId { get; set; }

        public double FanPower { get; set; }

        public TemperatureRef RatingPoint { get; set; }

        public CuType Type { get; set; }

        public int SeprStatus { get; set; }

        public double Rating { get; set; }

        public int FamilyId { get; set; }

        public CustomCondensingUnitModel()
        {
            //Initialize the model for JSON Conversion
        }

        public CustomCondensingUnitModel(CondensingUnit unit)
        {
            Id = unit.index;
            Name = unit.modelName;
            // A unit without a compressor stores 0 instead of throwing, but Fan and family are
            // dereferenced directly, so both must be present.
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
