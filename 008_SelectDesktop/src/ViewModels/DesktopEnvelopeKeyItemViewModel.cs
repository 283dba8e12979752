/*
 * Wraps a business envelope key item for the desktop view. The constructor copies its index,
 * colour, name and cross-hatch flag. IsVisible starts false, and each assignment to it raises
 * IsVisibleChanged so a listener can react.
 */
using DevExpress.Mvvm;
using SelectBusiness.ViewModels;
using System;
using System.Drawing;

namespace SelectDesktop.ViewModels
{
    public class DesktopEnvelopeKeyItemViewModel : BindableBase
    {
        #region Fields

        private bool _isVisible;

        #endregion
        #region Properties

        public int EnvelopeIndex { get; set; }

        public Color KeyColour { get; set; }

        public string KeyName { get; set; }

        public bool IsCrossHatched { get; set; }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }

            set
            {
                SetProperty(ref _isVisible, value, nameof(IsVisible));
                // Fires even when the value is unchanged and SetProperty raised no
                // PropertyChanged.
                IsVisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion
        #region Events

        public event EventHandler IsVisibleChanged;

        #endregion
        #region Constructors

        public DesktopEnvelopeKeyItemViewModel(EnvelopeKeyItemViewModel keyItem)
        {
            EnvelopeIndex = keyItem.EnvelopeIndex;
            KeyColour = keyItem.KeyColour;
            KeyName = keyItem.KeyName;
            IsCrossHatched = keyItem.IsCrossHatched;
        }

        #endregion
    }
}
