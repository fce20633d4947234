/*
 * Updates Android resource id values the first time Style is used.
 */
#pragma warning disable 1591

namespace Jalvoria.Droid
{
	public partial class Resource
	{
		public partial class Style
		{
			static Style()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			/// <summary>
			/// Private, so Style cannot be instantiated.
			/// </summary>
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
