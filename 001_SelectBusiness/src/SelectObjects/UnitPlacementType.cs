namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Unit placement: NotSet is 0, Indoor 1 and Outdoor 2.
    /// </summary>
    public enum UnitPlacementType
    {
        NotSet = 0,
        Indoor = 1,
        Outdoor = 2
    }
}
