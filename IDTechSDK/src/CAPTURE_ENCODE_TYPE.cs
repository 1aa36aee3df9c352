/*
 * TRACK_1 is 0 and TRACK_3 is 1; the enhanced MSR parser sets TRACK_1 when track 1 starts with
 * '%'.
 */
namespace IDTechSDK
{
    public enum CAPTURE_ENCODE_TYPE
    {
        TRACK_1,
        TRACK_3,
    }
}
