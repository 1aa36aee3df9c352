/*
 * One member, WAITING_FOR_NEW_CART, which is 0 and so the default value.
 */
namespace IDTechSDK
{
    public enum CARD_ACTION
    {
        WAITING_FOR_NEW_CART,
    }
}
