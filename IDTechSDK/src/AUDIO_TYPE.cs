/*
 * Two members with implicit values: PATTERNS is 0 and MUSIC is 1.
 */
namespace IDTechSDK
{
    public enum AUDIO_TYPE
    {
        PATTERNS,
        MUSIC,
    }
}
