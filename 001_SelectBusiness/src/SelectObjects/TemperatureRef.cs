namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Reference point whose values differ from GlideRefrigerantProtocol: DewPoint is 0 here, 2
    /// there.
    /// </summary>
    public enum TemperatureRef
    {
        DewPoint = 0,
        MidPoint = 1,
    }
}
