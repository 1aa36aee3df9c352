/*
 * A delegate given a reader's ip and the RETURN_CODE of a failure.
 */
namespace IDTechSDK
{
    public delegate void FailureCallback(string ip, RETURN_CODE errorCode);
}
