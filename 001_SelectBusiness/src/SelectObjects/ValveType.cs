namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Valve kinds: Unknown at 0 and three types numbered 1 to 3.
    /// </summary>
    public enum ValveType
    {
        Unknown = 0,
        Thermal = 1,
        Electronic = 2,
        Solenoid = 3
    }
}
