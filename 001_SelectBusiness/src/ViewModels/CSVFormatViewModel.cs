/*
 * Pairs a CSV format code with the name shown for it.
 */
namespace SelectBusiness.ViewModels
{
	public class CSVFormatViewModel : ViewModelBase
	{
		public string DisplayName { get; set; }

		public int Code { get; set; }

		public CSVFormatViewModel()
		{
			DisplayName = string.Empty;
			Code = 0;
		}
	}
}
