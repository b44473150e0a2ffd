namespace be.cyladex.guitable.guitable.constants
{
    /// <summary>
    /// What an internal (or multimedia) GUI button does, kept in its function set's action.
    /// </summary>
    public enum Activators
    {
        Screenload = 1,
        SubTransOpen = 2,
        SubTransUrlOpen = 3,
        Subtrans = 4,
        UndefinedAction = 5,
        CheckFilePresence = 6
    }
}
