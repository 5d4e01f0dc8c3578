using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core.Wpf
{
    /// <summary>
    /// Base of the wizard's view models: raises <see cref="PropertyChanged"/>.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
