/*
 * Declares SaveNeededHandler, a delegate type that takes no arguments and returns nothing.
 */
namespace be.cyladex.prosoft.avsoft {
    public delegate void SaveNeededHandler();
}
