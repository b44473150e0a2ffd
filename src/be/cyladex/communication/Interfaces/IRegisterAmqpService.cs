/*
 * Single-method contract for registering with an AMQP message broker.
 */
namespace be.cyladex.communication.Interfaces
{
    public interface IRegisterAmqpService
    {
        void RegisterToAmqp();
    }

}
