/*
 * Notification kinds stored in IDTTransactionData.Notification; the default value 0 is
 * CARD_REMOVED.
 */
namespace IDTechSDK
{
    public enum EVENT_NOTIFICATION_Types
    {
        CARD_REMOVED,
        NONE,
        POWER_OFF,
        POWER_ON,
    }
}
