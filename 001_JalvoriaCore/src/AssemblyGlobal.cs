namespace Jalvoria.Core
{
    public static class AssemblyGlobal
    {
        public const string Company             = "Jalvoria";
        public const string ProductLine         = "Jalvoria";
        public const string Year                = "2017";
        public const string Copyright           = Company + " - " + Year;
        public const string Configuration       = "Release";
    }
}
