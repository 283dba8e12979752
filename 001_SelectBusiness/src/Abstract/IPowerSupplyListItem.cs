/* The IPowerSupplyListItem type abstracts the Power supply list specific data from 
 * an irrelavent type defined in the view model.
 * Note that IPowerSupplyListItem is only used as a way of passing and is NEVER
 * actually instansiated / used in the business project.
 */
 
 namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Used only for passing power supply choices to the business layer.
    /// </summary>
    public interface IPowerSupplyListItem
    {
        string Name { get; set; }

        /// <summary>
        /// Index of the supply, separate from the Name shown.
        /// </summary>
        int PowerSupplyIndex { get; set; }

        bool IsSelected { get; set; }
    }
}
