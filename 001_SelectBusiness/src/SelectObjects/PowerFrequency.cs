namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Supply frequencies whose values equal their hertz: 50 and 60.
    /// </summary>
    public enum PowerFrequency
    {
        fiftyHz = 50,
        sixtyHz = 60,
    }
}
