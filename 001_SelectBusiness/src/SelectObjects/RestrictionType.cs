namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Restriction kinds, None at 0; A2LRestriction2022 is separate, at 3.
    /// </summary>
    public enum RestrictionType
    {
        None = 0,
        AGLRestriction = 1,
        A2LRestriction = 2,
        A2LRestriction2022 = 3,
        NonReverseRestriction = 4
    }
}
