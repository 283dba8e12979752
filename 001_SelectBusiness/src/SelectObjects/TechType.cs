namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Technical data kinds numbered 1 to 10 without gaps; Unknown is 0, the value of an unset
    /// field.
    /// </summary>
    public enum TechType
    {
        Unknown = 0,
        ElectricalData = 1,
        MechanicalData = 2,
        Accessory = 3,
        MOPOption = 4,
        TemperatureRange = 5,
        MaxBulbTemp = 6,
        Controller = 7,
        TubeDiameter = 8,
        DesignPressure = 9,
        MinRequiredSystem = 10,
    }
}
