/*
 * Holds one menu entry: display text, icon, colours, and either a target page type with navigation
 * flags or a command with a parameter. The two constructors cover those two uses. The
 * parameterless constructor leaves every value at its field default, so properties are set
 * afterwards. Text colours are read from the application's resource dictionary when the object is
 * created. Application.Current must therefore exist and define InverseTextColor, and DisabledColor
 * for disabled items, before any instance is made. The class has no base type and raises no change
 * notification, so values changed after a view binds are not pushed to the UI.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers.Ui
{
    public class CustomMenuItem
    {
        /// <summary>
        /// Index starts at 1 rather than 0 until a caller assigns it.
        /// </summary>
        private int _index = 1;
        private bool _isLanding;
        private System.Type _pageType;
        private object _parameter;
        private bool _isModal;
        private bool _isResetReminders;
        private bool _isLastItem;
        private ICommand _command;
        private Color defaultTextColor = (Color)Application.Current.Resources["InverseTextColor"];
        private string _name = string.Empty;
        private string _description = string.Empty;
        private string _icon = string.Empty;
        private string _image = string.Empty;
        private bool _isEnabled = true;
        /// <summary>
        /// Field initialisers run on every constructor path, including the parameterless one, so
        /// each instance does a resource lookup and cast. A missing key or a non-Color value throws
        /// at construction.
        /// </summary>
        private Color _textColor = (Color)Application.Current.Resources["InverseTextColor"];

        public CustomMenuItem()
        {
        }

        /// <summary>
        /// Navigation constructor: stores the page type, the flags and an optional parameter. When
        /// isEnabled is false, the text colour is switched to the DisabledColor resource. For
        /// example, passing false as the last argument gives DisabledColor, while leaving the
        /// default true keeps InverseTextColor.
        /// </summary>
        public CustomMenuItem(
            string name,
            string icon,
            System.Type pageType,
            bool isLanding,
            bool isModal,
            bool isResetReminders,
            object parameter = null,
            bool isEnabled = true)
        {
            this._name = name;
            this._icon = icon;
            this._isLanding = isLanding;
            this._pageType = pageType;
            this._parameter = parameter;
            this._isModal = isModal;
            this._isResetReminders = isResetReminders;
            this._isEnabled = isEnabled;

            if (!this._isEnabled)
            {
                this._textColor = (Color)Application.Current.Resources["DisabledColor"];
            }
        }

        /// <summary>
        /// Command constructor: leaves the page type null, every navigation flag false and
        /// IsEnabled true. The text colour therefore stays at InverseTextColor.
        /// </summary>
        public CustomMenuItem(string name, string icon, ICommand command, object parameter)
        {
            this._name = name;
            this._icon = icon;
            this._command = command;
            this._parameter = parameter;
        }

        public ICommand Command
        {
            get
            {
                return this._command;
            }

            set
            {
                this._command = value;
            }
        }

        public int Index
        {
            get
            {
                return this._index;
            }

            set
            {
                this._index = value;
            }
        }

        public Color TextColor
        {
            get
            {
                return this._textColor;
            }

            set
            {
                this._textColor = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
            }
        }

        public bool IsLanding
        {
            get
            {
                return this._isLanding;
            }

            set
            {
                this._isLanding = value;
            }
        }

        public string Icon
        {
            get
            {
                return this._icon;
            }

            set
            {
                this._icon = value;
            }
        }

        public System.Type PageType
        {
            get
            {
                return this._pageType;
            }

            set
            {
                this._pageType = value;
            }
        }

        public object Parameter
        {
            get
            {
                return this._parameter;
            }

            set
            {
                this._parameter = value;
            }
        }

        public bool IsModal
        {
            get
            {
                return this._isModal;
            }

            set
            {
                this._isModal = value;
            }
        }

        public bool IsResetReminders
        {
            get
            {
                return this._isResetReminders;
            }

            set
            {
                this._isResetReminders = value;
            }
        }

        public string Image
        {
            get
            {
                return this._image;
            }

            set
            {
                this._image = value;
            }
        }

        public string Description
        {
            get
            {
                return this._description;
            }

            set
            {
                this._description = value;
            }
        }

        /// <summary>
        /// Computed on each read. It is true only when Description contains a non-whitespace
        /// character; null, empty or all-space text gives false.
        /// </summary>
        public bool HasDescription
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.Description);
            }
        }

        /// <summary>
        /// Setting this after construction does not change TextColor. Only the navigation
        /// constructor derives the disabled colour.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this._isEnabled;
            }

            set
            {
                this._isEnabled = value;
            }
        }

        /// <summary>
        /// Neither constructor sets this, so it stays false until a caller assigns it.
        /// </summary>
        public bool IsLastItem
        {
            get
            {
                return this._isLastItem;
            }

            set
            {
                this._isLastItem = value;
            }
        }
    }
}
