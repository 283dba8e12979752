/*
 * Describes one column of a selection list: either a numeric column tied to a Params value, or a
 * technical-data column identified by a text key. The category groups columns and is Performance
 * unless a constructor is given one. The string constructors decode the column name through
 * SetTechColumn. ToString turns a column back into that same name form.
 */
using SelectBusiness.SelectObjects;
using System;

namespace SelectBusiness.Models
{
    public class SelectionListColumn
    {
        public Params Parameter { get; set; }

        public bool IsTechItem { get; set; }

        public string TechParameter { get; set; }

        public enum ColumnCategory
        {
            Performance = 1,
            MechanicalData = 2,
            ElectricalData = 3,
            TubeDiameterData = 4,
            DesignPressureUnitData = 5,
            MinRequiredSystemData = 6
        }

        public ColumnCategory Category { get; set; }

        public SelectionListColumn(Params columnParam, ColumnCategory category)
        {
            Parameter = columnParam;
            IsTechItem = false;
            Category = category;
        }

        public SelectionListColumn(Params columnParam)
        {
            Parameter = columnParam;
            IsTechItem = false;
            Category = ColumnCategory.Performance;
        }

        public SelectionListColumn(string columnName)
        {
            SetTechColumn(columnName);
            Category = ColumnCategory.Performance;
        }

        public SelectionListColumn(string columnName, ColumnCategory category)
        {
            SetTechColumn(columnName);
            Category = category;
        }

        /// <summary>
        /// Names starting with "TECH" become tech columns with every "TECH" removed, so "TECH12"
        /// gives TechParameter "12". Any other name is parsed as Params ignoring case, and falls
        /// back to Capacity when parsing fails. An exact-case "HeatRejection" is mapped to
        /// HeatingCapacity. A null name throws at StartsWith.
        /// </summary>
        private void SetTechColumn(string columnName)
        {
            if (columnName.StartsWith("TECH"))
            {
                IsTechItem = true;
                TechParameter = columnName.Replace("TECH", string.Empty);
            }
            else
            {
                IsTechItem = false;

                if (!Enum.TryParse(columnName, true, out Params parameter))
                {
                    parameter = Params.Capacity;
                }

                if (columnName.Equals(Params.HeatRejection.ToString()))
                {
                    parameter = Params.HeatingCapacity;
                }

                Parameter = parameter;
            }
        }

        /// <summary>
        /// Gives "TECH" plus the key for tech columns and the enum name otherwise, so "TECH12"
        /// comes back unchanged.
        /// </summary>
        public string ToString()
        {
            return IsTechItem ? "TECH" + TechParameter : Parameter.ToString();
        }
    }
}
