/*
 * Builds the FlowDocument for an information dialog in one of two forms. The first constructor
 * shows a per-language disclaimer file plus version text taken from MainViewModel. The second
 * shows release notes for the software, the data, or both, with an optional Continue button. Both
 * assemble a markup string, pass the whole string through GetTranslatedText for the current
 * language, and hand the result to XamlFactory. A missing file yields an error paragraph instead,
 * so the document is still built.
 */
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using SelectConfiguration;
using System;
using System.IO;
using System.Text;
using System.Windows.Documents;

namespace SelectDesktop.ViewModels
{
    public class InfoViewModel : BindableBase
    {
        private FlowDocument _infoDocument;
        private string _title;
        private bool _showContinueButton;

        protected ILanguageProvider LanguageTranslator { get; private set; }

        #region Properties

        public FlowDocument InfoDocument
        {
            get
            {
                return _infoDocument;
            }

            set
            {
                SetProperty(ref _infoDocument, value, nameof(InfoDocument));
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                SetProperty(ref _title, value, nameof(Title));
            }
        }

        public bool ShowContinueButton
        {
            get
            {
                return _showContinueButton;
            }

            set
            {
                SetProperty(ref _showContinueButton, value, nameof(ShowContinueButton));
            }
        }

        #endregion

        #region Constructors

        public InfoViewModel(MainViewModel mainViewModel, Tools.XamlFactory xamlFactory, ILanguageProvider languageTranslator)
        {
            LanguageTranslator = languageTranslator;

            var xamlString = new StringBuilder();
            Title = languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Info");
            ShowContinueButton = false;

            // Looked up under the application base directory; for language de this is
            // <base>LocalisedFiles\Disclaimer\de.txt.
            var disclaimerPath = "LocalisedFiles\\Disclaimer\\" + Properties.Settings.Default.Language + ".txt";
            var disclaimerPathFull = AppDomain.CurrentDomain.BaseDirectory + disclaimerPath;
            if (File.Exists(disclaimerPathFull))
            {
                xamlString.AppendLine("<Section Margin=\"0 0 0 40\">");
                xamlString.AppendLine("<Paragraph FontSize=\"20\" FontWeight=\"Bold\" Margin=\"0\">[key.Disclaimer]</Paragraph>");
                // The file text is inserted as-is inside the Section, so it must itself be valid
                // markup at that position.
                xamlString.AppendLine(File.ReadAllText(disclaimerPathFull, Encoding.UTF8));
                xamlString.AppendLine("</Section>");
            }
            else
            {
                xamlString.AppendLine("<Section Margin=\"0 0 0 40\"><Paragraph>ERROR: No disclaimer file</Paragraph></Section>");
            }

            xamlString.AppendLine("<Section Margin=\"0 0 0 40\"><Paragraph FontSize=\"20\" FontWeight=\"Bold\" Margin=\"0\">[key.Version]</Paragraph><Paragraph>");
            xamlString.AppendLine(mainViewModel.SoftwareVersionInfo);
            xamlString.AppendLine("</Paragraph><Paragraph>");
            xamlString.AppendLine(mainViewModel.DataVersionInfo);
            xamlString.AppendLine("</Paragraph><Paragraph>");
            xamlString.AppendLine(mainViewModel.ASEREPVersionMoreInfo);
            xamlString.AppendLine("</Paragraph></Section>");
            // Translation runs over the fully assembled markup, including the [key.Disclaimer] and
            // [key.Version] markers written above.
            var infoDocumentContent = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, xamlString.ToString());

            InfoDocument = xamlFactory.GetInfoDocumentFromHtmlString(infoDocumentContent);
        }

        public InfoViewModel(Tools.XamlFactory xamlFactory, ILanguageProvider languageTranslator, bool software, bool data, bool showContinue)
        {
            LanguageTranslator = languageTranslator;
            var xamlString = new StringBuilder();
            Title = languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "ReleaseNotes");
            ShowContinueButton = showContinue;
            if(software)
            {
                // Software notes come from LocalisedFiles\ReleaseNotes\notes-<language>.txt under
                // the base directory.
                var softwareNotesFile = "notes-" + Properties.Settings.Default.Language + ".txt";
                var softwareNotesFilePath = AppDomain.CurrentDomain.BaseDirectory + "LocalisedFiles\\ReleaseNotes\\" + softwareNotesFile;
                if (File.Exists(softwareNotesFilePath))
                {
                    xamlString.AppendLine("<Section Margin=\"0 0 0 40\"><Paragraph>");
                    xamlString.AppendLine(File.ReadAllText(softwareNotesFilePath, Encoding.UTF8));
                    xamlString.AppendLine("</Paragraph></Section>");
                }
                else
                {
                    xamlString.AppendLine("<Section Margin=\"0 0 0 40\"><Paragraph>ERROR: No softwareNotes file</Paragraph></Section>");
                }
            }

            if (data)
            {
                // Exact, case-sensitive match: only the setting value true, not True, chooses the
                // local application-data location. Any other value reads from the install path
                // under the base directory.
                var currentVersion = Config.GetSetting("AllowUpdates") == "true";
                var appSubFolderPath = currentVersion ? Config.GetSetting("AppDataPath") : Config.GetSetting("AppDataInstallPath");
                var localStart = currentVersion ? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) 
                    : AppDomain.CurrentDomain.BaseDirectory;
                // For builds other than MVC5Select, a per-build folder is appended: BuildSource's
                // FolderName when set, else the build configuration's name, then a backslash. For
                // example, a path setting Data\ and folder name X give localStart +
                // Data\X\notes-<language>.txt.
                if (Config.BuildConfiguration != SelectConfiguration.BuildVersion.MVC5Select)
                {
                    appSubFolderPath = appSubFolderPath + (!string.IsNullOrEmpty(Config.BuildSource?.FolderName) ? Config.BuildSource?.FolderName : Config.BuildConfiguration.ToString()) + "\\";
                }
                var dataNotesFile = "notes-" + Properties.Settings.Default.Language + ".txt";
                // Plain concatenation: any separator between localStart and the sub-folder has to
                // come from the setting values.
                var dataNotesFilePath = localStart + appSubFolderPath + dataNotesFile;
                if (File.Exists(dataNotesFilePath))
                {
                    xamlString.AppendLine("<Section Margin=\"0 0 0 40\"><Paragraph>");
                    xamlString.AppendLine(File.ReadAllText(dataNotesFilePath, Encoding.UTF8));
                    xamlString.AppendLine("</Paragraph></Section>");
                }
                else
                {
                    xamlString.AppendLine("<Section Margin=\"0 0 0 40\"><Paragraph>ERROR: No dataNotes file</Paragraph></Section>");
                }
            }
            // With both flags false the string is empty, and an empty document is requested.
            var infoDocumentContent = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, xamlString.ToString());

            // Uses the release-notes builder, not the info builder that the first constructor
            // uses.
            InfoDocument = xamlFactory.GetReleaseNotesDocumentFromHtmlString(infoDocumentContent);
        }

        #endregion
    }
}
