/*
 * Lazily resolves one shared IHealthService: IsSupported reports whether the factory produced an
 * instance, and Current returns it or throws NotImplementedException when it is null.
 * CreateHealthService returns null, so IsSupported is false and Current throws.
 */
using System;
using Jalvoria.Core.Helpers;

namespace Jalvoria.Core.Helpers
{
  public class CrossHealth
    {
        
        /// <summary>
        /// PublicationOnly lets several threads run the factory at once and keeps the first result;
        /// an exception is not cached, so a later access retries.
        /// </summary>
        static readonly Lazy<IHealthService> Implementation = new Lazy<IHealthService>(CreateHealthService, System.Threading.LazyThreadSafetyMode.PublicationOnly);

        
        public static bool IsSupported => Implementation.Value != null;

        public static IHealthService Current
        {
            get
            {
                var ret = Implementation.Value;
                if (ret == null)
                {
                    throw NotImplementedInReferenceAssembly();
                }
                return ret;
            }
        }

        private static IHealthService CreateHealthService() {

            return null;
        }

        static Exception NotImplementedInReferenceAssembly() => new NotImplementedException("This functionality is not implemented in the portable version of this assembly. You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
    }
}
