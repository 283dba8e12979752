/*
 * Describes a header identified by an index and two type letters, and classifies it into a
 * TechType. Name joins the kind letter and the index, and UsedBy starts unclaimed as '*' so that
 * TechItem can record which item types use the header.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class TechHeader
    {
        public int Index { get; private set; }

        public string Name { get; private set; }

        public char IdType { get; private set; }

        public char TechKind { get; private set; }

        public char UsedBy { get; set; }

        /// <summary>
        /// Name example: kind 'E' with index 7 gives "E7"; a negative index keeps its sign, so -10
        /// gives "E-10".
        /// </summary>
        public TechHeader(int anIndex, char indexType, char aTechKind)
        {
            Index = anIndex;
            Name = string.Concat(aTechKind, Index.ToString());
            IdType = indexType;
            TechKind = aTechKind;
            UsedBy = '*';
        }

        /// <summary>
        /// Non-negative indexes are classified by kind letter, case-insensitively: M is mechanical,
        /// X counts as mechanical only with id type V, E is electrical and A is an accessory.
        /// Negative indexes ignore the letters, and only -30, -25, -20 and -10 map to a type.
        /// Anything else, such as index 3 with kind Z or index -5, is Unknown.
        /// </summary>
        public TechType Type
        {
            get
            {
                if (Index >= 0)
                {
                    if (TechKind == 'M' || TechKind == 'm')
                    {
                        return TechType.MechanicalData;
                    }
                    if ((TechKind == 'X' || TechKind == 'x') && (IdType == 'V' || IdType == 'v'))
                    {
                        return TechType.MechanicalData;
                    }
                    if (TechKind == 'E' || TechKind == 'e')
                    {
                        return TechType.ElectricalData;
                    }
                    if (TechKind == 'A' || TechKind == 'a')
                    {
                        return TechType.Accessory;
                    }
                }
                else if (Index == -30)
                {
                    return TechType.MOPOption;
                }
                else if (Index == -25)
                {
                    return TechType.TemperatureRange;
                }
                else if (Index == -20)
                {
                    return TechType.MaxBulbTemp;
                }
                else if (Index == -10)
                {
                    return TechType.Controller;
                }
                return TechType.Unknown;
            }
        }
    }
}
