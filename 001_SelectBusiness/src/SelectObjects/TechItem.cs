/*
 * Describes technical data items and the headers that group them. A TechItem carries an index, a
 * name, a status, a type character, sort and display values and an optional description. Assigning
 * an item's header updates the header's UsedBy mark, so a header records whether one item type or
 * several use it. TechHeader maps its TechKind letter and index to a TechType category.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class TechItem
    {
        TechHeader _header;

        /// <summary>
        /// Ctype is assigned before Header because the Header setter compares the header's UsedBy
        /// with Ctype; Desc stays null in this form.
        /// </summary>
        public TechItem(int anIndex, string aName, char aStatus, char aType, double aSortValue, int aTransKey, TechHeader aHeader, int displayOrder)
        {
            Index = anIndex;
            Name = aName;
            Status = aStatus;
            Ctype = aType;
            SortValue = aSortValue;
            TransKey = aTransKey;
            Header = aHeader;
            DisplayOrder = displayOrder;
            Desc = null;
        }

        /// <summary>
        /// Same as the form above but with a description, and again Ctype is set before Header.
        /// </summary>
        public TechItem(int anIndex, string aName, string aDesc, char aStatus, char aType, double aSortValue, int aTransKey, TechHeader aHeader, int displayOrder)
        {
            Index = anIndex;
            Name = aName;
            Status = aStatus;
            Ctype = aType;
            SortValue = aSortValue;
            TransKey = aTransKey;
            Header = aHeader;
            DisplayOrder = displayOrder;
            Desc = aDesc;
        }

        public int DisplayOrder { get; private set; }

        public int Index { get; private set; }
        public string Desc { get; private set; }
        public string Name { get; private set; }
        public char Status { get; private set; }
        public char Ctype { get; private set; }
        public double SortValue { get; private set; }
        public TechHeader Header
        {
            get
            {
                return _header;
            }
            // UsedBy starts as '*', and the first item of another type claims it with its own
            // Ctype. Any later item of a different type, including one that differs only in letter
            // case, turns it into 'B', while items of the same type leave it unchanged. For
            // example, '*' followed by 'c' gives 'c', and a following 'u' gives 'B'. A null header
            // changes nothing.
            private set
            {
                _header = value;
                if (_header != null && Header.UsedBy != Ctype)
                {
                    //set used by to blend, default is '*' if no '*' mark it as Blend 
                    if (Header.UsedBy == '*')
                    {
                        Header.UsedBy = Ctype;
                    }
                    else
                    {
                        //blend CBU CR
                        Header.UsedBy = 'B';
                    }
                }
            }

        }
        public int TransKey { get; private set; }

        /// <summary>
        /// Case-insensitive; 'b' or 'B' counts as both a compressor type and a unit type.
        /// </summary>
        public bool IsCompType
        {
            get
            {
                return Ctype == 'c' || Ctype == 'C' ||
                    Ctype == 'r' || Ctype == 'R' ||
                    Ctype == 'b' || Ctype == 'B';
            }
        }

        public bool IsUnitType
        {
            get
            {
                return Ctype == 'u' || Ctype == 'U' ||
                    Ctype == 'b' || Ctype == 'B';
            }
        }

        public bool IsValveType
        {
            get
            {
                return Ctype == 'v' || Ctype == 'V';
            }
        }
    }

    public class TechHeader
    {
        public TechHeader(int anIndex, char indexType, char aTechKind)
        {
            Index = anIndex;
            // A char plus a string concatenates, so TechKind 'M' with index 12 gives the name M12.
            Name = aTechKind + Index.ToString();
            IdType = indexType;
            TechKind = aTechKind;
            //UsedBy mark if the tech header xtype2 is used by just CHP or ES.
            //defalut is '*', if invoked by chp, change to 'c}, es change to 'u'
            //cscurve change to 'r', mop change to 'v'.  
            UsedBy = '*';
        }

        public int Index { get; private set; }
        public string Name { get; private set; }
        public char IdType { get; private set; }
        public char TechKind { get; private set; }
        public char UsedBy { get; set; }

        /// <summary>
        /// Non-negative indices map by TechKind letter, case-insensitively, and 'X' maps to
        /// MechanicalData only when IdType is 'V' or 'v'. Negative indices use the fixed values
        /// −30, −25, −20 and −10. Every other combination, such as 'X' with IdType 'E' or an index
        /// of −5, gives Unknown.
        /// </summary>
        public TechType Type
        {
            get
            {
                if (Index >= 0)
                {
                    if (TechKind == 'M' || TechKind == 'm')
                        return TechType.MechanicalData;
                    else if (TechKind == 'X' || TechKind == 'x')
                    {
                        if (IdType == 'V' || IdType == 'v')
                            return TechType.MechanicalData;
                    }
                    else if (TechKind == 'E' || TechKind == 'e')
                        return TechType.ElectricalData;
                    else if (TechKind == 'A' || TechKind == 'a')
                        return TechType.Accessory;
                    else if (TechKind == 'D' || TechKind == 'd')
                        return TechType.TubeDiameter;
                    else if (TechKind == 'P' || TechKind == 'p')
                        return TechType.DesignPressure;
                    else if (TechKind == 'R' || TechKind == 'r')
                        return TechType.MinRequiredSystem;
                }
                else
                {
                    if (Index == -30)
                        return TechType.MOPOption;
                    else if (Index == -25)
                        return TechType.TemperatureRange;
                    else if (Index == -20)
                        return TechType.MaxBulbTemp;
                    else if (Index == -10)
                        return TechType.Controller;
                }
                return TechType.Unknown;
            }
        }
    }
}
