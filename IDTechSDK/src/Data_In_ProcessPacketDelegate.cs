/*
 * A delegate that takes a packet's bytes and returns a bool result.
 */
namespace IDTechSDK
{
    public delegate bool Data_In_ProcessPacketDelegate(byte[] data);
}
