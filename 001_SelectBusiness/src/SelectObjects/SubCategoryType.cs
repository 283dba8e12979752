namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Subcategories: LevelWater is 1 and Unknown sits at 1000.
    /// </summary>
    public enum SubCategoryType
    {
        LevelWater = 1,
        Unknown = 1000
    }
}
