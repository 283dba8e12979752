namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Speed label choices, implicitly 0 to 2 in declaration order.
    /// </summary>
    public enum SpeedLabel
    {
        Frequency,
        CompressorSpeed,
        DriveFrequency
    }
}
