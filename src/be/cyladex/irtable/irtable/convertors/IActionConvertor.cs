/*
 * Contract that maps a serial code to a short action number.
 */
namespace be.cyladex.irtable.irtable.convertors
{
    public interface IActionConvertor
    {
        short GetActionFromSerialCode(SerialCode code);
    }
}
