/*
 * Pairs a country's two-letter ISO code with its display name.
 */
namespace SelectBusiness.ViewModels
{
	public class CountryViewModel : ViewModelBase
	{
		public string ISOTwoLetterCode { get; set; }

		public string DisplayName { get; set; }
	}
}
