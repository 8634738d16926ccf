using System;
using System.ComponentModel;

namespace EngineBase.ThemeEx
{
    /// <summary>
    /// The application's current theme; windows follow its ThemeSource changes.
    /// </summary>
    public class AppearanceManager : INotifyPropertyChanged
    {
        static readonly AppearanceManager current = new AppearanceManager();

        Uri themeSource;

        public static AppearanceManager Current
        {
            get { return current; }
        }

        public Uri ThemeSource
        {
            get { return themeSource; }
            set
            {
                if (themeSource != value)
                {
                    themeSource = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ThemeSource"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
