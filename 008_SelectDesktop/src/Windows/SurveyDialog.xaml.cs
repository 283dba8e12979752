/*
 * Asks the user to take a survey and reports through SurveyCompleted whether to stop asking.
 * Opening the survey or choosing never-ask sets it true. Remind-later and closing the window leave
 * it false.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using System.Diagnostics;

namespace SelectDesktop.Windows
{
    public partial class SurveyDialog : DXWindow
    {
        #region Properties

        public bool SurveyCompleted { get; set; }

        #endregion

        #region Constructor

        public SurveyDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Events
        
        private void btnTakeSurvey_Click(object sender, RoutedEventArgs e)
        {
            // Opens the survey address with the system's default handler, then marks the survey as
            // done.
            Process.Start("https://survey.example/jfe/form/survey");
            SurveyCompleted = true;
            Close();
        }

        private void btnRemindLater_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnNeverAsk_Click(object sender, RoutedEventArgs e)
        {
            SurveyCompleted = true;
            Close();
        }
        #endregion
    }
}
