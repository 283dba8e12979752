/*
 * Pairs a language display name with its code, which defaults to "En".
 */
using System;

namespace SelectBusiness.ViewModels {

  public class LanguageViewModel : ViewModelBase {
    public String DisplayName { get; set; }
    public String Code { get; set; }

    public LanguageViewModel() : base() {
      DisplayName = String.Empty;
      Code = "En";
   }

  }
}
