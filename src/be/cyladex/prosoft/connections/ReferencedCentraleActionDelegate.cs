namespace be.cyladex.prosoft.connections
{
   /// <summary>
   /// Delegate voor events die te maken hebben met een actie op de centrale die meer dan een optie
   /// gebruikt. (hierbij gaat het meestal om de zoekresultaten).
   /// </summary>
   /// <param name="result">Het resultaat.</param> 
   /// <param name="cc">De CentraleConnection.</param>
   /// Opgevangen door de klasse die de actie moet uitvoeren.
   internal delegate void ReferencedCentraleActionDelegate(int result, CentraleConnection cc);
}
