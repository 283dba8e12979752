namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// How exported CSV text separates values: Regional takes the decimal separator and list
    /// separator of the language's culture, International always uses "." and ",".
    /// </summary>
    public enum CSVFormat
    {
        Regional = 0,
        International = 1
    }
}
