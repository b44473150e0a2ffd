namespace be.cyladex.guitable.guitable
{
    /// <summary>
    /// GUI kinds by their TDS number.
    /// </summary>
    public static class TTGuiClass
    {
        /// <summary>The GUI built from the servus tables (iSGUI, TDS15101), as FormSmartGui sets it.</summary>
        public const int serVus = 15101;
    }
}
