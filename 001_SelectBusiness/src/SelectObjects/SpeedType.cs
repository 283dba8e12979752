namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Speed units: hertz at 0, the default, and rpm at 1.
    /// </summary>
    public enum SpeedType
    {
        SpeedTypeHz = 0,
        SpeedTypeRpm = 1,
    }
}
