/*
 * A language choice: a display name, empty by default, and a code that defaults to "En".
 */
namespace SelectBusiness.ViewModels
{
    public class LanguageViewModel : ViewModelBase
    {
        public string DisplayName { get; set; }
        public string Code { get; set; }
        public LanguageViewModel()
        {
            DisplayName = string.Empty;
            Code = "En";
        }
    }
}
