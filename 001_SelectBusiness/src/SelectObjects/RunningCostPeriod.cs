namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Running-cost periods, explicitly int-backed: Day is 0, Night 1.
    /// </summary>
    public enum RunningCostPeriod: int
    {
        Day = 0,
        Night = 1
    }
}
