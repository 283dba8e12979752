namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Technology groups: NotSet at 0, then Pistons, Scrolls and Others as 1 to 3.
    /// </summary>
    public enum TechnologyType
    {
        NotSet = 0,
        Pistons = 1,
        Scrolls = 2,
        Others = 3
    }
}
