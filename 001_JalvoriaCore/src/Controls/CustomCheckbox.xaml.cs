/*
 * Grial checkbox extended with a bindable RecordId string, so each box can carry the id of the
 * record it represents.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Controls
{
    public class CustomCheckbox : Checkbox
    {
        #region Properties
        /// <summary>
        /// Defaults to an empty string, not null, and is OneWay, so ids flow only from the binding
        /// source into the box.
        /// </summary>
        public static readonly BindableProperty RecordIdProperty = BindableProperty.Create (
            propertyName: "RecordId",
            returnType: typeof (string),
            declaringType: typeof (CustomCheckbox),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay);

        public string RecordId {
            get { return (string)GetValue (RecordIdProperty); }
            set {
                SetValue (RecordIdProperty, value);
            }
        }
        #endregion
    }
}
