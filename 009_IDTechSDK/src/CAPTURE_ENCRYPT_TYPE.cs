namespace IDTechSDK
{
    public enum CAPTURE_ENCRYPT_TYPE
    {
        ENHANCED,
        NORMAL,
        PLAINTEXT,
    }
}
