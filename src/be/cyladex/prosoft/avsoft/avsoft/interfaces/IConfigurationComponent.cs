/*
 * Contract for a component that exposes its selected configuration as a read-only string.
 */
namespace be.cyladex.prosoft.avsoft.avsoft.interfaces {
    public interface IConfigurationComponent {
        string SelectedConfigString { get; }
    }
}
