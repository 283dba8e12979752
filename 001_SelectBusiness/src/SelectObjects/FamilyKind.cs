namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Broad product kinds; Unknown is 0, the value of an unset field.
    /// </summary>
    public enum FamilyKind
    {
        Unknown = 0,
        Compressor = 1,
        CondensingUnit = 2,
        Component = 3
    }
}
