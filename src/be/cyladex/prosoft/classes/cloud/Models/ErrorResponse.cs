/*
 * Holds the fields of an error reply. It has no JsonProperty attributes, so the serializer's own
 * name matching decides which keys fill these properties.
 */
namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public class ErrorResponse
    {
        public long Timestamp { get; set; }

        public int Status { get; set; }

        public string Error { get; set; }

        public string Message { get; set; }

        public string Path { get; set; }
    }
}
