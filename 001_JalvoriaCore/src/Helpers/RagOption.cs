/*
 * Options numbered NoRag at 0 through Rag4 at 4; NoRag is the default.
 */
namespace Jalvoria.Core.Helpers
{
    public enum RagOption
    {
        NoRag = 0,
        Rag1 = 1,
        Rag2 = 2,
        Rag3 = 3,
        Rag4 = 4
    }
}
