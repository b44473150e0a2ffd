namespace be.cyladex.prosoft.Classes.cloud.rest.Interfaces
{
    /// <summary>
    /// Lets each model supply its own JSON text through one method.
    /// </summary>
    public interface IJsonSerializable
    {
        /// <summary>
        /// This method should convert the contents of the class to a valid json string
        /// </summary>
        string ConvertToJson();
    }
}
