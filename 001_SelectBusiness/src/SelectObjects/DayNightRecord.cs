/*
 * Holds a named, tagged record with three parallel twelve-element arrays, Temperatures, Days and
 * Nights, which the constructor allocates filled with zeros.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class DayNightRecord
    {
        public String Name { get; set; }
        public Int32 Tag { get; set; }
        public Double[] Temperatures { get; set; }
        public Int32[] Days { get; set; }
        public Int32[] Nights { get; set; }

        public DayNightRecord()
        {
            Temperatures = new double[12];
            Days = new Int32[12];
            Nights = new Int32[12];
        }
    }
}
