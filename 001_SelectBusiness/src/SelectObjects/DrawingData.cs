/*
 * Describes one drawing entry by index, name, kind and subkind, and derives its file name from the
 * checksum and extension.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class DrawingData
    {
        public int Index { get; set; }
        public String Name { get; set; }
        public String Kind { get; set; }
        public String SubKind { get; set; }
        public String Checksum { get; set; }
        public String Extension { get; set; }

        public String FileName
        {
            get
            {
                // Neither part is checked, so checksum "abc" and extension "pdf" give "abc.pdf". A
                // null part leaves just the dot beside the other part.
                return Checksum + "." + Extension;
            }
        }

        public DrawingData(int index, String name, String kind, String subKind, String checksum, String ext)
        {
            this.Index = index;
            this.Name = name;
            this.Kind = kind;
            this.SubKind = subKind;
            this.Checksum = checksum;
            this.Extension = ext;
        }
    }
}
