using System.Windows;
using DevExpress.Xpf.Ribbon;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.Concrete;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Base class for ribbon windows that need a language translator.
    /// </summary>
    public class SelectDesktopRibbonWindowBase : DXRibbonWindow
    {
        /// <summary>
        /// Gets or sets the language translator.
        /// </summary>
        /// <value>
        /// The language translator.
        /// </value>
        public ILanguageProvider LanguageTranslator { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectDesktopRibbonWindowBase" /> class.
        /// </summary>
        public SelectDesktopRibbonWindowBase()
        {
            // The translator is fetched directly here since we can't use Ninject to create the instance
            this.LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
        }
    }
}
