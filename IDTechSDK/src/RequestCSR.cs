namespace IDTechSDK
{
    public partial class RequestCSR { }
}
