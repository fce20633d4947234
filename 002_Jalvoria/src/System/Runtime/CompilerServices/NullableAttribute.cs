/*
 * Declares a sealed attribute that carries a byte array, with nullable annotations switched on
 * only for this declaration.
 */
#nullable enable
namespace System.Runtime.CompilerServices
{
	[AttributeUsage(
		AttributeTargets.Class |
		AttributeTargets.Event |
		AttributeTargets.Field |
		AttributeTargets.GenericParameter |
		AttributeTargets.Parameter |
		AttributeTargets.Property |
		AttributeTargets.ReturnValue,
		AllowMultiple = false,
		Inherited = false
	)]
	sealed class NullableAttribute : Attribute
	{
		/// <summary>
		/// The one-byte constructor wraps its argument in a one-element array. The array
		/// constructor keeps the caller's array itself without copying it.
		/// </summary>
		public readonly byte[] NullableFlags;

		public NullableAttribute(byte b)
		{
			this.NullableFlags = new[] { b };
		}

		public NullableAttribute(byte[] b)
		{
			this.NullableFlags = b;
		}
	}
}
#nullable restore
