/*
 * Contract for a window exposing a settable ILanguageProvider as LanguageTranslator.
 */
namespace SelectDesktop.Abstract
{
    using SelectBusiness.Abstract;

    public interface ISelectDesktopWindow
    {
        ILanguageProvider LanguageTranslator { get; set; }
    }
}
