/*
 * Describes a currency by ISO code, symbol, and a display name built from a bracketed key pattern.
 */
using System.Globalization;

namespace SelectBusiness.ViewModels
{
	public class CurrencyViewModel : ViewModelBase
	{
		public string DisplayName { get; set; }

		public string Symbol { get; set; }

		public string ThreeLetterISO { get; set; }

		public CurrencyViewModel(RegionInfo regionInfo)
		{
			// The ISO code fills both placeholders, so USD gives "[key.Currency_USD] (USD)".
			DisplayName = string.Format("[key.Currency_{0}] ({0})", regionInfo.ISOCurrencySymbol);
			Symbol = regionInfo.CurrencySymbol;
			ThreeLetterISO = regionInfo.ISOCurrencySymbol;
		}

		public CurrencyViewModel(string threeLetterISO, string symbol)
		{
			Symbol = symbol;
			ThreeLetterISO = threeLetterISO;
			DisplayName = string.Format("[key.Currency_{0}] ({0})", threeLetterISO);
		}
	}
}
