/*
 * A handler type that receives one string and returns nothing.
 */
namespace IDTechSDK
{
    public delegate void CancelPromptCallback(string ip);
}
