// Stand-in for ICSharpCode.Core.Fluent.ViewModels: the callers import the namespace; here it holds
// the base of view models that tell their property changes.
using System.ComponentModel;

namespace ICSharpCode.Core.Fluent.ViewModels
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
