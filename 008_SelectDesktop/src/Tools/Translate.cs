/*
 * Supplies localised text to XAML properties and keeps it current. When XAML applies the extension
 * to an element, ProvideValue returns the translation of the key for the current language setting
 * and remembers the element and its property; the language provider later calls
 * InformLanguageChanged, which writes a fresh translation into that property through reflection.
 * Loaded and Unloaded handlers drop the provider registration while the element is unloaded and
 * restore it, with a refresh, when it loads again.
 */
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectDesktop.ViewModels;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

namespace SelectDesktop.Tools {
    public class Translate : MarkupExtension, ILanguageChangedEventListener
    {
        private ILanguageProvider _languageTranslator;
        private PropertyInfo _targetProperty;
        private object _targetObject;
        private string _key;

        public bool IsUnloaded { get; set; }

        public Translate(string key)
        {
            _key = key;

            // Registration happens on construction, so even an extension that is never applied to
            // an element receives language change notices.
            _languageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            _languageTranslator.AddListener(this);
        }

        [ConstructorArgument("key")]
        public string Key { get { return _key; } set { _key = value; } }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var target = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            // Each further real target gets its own instance so every element keeps its own hooks.
            if (_targetObject is DependencyObject && target.TargetObject is DependencyObject && !ReferenceEquals(_targetObject, target.TargetObject))
                return new Translate(_key).ProvideValue(serviceProvider);
            _targetObject = target.TargetObject;
            if (_targetObject != null && _targetObject is DependencyObject)
            {
                string translation = string.Empty;

                try
                {
                    if (_targetObject is FrameworkElement)
                    {
                        ((FrameworkElement)_targetObject).Unloaded += frameworkElement_Unloaded;
                        ((FrameworkElement)_targetObject).Loaded += frameworkElement_Loaded;
                    }
                    else if (_targetObject is FrameworkContentElement)
                    {
                        ((FrameworkContentElement)_targetObject).Unloaded += frameworkContentElement_Unloaded;
                        ((FrameworkContentElement)_targetObject).Loaded += frameworkContentElement_Loaded;
                    }
                    else
                    {
                        // Other dependency objects get no lifecycle hooks, so their listener stays
                        // registered from construction onward.
                        Console.WriteLine("Translate error: " + _targetObject.ToString());
                    }

                    // The cast throws when the target property is not a dependency property; the
                    // catch below then falls back to the raw key.
                    var dp = (DependencyProperty)target.TargetProperty;
                    // The CLR property with the same name is what UpdateTranslatedText later sets;
                    // if none exists, later updates are silently skipped.
                    _targetProperty = _targetObject.GetType().GetProperty(dp.Name);

                    if (_key != null)
                    {
                        if (_languageTranslator != null)
                            translation = LocaliseText(_key);
                        else
                            translation = _key;
                    }
                    else
                        translation = "Null Key";
                }
                catch (Exception ex)
                {
                    ex.ToDebugLog();
                    Console.WriteLine(ex.Message);
                    // With a null key the result stays an empty string.
                    if (_key != null)
                    {
                        translation = _key;
                    }
                }

                return translation;
            }
            // A target that is not a DependencyObject, such as a shared placeholder inside a
            // template, gets the extension itself back so the value can be provided later for a
            // real element.
            return this;
        }

        private void frameworkContentElement_Unloaded(object sender, RoutedEventArgs e)
        {
            ((FrameworkContentElement)_targetObject).Unloaded -= frameworkContentElement_Unloaded;
            // The Loaded handler stays attached so a reloaded element can turn updates back on.
            _languageTranslator.RemoveListener(this);
            IsUnloaded = true;
        }

        private void frameworkElement_Unloaded(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)_targetObject).Unloaded -= frameworkElement_Unloaded;
            _languageTranslator.RemoveListener(this);
            IsUnloaded = true;
        }

        private void frameworkContentElement_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsUnloaded)
            {
                ((FrameworkContentElement)_targetObject).Unloaded += frameworkContentElement_Unloaded;
                _languageTranslator.AddListener(this);
                IsUnloaded = false;
                // The text is refreshed because the language may have changed while the element
                // was unloaded and not listening.
                UpdateTranslatedText();
            }
        }

        private void frameworkElement_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsUnloaded)
            {
                ((FrameworkElement)_targetObject).Unloaded += frameworkElement_Unloaded;
                _languageTranslator.AddListener(this);
                IsUnloaded = false;
                UpdateTranslatedText();
            }
        }

        private string LocaliseText(string text)
        {
            string result = _languageTranslator.GetTranslatedText(GetCulture(), text);
            return result;
        }

        protected string GetCulture()
        {
            // Read on every lookup, so a changed setting takes effect on the next translation.
            return Properties.Settings.Default.Language;
        }

        public void InformLanguageChanged()
        {
            UpdateTranslatedText();
        }

        private void UpdateTranslatedText()
        {
            try
            {
                string value = _key ?? string.Empty;
                if (_languageTranslator != null)
                {
                    value = LocaliseText(_key);
                }
                // Set through reflection because only the target object and its property info were
                // captured.
                _targetProperty?.SetValue(_targetObject, value, null);
            }
            catch (Exception ex)
            {
                ex.ToDebugLog();
            }
        }

        public static string SparePartsLanguage(string lang) {
            // Only French and German pass through; every other code, null included, maps to
            // English.
            if (lang == "fr" || lang == "de")
                return lang;
            return "en";
        }

        public static string Locale(string lang) {
            // Maps de and fr to their region locales; anything else, null included, falls to
            // en_GB.
            switch (lang) {
                case "de":
                    return "de_DE";
                case "fr":
                    return "fr_FR";
                default:
                    return "en_GB";
            }
        }
    }
}
