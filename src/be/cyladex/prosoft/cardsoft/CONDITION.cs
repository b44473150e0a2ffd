namespace be.cyladex.prosoft.cardsoft
{
    /// <summary>
    /// Parent options of a condition function selector: ReaderVisual's selectors edit the
    /// condition of a card access rule (FormCondition's selectors keep the default 0).
    /// </summary>
    internal static class CONDITION
    {
        public const int CARD_ACCESS = 1;
    }
}
