namespace IDTechSDK
{
    public partial class SpectrumInfo { }
}
