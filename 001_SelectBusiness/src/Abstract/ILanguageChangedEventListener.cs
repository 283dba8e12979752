/*
 * Declares one callback; ILanguageProvider.AddListener and RemoveListener register listeners of
 * this type.
 */
namespace SelectBusiness.Abstract
{
    public interface ILanguageChangedEventListener
    {
        void InformLanguageChanged();
    }
}
