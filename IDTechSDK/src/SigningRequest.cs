/*
 * Adds one public string field, errorMessage, to this partial class.
 */
namespace IDTechSDK
{
    public partial class SigningRequest
    {
        public string errorMessage;
    }
}
