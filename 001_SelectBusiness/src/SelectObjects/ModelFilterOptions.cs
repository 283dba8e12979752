namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Model filters; LowAndMediumTempModels equals LowTempModels plus MediumTempModels (1 + 2 =
    /// 3).
    /// </summary>
    public enum ModelFilterOptions
    {
        AllModels = 0,
        LowTempModels = 1,
        MediumTempModels = 2,
        LowAndMediumTempModels = 3,
        HighTempModels = 4,
    }
}
