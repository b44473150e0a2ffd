/*
 * Callback taking a TTAdres; internal, so usable only within this assembly.
 */
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.diagnostics
{
   internal delegate void ClickHandler(TTAdres adr);
}
