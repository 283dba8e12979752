/*
 * Describes one technical item tied to a TechHeader and records on that header which item types
 * use it. Assigning Header marks the header's UsedBy: an unclaimed '*' takes the item's Ctype, and
 * a second, different Ctype turns it into 'B'. Because the setter reads Ctype, both constructors
 * assign Ctype before Header; reversing that order would compare the header against the default
 * char.
 */
namespace SelectBusiness.SelectObjects
{
    public class TechItem
    {
        private TechHeader _header;

        public int DisplayOrder { get; private set; }

        public int Index { get; private set; }

        public string Desc { get; private set; }

        public string Name { get; private set; }

        public char Status { get; private set; }

        public char Ctype { get; private set; }

        public double SortValue { get; private set; }

        /// <summary>
        /// The comparison is case-sensitive, so items typed 'c' and 'C' on one header also produce
        /// 'B'. Once UsedBy is 'B', every later item leaves it 'B'.
        /// </summary>
        public TechHeader Header
        {
            get => _header;
            private set
            {
                _header = value;
                if (_header != null && _header.UsedBy != Ctype)
                {
                    if (_header.UsedBy == '*')
                    {
                        _header.UsedBy = Ctype;
                    }
                    else
                    {
                        _header.UsedBy = 'B';
                    }
                }
            }
        }

        public int TransKey { get; private set; }

        /// <summary>
        /// 'b' or 'B' satisfies both IsCompType and IsUnitType, while 'r' or 'R' counts only as a
        /// component type.
        /// </summary>
        public bool IsCompType => Ctype == 'c' || Ctype == 'C' || Ctype == 'r' || Ctype == 'R' || Ctype == 'b' || Ctype == 'B';

        public bool IsUnitType => Ctype == 'u' || Ctype == 'U' || Ctype == 'b' || Ctype == 'B';

        public bool IsValveType => Ctype == 'v' || Ctype == 'V';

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
    }
}
