/*
 * Base model kinds; default(BaseModelType) is Compressor (0), not Unknown.
 */
namespace SelectBusiness.SelectObjects
{
    public enum BaseModelType
    {
        Compressor,
        CondensingUnit,
        Component,
        Valve,
        Filter,
        Unknown
    }
}
