namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Warning indicators with explicit, non-sequential values 38 and 64; no member is 0.
    /// </summary>
    public enum WarningIndicator
    {
        EngineeringData = 38,
        UnofficialModel = 64,
    }
}
