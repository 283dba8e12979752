namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Product classes numbered implicitly from 0 in declaration order.
    /// </summary>
    public enum ProductClass
    {
        Compressor,
        CondUnit,
        HeatPump,
        Component
    }
}
