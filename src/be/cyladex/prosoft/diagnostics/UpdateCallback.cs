/*
 * Public callback that passes a single TTAdres to its handlers.
 */
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.diagnostics
{
  public delegate void UpdateCallback (TTAdres address);
}
