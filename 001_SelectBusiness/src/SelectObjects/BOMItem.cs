/*
 * Holds one bill-of-materials line built from raw row values. The product-type letter maps to a
 * ProductClass regardless of case, the integer category is cast to BOMCategory, and motor rows
 * keep their name translation key in place of the name.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class BoMItem
    {
        public int Index { get; set; }
        public int ProductWebId { get; set; }
        public ProductClass ProductType { get; set; }
        public BOMCategory Category{get;set;}
        public string ItemNumber { get; set; }
        public string ItemName { get; set; }
        public int ItemNameTransKey { get; set; }
        public int ItemDescriptionTransKey { get; set; }

        public BoMItem(int index, int webId, char productType, int category, string itemNumber, string itemName, int nameTransKey, int descTransKey)
        {
            this.Index = index;
            this.ProductWebId = webId;
            // Any letter other than C, U or V leaves ProductType at the enum's default value.
            switch (productType)
            {
                case 'C':
                case 'c': { this.ProductType = ProductClass.Compressor; break; }
                case 'U':
                case 'u': { this.ProductType = ProductClass.CondUnit; break; }
                case 'V':
                case 'v': { this.ProductType = ProductClass.Component; break; }
            }
            this.Category = (BOMCategory)category;
            this.ItemNumber = itemNumber;
            this.ItemName = itemName;
            // For motor rows the supplied itemName is discarded, e.g. nameTransKey 1234 gives
            // ItemName "1234".
            if (category == (int)BOMCategory.Motor)
            {
                this.ItemName = nameTransKey.ToString();
            }

            this.ItemNameTransKey = nameTransKey;
            this.ItemDescriptionTransKey = descTransKey;
        }
    }
}
