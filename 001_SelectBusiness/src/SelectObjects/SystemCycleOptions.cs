namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Cycle layouts: booster system at 0, the default, or cascade at 1.
    /// </summary>
    public enum SystemCycleOptions
    {
        BoosterSystem = 0,
        CascadeSystem = 1
    }
}
