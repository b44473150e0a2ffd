namespace be.cyladex.prosoft.connections
{
   /// <summary>
   /// Delegate om het upload- download editvenster te kunnen updaten als er iets verandert
   /// in de verzameling van alle actieve connecties.
   /// </summary>
   internal delegate void CentraleUpdateDelegate(CentraleConnection cc);
}
