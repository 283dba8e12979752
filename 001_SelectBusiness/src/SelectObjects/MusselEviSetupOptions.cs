namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Setup options; EconomizerHX is 0, the default when unset.
    /// </summary>
    public enum MusselEviSetupOptions
    {
        EconomizerHX = 0,
        FlashTank = 1,
        SystemLess = 2
    }
}
