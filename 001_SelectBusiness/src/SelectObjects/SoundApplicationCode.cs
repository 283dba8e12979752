namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Sound application codes 0 to 3; LowTemp is the default.
    /// </summary>
    public enum SoundApplicationCode
    {
        LowTemp = 0,
        MediumTemp = 1,
        HighTemp = 2,
        FreeCondition = 3
    }
}
