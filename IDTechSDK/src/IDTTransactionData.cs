/*
 * Carries everything one card read or transaction reports: MSR track text and lengths, encrypted
 * and hashed tracks, captured PAN parts, PIN data, EMV tag sets, and result and error codes. All
 * fields are public and are filled from outside the class. setTransactionAttributes turns the bits
 * of an attribute byte into the contactless and contact-slot flags. Instances travel to the
 * program through sendCallback or through the swipe and key prompt callbacks.
 */
namespace IDTechSDK
{
    public partial class IDTTransactionData
    {
        /// <summary>
        /// Leaves every field at its default: null arrays and strings, zero bytes, false bools and
        /// zero enums.
        /// </summary>
        public IDTTransactionData() { }

        /// <summary>
        /// Reads the card's attribute bytes: bit 0x01 of the first marks a contactless read, bit
        /// 0x04 a card in the contact slot. The second byte carries nothing read here.
        /// </summary>
        public static void setTransactionAttributes(byte attributeByte, ref IDTTransactionData cData, byte attribute2)
        {
            // Flags are only ever set to 1 and never cleared here, so a reused cData keeps flags
            // from an earlier read; for example, 0x05 sets both isCTLS and iccPresent.
            if ((attributeByte & 0x01) == 0x01)
            {
                // A null cData throws only when one of the two bits is set, because cData is read
                // nowhere else.
                cData.isCTLS = 1;
            }
            if ((attributeByte & 0x04) == 0x04)
            {
                cData.iccPresent = 1;
            }
        }

        public CAPTURE_ENCRYPT_TYPE captureEncryptType;
        public CAPTURE_CARD_TYPE captureCardType;
        public CAPTURE_ENCODE_TYPE msr_cardType;
        /// <summary>
        /// isCTLS and iccPresent are bytes used as flags, holding 0 or 1.
        /// </summary>
        public byte isCTLS;
        public byte iccPresent;
        public EVENT_TRANSACTION_DATA_Types Event;
        public EVENT_NOTIFICATION_Types Notification;
        public string device_RSN;
        public string fastEMV;
        public string msr_track1;
        public string msr_track2;
        public string msr_track3;
        /// <summary>
        /// Track lengths are kept apart from the track strings and are not derived from them here.
        /// </summary>
        public int msr_track1Length;
        public int msr_track2Length;
        public int msr_track3Length;
        public byte[] msr_rawData;
        public byte msr_captureEncodeStatus;
        public byte msr_errorCode;
        public byte[] msr_encTrack1;
        public byte[] msr_encTrack2;
        public byte[] msr_encTrack3;
        public byte[] msr_hashTrack1;
        public byte[] msr_hashTrack2;
        public byte[] msr_hashTrack3;
        public byte[] msr_sessionID;
        public byte[] msr_KSN;
        public byte[] captured_InitialVector;
        public byte[] captured_KSN;
        public byte[] captured_PAN;
        public string captured_firstPANDigits;
        public string captured_lastPANDigits;
        public byte[] captured_Expiry;
        public byte[] captured_CSC;
        public bool captured_SHA256;
        public byte[] captured_MACValue;
        public byte[] captured_MACKSN;
        public byte[] mac;
        public byte[] macKSN;
        /// <summary>
        /// PIN data is kept as strings, unlike the byte arrays of the MSR and EMV fields.
        /// </summary>
        public string pin_pinblock;
        public string pin_KSN;
        public string pin_KeyEntry;
        public CTLS_APPLICATION ctlsApplication;
        public EMV_RESULT_CODE emv_resultCode;
        public byte[] emv_unencryptedTags;
        public byte[] emv_maskedTags;
        public byte[] emv_encryptedTags;
        public byte[] emv_clearingRecord;
        public byte[] emv_encipheredOnlinePIN;
        public bool emv_hasAdvise;
        public bool emv_hasReversal;
        public TRANS_ERROR_CODE emv_transaction_Error_Code;
        public EXTENDED_STATUS_CODES emv_ESC;
        public CEMV_APP_ERROR_FN emv_appErrorFn;
        public CEMV_APP_ERROR_STATE emv_appErrorState;
        public RF_STATE emv_RF_State;
        public byte emv_rfStateCode;
        public byte SW1;
        public byte SW2;
    }
}
