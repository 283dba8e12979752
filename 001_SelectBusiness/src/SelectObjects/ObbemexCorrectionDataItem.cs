/*
 * Plain record for one raw correction row; ObbemexCorrectionTable reads its header fields from the
 * first item and builds one row per item.
 */
namespace SelectBusiness.SelectObjects
{
    public class ObbemexCorrectionDataItem
    {
        public int Index { get; set; }

        public int RefrigerantCode { get; set; }

        public char Category { get; set; }

        public double LiqTemp { get; set; }

        public double MinEvap { get; set; }

        public double[] Data { get; set; }

        public ObbemexCorrectionDataItem()
        {

        }
    }
}
