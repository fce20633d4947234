/*
 * Text counterpart of NumericFieldData with the same members but a string Value; the two types are
 * not related by inheritance.
 */
using System;

namespace Jalvoria.Core.Models.Devices
{
    public class TextFieldData
    {
        public TextFieldData() {
            Id = string.Empty;
            Value = string.Empty;
            Unit = string.Empty;
        }
        public string Id { get; set; }
        public string Value { get; set; }
        public string Unit { get; set; }
        public DateTime RecordDate { get; set; }
    }
}
