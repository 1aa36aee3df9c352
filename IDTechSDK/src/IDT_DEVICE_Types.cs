/*
 * Reader models; NEO2 and IDT_DEVICE_NEO_II share the value 19, so they compare equal and ToString
 * may give either name.
 */
namespace IDTechSDK
{
    public enum IDT_DEVICE_Types
    {
        IDT_DEVICE_AUGUSTA_EVO = 1,
        IDT_DEVICE_GEN8 = 2,
        IDT_DEVICE_KIOSK_EMV_LITE = 3,
        IDT_DEVICE_KIOSK_III = 4,
        IDT_DEVICE_KIOSK_IV = 5,
        IDT_DEVICE_KIOSK_V = 6,
        IDT_DEVICE_NEO_II = 19,
        IDT_DEVICE_SMARTPAD_III = 7,
        IDT_DEVICE_SPECTRUM_PRO = 8,
        IDT_DEVICE_SUPERIOR = 9,
        IDT_DEVICE_UNIPAY = 10,
        IDT_DEVICE_UNIPAY_III = 11,
        IDT_DEVICE_VP3300 = 12,
        IDT_DEVICE_VP5300 = 13,
        IDT_DEVICE_VP6300 = 14,
        IDT_DEVICE_VP8800 = 15,
        IDT_DEVICE_WEARABLE = 16,
        NEO2 = 19,
        /// <summary>
        /// This value, 17, is its own and is not the NEO II's 19.
        /// </summary>
        idtech_neo2_115792 = 17,
    }
}
