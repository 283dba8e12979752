using System;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// All classes that will be serialized and used in controllers must be of type ViewModelBase
    /// </summary>
    [Serializable]
    public class ViewModelBase : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The event is only declared; no member of this class raises it.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
