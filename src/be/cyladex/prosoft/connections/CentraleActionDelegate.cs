namespace be.cyladex.prosoft.connections
{
   /// <summary>
   /// Delegate voor events die te maken hebben met een actie op de centrale, en het resultaat daarvan.
   /// </summary>
   /// <param name="option">De optie waarmee de actie werd uitgevoerd</param>
   /// <param name="result">Het resultaat van de actie.</param>      
   /// Opgevangen door de klasse die de actie moet uitvoeren.
   public delegate void CentraleActionDelegate(int option, int result);
}
