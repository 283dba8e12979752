namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Unit system choices; SI is 0 and so the default.
    /// </summary>
    public enum MeasurementUnits
    {
        SI = 0,
        Imperial = 1,
        KCal = 2,
        Celsius = 3,
        Kelvin = 4
    }
}
