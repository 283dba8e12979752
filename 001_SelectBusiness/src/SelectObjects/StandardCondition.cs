namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Rating standards 1 to 4; no member is 0, so a default matches none.
    /// </summary>
    public enum StandardCondition
    {
        EN12900 = 1,
        AHRI = 2,
        Custom = 3,
        CustomStdEnv = 4
    }
}
