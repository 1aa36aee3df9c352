namespace IDTechSDK
{
    public enum AUDIO_TYPE
    {
        MUSIC,
        PATTERNS,
    }
}
