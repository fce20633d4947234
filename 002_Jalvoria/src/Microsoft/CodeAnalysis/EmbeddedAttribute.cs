/*
 * Declares a sealed marker attribute with no members, so applying it records only that it is
 * present.
 */
namespace Microsoft.CodeAnalysis
{
	/// <summary>
	/// Permitted on types, constructors, methods, properties, fields and events, but not on
	/// parameters, return values or generic parameters.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Delegate)]
	sealed class EmbeddedAttribute : global::System.Attribute
	{
	}
}
