/*
 * Keeps one platform configuration per platform type for a single element, creating it on the
 * first request through On and returning the same instance after that.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers
{
	internal class PlatformConfigurationRegistry<TElement> : IElementConfiguration<TElement> where TElement : Element
	{
		private readonly TElement _element;

		private readonly Dictionary<Type, object> _platformSpecifics = new Dictionary<Type, object> ();

		internal PlatformConfigurationRegistry(TElement element)
		{
			_element = element;
		}

		public IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform
		{
			// Because the lookup is keyed by the platform type itself, repeated calls for the same
			// T never call Configuration.Create again.
			if (_platformSpecifics.ContainsKey (typeof ( T )))
				return ( IPlatformElementConfiguration<T, TElement> ) _platformSpecifics[typeof ( T )];

			var platform = Configuration<T, TElement>.Create (_element);
			_platformSpecifics.Add (typeof ( T ), platform);

			return platform;
		}
	}
}
