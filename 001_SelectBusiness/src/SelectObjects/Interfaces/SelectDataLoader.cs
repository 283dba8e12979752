namespace SelectBusiness.SelectObjects.Interfaces
{
    /// <summary>
    /// Implementations fill dataContainer and return a bool outcome. The base adds no behaviour.
    /// </summary>
    public abstract class SelectDataLoader
    {
        /// <summary>
        /// Method to load all data.
        /// </summary>
        /// <param name="dataContainer"></param>
        public abstract bool LoadData(IDataContainer dataContainer);
    }
}
