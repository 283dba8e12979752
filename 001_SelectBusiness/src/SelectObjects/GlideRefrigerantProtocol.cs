namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Glide reference point: MidPoint is 1, DewPoint is 2; no member is 0.
    /// </summary>
    public enum GlideRefrigerantProtocol
    {
        MidPoint = 1,
        DewPoint = 2
    }
}
