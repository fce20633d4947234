/*
 * One record of the subscription downgrade wizard. Tapping a row flips Enabled in code while the
 * row's switch is bound to it, so Enabled raises PropertyChanged. The class implements
 * INotifyPropertyChanged itself rather than deriving from BindableObject, because the records are
 * posted back to the server and BindableObject's own public properties would be serialized too.
 */
using System.ComponentModel;

namespace Jalvoria.Core.Models.Users
{
    public class UserDataRecord : INotifyPropertyChanged
    {
        private bool _enabled;

        public UserDataRecord()
        {
            Id = string.Empty;
            Title = string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }
        public string Title { get; set; }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Enabled)));
            }
        }
    }
}
