namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Product groups; NotSet is 0 and the others run 1 to 4.
    /// </summary>
    public enum ProductGroup
    {
        NotSet = 0,
        Compressors = 1,
        CondensingUnits = 2,
        Components = 3,
        AllView = 4
    }
}
