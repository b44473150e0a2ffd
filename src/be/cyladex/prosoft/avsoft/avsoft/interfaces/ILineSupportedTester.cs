/*
 * Contract for testers that exposes two settable flags, AddCarriageReturn and AddLineFeed.
 */
namespace be.cyladex.prosoft.avsoft.avsoft.interfaces {
    interface ILineSupportedTester {
        bool AddCarriageReturn { get; set; }
        bool AddLineFeed { get; set; }
    }
}
