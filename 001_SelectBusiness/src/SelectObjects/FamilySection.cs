namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Catalogue sections numbered 1 to 6, with Other set apart at 1000; no member is 0.
    /// </summary>
    public enum FamilySection
    {
        ScrollCompressors = 1,
        SemiHermeticCompressors = 2,
        ScrollCondensingUnits = 3,
        EasyCoolCondensingUnits = 4,
        SemiHermeticCondensingUnits = 5,
        ObbemexControls = 6,

        Other = 1000
    }
}
