/*
 * Holds the column choices for a selection list: columns available to choose, keyed by name, the
 * names picked and the column groups. The constructor creates the dictionary and the selected-name
 * list, but ColumnGroups starts null. SLColumnValue and SLColumnGroup are plain data holders.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class SelectionListColumnsViewModel : ViewModelBase
    {
        #region Properties
        public Dictionary<string, object> AvailableColumns { get; set; }
        public List<String> SelectedColumns { get; set; }
        public List<SLColumnGroup> ColumnGroups { get; set; }
        #endregion

        #region Constructor
        public SelectionListColumnsViewModel()
        {
            AvailableColumns = new Dictionary<string, object>();
            SelectedColumns = new List<string>();
        } 
        #endregion
    }

    public class SLColumnValue
    {
        public string Name { get; set; }
        public string CategoryName { get; set; }
        public int CategoryIndex { get; set; }
    }

    public class SLColumnGroup
    {
        /// <summary>
        /// Values are set explicitly; NotSet is 0, so a new SLColumnGroup starts with it.
        /// </summary>
        public enum ColumnGroupType { NotSet = 0, SoundData = 1, EcoDesigner = 2 }

        public ColumnGroupType GroupType { get; set; }
        public string ColumnName1 { get; set; }
        public string ColumnName2 { get; set; }

    }
}
