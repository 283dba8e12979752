/*
 * Declares an abstract loader that fills an IDataContainer and returns a bool.
 */
namespace SelectBusiness.SelectObjects.Interfaces
{
    public abstract class SelectDataLoader
    {
        public abstract bool LoadData(IDataContainer dataContainer);
    }
}
