/*
 * Callback contract that ILanguageProvider registers through AddListener and RemoveListener.
 */
namespace SelectBusiness.Abstract
{
    public interface ILanguageChangedEventListener
    {
        void InformLanguageChanged();
    }
}
