/*
 * Parameterless callback with no result, visible outside the assembly.
 */
namespace be.cyladex.prosoft.diagnostics
{
   public delegate void RefreshDelegate ();
}
