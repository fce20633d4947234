/*
 * One reminder of the My Reminders page. Tapping its row flips Active in code while the row's
 * switch is bound to it, so Active raises PropertyChanged. The class implements
 * INotifyPropertyChanged itself, as UserDataRecord does, so that it stays a plain JSON object.
 */
using System.ComponentModel;

namespace Jalvoria.Core.Models.Notification
{
    public class NotificationTypeGroupItem : INotifyPropertyChanged
    {
        private bool _active;

        public NotificationTypeGroupItem()
        {
            RecordId = string.Empty;
            Title = string.Empty;
            Description = string.Empty;
            Times = string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string RecordId { get; set; }
        public DataType Type { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Times { get; set; }

        public bool Active
        {
            get { return _active; }
            set
            {
                if (_active == value)
                {
                    return;
                }
                _active = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Active)));
            }
        }
    }
}
