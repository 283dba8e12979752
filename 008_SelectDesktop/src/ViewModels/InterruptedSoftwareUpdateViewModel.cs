/*
 * Holds the choice of what to do with a downloaded file after an interrupted update. It exposes
 * two bindable booleans over one option value. ValidSelection is true for any option other than
 * NotSet.
 */
using DevExpress.Mvvm;
using SelectDesktop.Tools;

namespace SelectDesktop.ViewModels
{
    public class InterruptedSoftwareUpdateViewModel : BindableBase
    {
        private InterruptedUpdateOption _failedUpdatePref;

        public bool DeleteDownloadedMSI {
            get {
                return _failedUpdatePref == InterruptedUpdateOption.DeleteDownloadedMSI;
            }

            // Any assignment, true or false, selects this option. Both booleans are re-notified
            // because they always change together.
            set {
                _failedUpdatePref = InterruptedUpdateOption.DeleteDownloadedMSI;
                UpdateBooleanOptions();
            }
        }

        public bool KeepDownloadedMSI {
            get {
                return _failedUpdatePref == InterruptedUpdateOption.KeepDownloadedMSI;
            }

            set {
                _failedUpdatePref = InterruptedUpdateOption.KeepDownloadedMSI;
                UpdateBooleanOptions();
            }
        }

        public bool ValidSelection {
            get {
                return (!(_failedUpdatePref == InterruptedUpdateOption.NotSet));
            }
        }

        protected void UpdateBooleanOptions()
        {
            RaisePropertyChanged("DeleteDownloadedMSI");
            RaisePropertyChanged("KeepDownloadedMSI");
        }
    }
}
