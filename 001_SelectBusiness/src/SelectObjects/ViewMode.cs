/*
 * Names four view modes: three item categories plus an unset state.
 */
namespace SelectBusiness.SelectObjects
{
    public enum ViewMode
    {        
        /// <summary>
        /// Being first and zero, NotSet is any unassigned ViewMode's default.
        /// </summary>
        NotSet, 
        Compressors, 
        CondensingUnits,
        Components
    }
}
