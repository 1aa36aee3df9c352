#if DEBUG
#define TRACE
#endif

namespace IDTechSDK {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO.Ports;
    using System.Linq;
    using System.Net.Sockets;
    using System.Text;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Threading.Tasks;
    
    public class IDTech_parse {
        
        private object syncRoot = new object();

        private void parserPlaintextNGAMSRFormat(IDTTransactionData cData, byte[] resData) {
            cData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.PLAINTEXT;
            cData.captureCardType = CAPTURE_CARD_TYPE.CONTACT_L2;
            cData.isCTLS = 0x02;
            cData.msr_track1Length = resData[3];
            cData.msr_track2Length = resData[4];
            cData.msr_track3Length = resData[5];
            Int32 offset = 9;
            if (cData.msr_track1Length > 0) {
                cData.msr_track1 = Common.byteToString(resData, offset, cData.msr_track1Length);
                offset += cData.msr_track1Length;
                if (resData[offset] == 0x0D) {
                    offset++;
                }
            }
            if (cData.msr_track2Length > 0) {
                cData.msr_track2 = Common.byteToString(resData, offset, cData.msr_track2Length);
                String[] strTracks = cData.msr_track2.Split(new Char[] { '=' });
                if (strTracks != null) {
                    if (strTracks.Length > 1) {
                        string pan = strTracks[1];
                        if (pan.Length >= 5) {
                            char ch = pan[4];
                            if (ch == '2' || ch == '6') {
                                cData.iccPresent = 0x01;
                            }
                            if (cData.iccPresent == 0x00) {
                                cData.iccPresent = 0x02;
                            }
                        }
                    }
                }
                offset += cData.msr_track2Length;
                if (resData[offset] == 0x0D) {
                    offset++;
                }
            }
            if (cData.msr_track3Length > 0) {
                cData.msr_track3 = Common.byteToString(resData, offset, cData.msr_track3Length);
                offset += cData.msr_track3Length;
                if (resData[offset] == 0x0D) {
                    offset++;
                }
            }
            cData.msr_rawData = new Byte[offset];
            Array.Copy(resData, cData.msr_rawData, offset);
            cData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
        }

        private void parserUniPayEncryptionMSRFormat(IDTTransactionData cData, byte[] resData) {
            cData.msr_rawData = resData;
            if ((resData[0] & 0x02) == 0x02) {
                cData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.ENHANCED;
            }
            if ((resData[0] & 0x02) == 0x00) {
                cData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.NORMAL;
            }
            
            IDTTransactionData.setTransactionAttributes(resData[0], ref cData, 0x00);
            cData.msr_captureEncodeStatus = resData[5];
            Int32 leng1 = resData[6];
            Int32 leng2 = resData[7];
            Int32 leng3 = resData[8];
            Char dataMask = (Char)resData[9];
            Char encMask = (Char)resData[10];
            Int32 pSize = 8;
            if (cData.captureEncryptType == CAPTURE_ENCRYPT_TYPE.ENHANCED) {
                pSize = 16;
            }
            if ((dataMask & (1<<5)) == (1<<5)) {
                cData.iccPresent = 1;
            }
            if (cData.iccPresent == 0x00) {
                cData.iccPresent = 0x02;
            }
            Int32 posOffset = 11;
            if ((dataMask & 1) == 1) {
                Char[] readData = new Char[leng1];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = (Char)resData[posOffset + i];
                }
                posOffset += leng1;
                cData.msr_track1 = new String(readData);
                cData.msr_track1Length = leng1;
            }
            if ((dataMask & 2) == 2) {
                Char[] readData = new Char[leng2];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = (Char)resData[posOffset + i];
                }
                posOffset += leng2;
                cData.msr_track2 = new String(readData);
                cData.msr_track2Length = leng2;
            }
            if ((dataMask & 4) == 4) {
                Char[] readData = new Char[leng3];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = (Char)resData[posOffset + i];
                }
                posOffset += leng3;
                cData.msr_track3 = new String(readData);
                cData.msr_track3Length = leng3;
            }
            if ((encMask & 1) == 1) {
                Int32 paddingLen = pSize - (leng1 % pSize);
                if (paddingLen == pSize) {
                    paddingLen = 0;
                }
                paddingLen += leng1;
                Byte[] readData = new Byte[paddingLen];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = resData[posOffset + i];
                }
                posOffset += paddingLen;
                cData.msr_encTrack1 = readData;
            }
            if ((encMask & 2) == 2) {
                Int32 paddingLen = pSize - (leng2 % pSize);
                if (paddingLen == pSize) {
                    paddingLen = 0;
                }
                paddingLen += leng2;
                Byte[] readData = new Byte[paddingLen];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = resData[posOffset + i];
                }
                posOffset += paddingLen;
                cData.msr_encTrack2 = readData;
            }
            if ((encMask & 4) == 4) {
                Int32 paddingLen = pSize - (leng3 % pSize);
                if (paddingLen == pSize) {
                    paddingLen = 0;
                }
                paddingLen += leng3;
                Byte[] readData = new Byte[paddingLen];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = resData[posOffset + i];
                }
                posOffset += paddingLen;
                cData.msr_encTrack3 = readData;
            }
            if ((encMask & 64) == 64) {
                Byte[] readData = new Byte[8];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = resData[posOffset + i];
                }
                posOffset += 8;
                cData.msr_sessionID = readData;
            }
            if ((encMask & 8) == 8) {
                Byte[] readData = new Byte[20];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = resData[posOffset + i];
                }
                posOffset += readData.Length;
                cData.msr_hashTrack1 = readData;
            }
            if ((encMask & 16) == 16) {
                Byte[] readData = new Byte[20];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = resData[posOffset + i];
                }
                posOffset += readData.Length;
                cData.msr_hashTrack2 = readData;
            }
            if ((encMask & 32) == 32) {
                Byte[] readData = new Byte[20];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = resData[posOffset + i];
                }
                posOffset += readData.Length;
                cData.msr_hashTrack3 = readData;
            }
            if (resData.Length - posOffset > 10) {
                Char[] readData = new Char[10];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = (Char)resData[posOffset + i];
                }
                posOffset += 10;
                cData.device_RSN = new String(readData);
            }
            if ((encMask & 0x80) == 0x80 && resData.Length - posOffset > 10) {
                Byte[] readData = new Byte[10];
                for (Int32 i = 0; i < readData.Length; i++) {
                    readData[i] = resData[posOffset + i];
                }
                posOffset += readData.Length;
                cData.msr_KSN = readData;
            }
        }




        private void parserUniPayPlaintextMSRFormat(IDTTransactionData cData, byte[] resData) {
            Char[] readData = new Char[resData.Length - 1];
            for (Int32 i = 0; i < readData.Length; i++) {
                readData[i] = (Char)resData[i + 1];
            }
            cData.captureEncryptType = (CAPTURE_ENCRYPT_TYPE)(((resData[0] & 0x02) >> 1) + 1);
            IDTTransactionData.setTransactionAttributes(resData[0], ref cData, 0x00);
            if (resData[1] == '%') {
                var readString = new String(readData);
                var splitterBlocks = readString.Split(new Char[] { '?' });
                cData.msr_cardType = CAPTURE_ENCODE_TYPE.TRACK_1;
                if (splitterBlocks.Count() > 0) {
                    string track1 = splitterBlocks[0];
                    if (track1.Length > 1) {
                        cData.msr_track1 = track1 + "?";
                        cData.msr_track1Length = cData.msr_track1.Length;
                    }
                }
                if (splitterBlocks.Count() > 1) {
                    string track2 = splitterBlocks[1];
                    if (track2.Length > 1) {
                        cData.msr_track2 = track2 + "?";
                        cData.msr_track2Length = cData.msr_track2.Length; 
                    }
                }
                if (splitterBlocks.Count() > 2) {
                    string track3 = splitterBlocks[2];
                    if (track3.Length > 1) {
                        cData.msr_track3 = track3 + "?";
                        cData.msr_track3Length = cData.msr_track3.Length;
                        if (cData.msr_track3.StartsWith("%")) {
                            cData.msr_cardType = CAPTURE_ENCODE_TYPE.TRACK_3;
                        }
                    }
                }
            }
        }

        private bool processNotification(byte[] respI) {
            EVENT_NOTIFICATION_Types types = EVENT_NOTIFICATION_Types.NONE;
            bool status = Common.checkNotification(respI, ref types);
            if (status == true) {
                RETURN_CODE rCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                IDTTransactionData cData = new IDTTransactionData();
                cData.Notification = types;
                switch (types) {
                    case EVENT_NOTIFICATION_Types.NONE:
                        break;

                    case EVENT_NOTIFICATION_Types.CARD_REMOVED:
                    case EVENT_NOTIFICATION_Types.POWER_OFF:
                    case EVENT_NOTIFICATION_Types.POWER_ON:
                        IDT_Device.resetSDKStatus("");
                        IDT_Device.sendCallback(DeviceState.Message, null, cData, null, rCode, "");
                        break;
                }
            }
            return status;
        }

        private void threadAuthenticate() {
            IDT_Device.resetSDKStatus("");
            IDT_Device.sharedController.emv_authenticateTransaction(null);
        }
        private void threadComplete() {
            IDT_Device.resetSDKStatus("");
            RETURN_CODE rCode = IDT_Device.sharedController.emv_completeTransaction(true, null, null, null, null);
        }

        private void processFastEMV(ref IDTTransactionData cData) {
            IDTTransactionData tData = new IDTTransactionData();
            RETURN_CODE rCode = IDT_Device.SharedController.emv_retrieveTransactionResult(Common.getByteArray("4F50575A5F205F245F255F2D5F3484959B9F029F039F109F139F209F269F279F349F369F379F399F4D9F4FDFEE25DFEE26DFEF5BDFEF5D56DF30DFEE23DFEF4CDFEF4DFFEE01FFEE1256DF30DFEE23DFEF4CDFEF4DFFEE01FFEE12"), ref tData);
            Dictionary<String , string> emvDictionaryUn = new Dictionary<String , string>();
            Dictionary<String , string> emvDictionaryMa = new Dictionary<String , string>();
            Dictionary<String , string> emvDictionaryEn = new Dictionary<String , string>();
            Dictionary<String , string> emvDictionary = new Dictionary<String , string>();
            if (tData != null) {
                if (tData.emv_unencryptedTags != null && tData.emv_unencryptedTags.Length > 0) {
                    Common.updateTags(ref tData.emv_unencryptedTags);
                    emvDictionaryUn = Common.processTLVUnencrypted(tData.emv_unencryptedTags, false);
                }
                if (tData.emv_maskedTags != null && tData.emv_maskedTags.Length > 0) {
                    Common.updateTags(ref tData.emv_maskedTags);
                    emvDictionaryMa = Common.processTLVUnencrypted(tData.emv_maskedTags, false);
                }
                if (tData.emv_encryptedTags != null && tData.emv_encryptedTags.Length > 0) {
                    Common.updateTags(ref tData.emv_encryptedTags);
                    emvDictionaryEn = Common.processTLVUnencrypted(tData.emv_encryptedTags, false);
                }
                if (cData.emv_unencryptedTags != null && cData.emv_unencryptedTags.Length > 0) {
                    Common.updateTags(ref cData.emv_unencryptedTags);
                    Dictionary<string, string> tempDic = Common.processTLVUnencrypted(cData.emv_unencryptedTags, false);
                    foreach (KeyValuePair<String, string> item in tempDic) {
                        if (emvDictionaryUn.ContainsKey(item.Key)) {
                            emvDictionaryUn.Remove(item.Key);
                        }
                        emvDictionaryUn.Add(item.Key, item.Value);
                    }
                }
                if (cData.emv_maskedTags != null && cData.emv_maskedTags.Length > 0) {
                    Common.updateTags(ref cData.emv_maskedTags);
                    Dictionary<string, string> tempDic = Common.processTLVUnencrypted(cData.emv_maskedTags, false);
                    foreach (KeyValuePair<String, string> item in tempDic) {
                        if (emvDictionaryMa.ContainsKey(item.Key)) {
                            emvDictionaryMa.Remove(item.Key);
                        }
                        emvDictionaryMa.Add(item.Key, item.Value);
                    }
                }
                if (cData.emv_encryptedTags != null && cData.emv_encryptedTags.Length > 0) {
                    Common.updateTags(ref cData.emv_encryptedTags);
                    Dictionary<string, string> tempDic = Common.processTLVUnencrypted(cData.emv_encryptedTags, false);
                    foreach (KeyValuePair<String, string> item in tempDic) {
                        if (emvDictionaryEn.ContainsKey(item.Key)) {
                            emvDictionaryEn.Remove(item.Key);
                        }
                        emvDictionaryEn.Add(item.Key, item.Value);
                    }
                }
                foreach (KeyValuePair<String, string> item in emvDictionaryEn) {
                    if (emvDictionaryUn.ContainsKey(item.Key)) {
                        emvDictionaryUn.Remove(item.Key);
                    }
                    emvDictionaryUn.Add(item.Key, item.Value);
                }
                foreach (KeyValuePair<String, string> item in emvDictionaryUn) {
                    if (item.Value != null && item.Value.Length > 0) {
                        emvDictionary.Add(item.Key, item.Value);
                    }
                }
                if (emvDictionaryMa.ContainsKey("57")) {
                    if (emvDictionaryMa["57"] != null && emvDictionaryMa["57"].Length > 0) {
                        if (emvDictionary.ContainsKey("DFEF5D") == false) {
                            emvDictionary.Add("DFEF5D", emvDictionaryMa["57"]);
                        }
                    }
                }
                if (emvDictionaryMa.ContainsKey("5A")) {
                    if (emvDictionaryMa["5A"] != null && emvDictionaryMa["5A"].Length > 0) {
                        if (emvDictionary.ContainsKey("DFEF5B") == false) {
                            emvDictionary.Add("DFEF5B", emvDictionaryMa["5A"]);
                        }
                    }
                }
                if (cData.msr_rawData != null && cData.msr_rawData.Length > 0) {
                    if (emvDictionary.ContainsKey("DFEE23") == false) {
                        emvDictionary.Add("DFEE23", Common.getHexStringFromBytes(cData.msr_rawData));
                    }
                }
                // add nested tag
                StringBuilder sbStream = new StringBuilder();
                if (emvDictionary.ContainsKey("DFEE25")) {
                    sbStream.Append("DFEE25");
                    sbStream.Append(Common.getHexStringFromBytes(new byte[]{(byte)(emvDictionary["DFEE25"].Length / 2)}));
                    sbStream.Append(emvDictionary["DFEE25"]);
                    emvDictionary.Remove("DFEE25");
                }
                if (emvDictionary.ContainsKey("DFEE26")) {
                    sbStream.Append("DFEE26");
                    sbStream.Append(Common.getHexStringFromBytes(new byte[] { (byte)(emvDictionary["DFEE26"].Length / 2) }));
                    sbStream.Append(emvDictionary["DFEE26"]);
                    emvDictionary.Remove("DFEE26");
                }
                if (emvDictionary.ContainsKey("DFEE12")) {
                    sbStream.Append("DFEE12");
                    sbStream.Append(Common.getHexStringFromBytes(new byte[]{(byte)(emvDictionary["DFEE12"].Length / 2)}));
                    sbStream.Append(emvDictionary["DFEE12"]);
                    emvDictionary.Remove("DFEE12");
                }
                sbStream.Append(Common.getHexStringFromBytes(Common.encodeTags(emvDictionary)));
                cData.fastEMV = sbStream.ToString().ToUpper();
            }
        }

        public void processReceivedData(IDT_DEVICE_Types sender, byte[] resData, IDTechComm currentComm) {

            Debug.WriteLine("Received Value Before: " + (resData != null ? resData.Length : 0) + " bytes");
            
            lock (syncRoot) {
                if (resData != null && resData.Length == 16 && resData[10] == 0xC7) {
                    currentComm.fwResponseCode = resData[11];
                    return;
                }
                Debug.WriteLine("Received Value After: " + (resData != null ? resData.Length : 0) + " bytes");
                
                String UUID = currentComm.IP;
                
                Boolean EmvEvent = false;
                Boolean pinpadEvent = false;
                Boolean cardSwiped = false;
                Boolean creditdebitEvent = false;
    
                if (currentComm != null) {
                    pinpadEvent = currentComm.pinpadEvent;
                    cardSwiped = currentComm.cardSwiped;
                    EmvEvent = currentComm.emvEvent;
                    creditdebitEvent = currentComm.creditdebitEvent;
                }
                
                DEVICE_PROTOCOL_Types protocolType = IDT_Device._protocolType;
                IDT_DEVICE_Types deviceType = IDT_Device._deviceType;
                DEVICE_INTERFACE_Types connectionType = IDT_Device._connectionType;
                if (currentComm.enablePassthrough) {
                    deviceType = IDT_DEVICE_Types.IDT_DEVICE_UNIPAY_III;
                    sender = IDT_DEVICE_Types.IDT_DEVICE_UNIPAY_III;
                    protocolType = DEVICE_PROTOCOL_Types.PROTOCOL_V1;
                }
                
                Int32 vvCount = 0;
                if (resData.Length > 9 && 
                    resData[0] == 0x56 && resData[1] == 0x69 && resData[2] == 0x56 && resData[3] == 0x4F && resData[8] == 0x33) {
                    vvCount = 1;
                }
                if (resData.Length == 22 && 
                    resData[0] == 0x56 && resData[14] == 0xDF && resData[18] == 0x30 && resData[19] == 0x12 && resData[21] == 0x50 ) {
                    IDT_Device.sendCallback(DeviceState.TransactionFailed, null, null, null, 0, UUID);
                    if (resData != null && IDT_Device.clearArrays) {
                        Array.Clear(resData, 0, resData.Length);
                    }
                    IDT_Device.resetSDKStatus(UUID);
                    return;
                }
                
                if (resData.Length > 12 && 
                    resData[0] == 0x56 && resData[1] == 0x69 && resData[2] == 0x56 && resData[3] == 0x4F && 
                    resData[10] == 0x62 && resData[11] != 0x00 
                    && pinpadEvent == true) {
                    IDT_Device.sendCallback(DeviceState.PIN_TIMEOUT, null, null, null, 0, UUID);
                    if (resData != null && IDT_Device.clearArrays) {
                        Array.Clear(resData, 0, resData.Length);
                    }
                    IDT_Device.resetSDKStatus(UUID);
                    return;
                }
                
                IDT_Device.__fallbackEMV = false;
                if (sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III && resData != null && resData.Length > 11 && resData[10] == 0x02) {
                    if (resData[11 + vvCount] == 0x08) {
                        IDT_Device.sendCallback(DeviceState.EMV_ERROR, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        return;
                    } else { if(currentComm != null) { currentComm.emvEvent = true; EmvEvent = currentComm.emvEvent; }}
                }
                // SP
                if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_IV && resData != null && resData.Length > 0) {
                    IDTTransactionData cData = new IDTTransactionData();
                    Boolean isCardSwiped = cardSwiped;
                    Boolean isSMFallback = currentComm.isSMFallback;
                    if (resData.Length != 0) {
                        int dataLength = resData.Length > 2 ? resData[2] * 256 + resData[1] : 0;
                        // For GhettoCall
                        if (resData.Length == 560) {
                            dataLength = 560;
                            cData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                            cData.msr_rawData = new Byte[dataLength];
                            Array.Copy(resData, cData.msr_rawData, dataLength);
                            parserPlaintextNGAMSRFormat(cData, cData.msr_rawData);
                            resData = new Byte[cData.msr_rawData.Length];
                            Array.Copy(cData.msr_rawData, resData, resData.Length);
                        } else {
                            if (dataLength == 0 || dataLength > resData.Length - 3) {
                                IDT_Device.resetSDKStatus(UUID);
                                if (resData != null && IDT_Device.clearArrays) {
                                    Array.Clear(resData, 0, resData.Length);
                                }
                                return;
                            }
                            cData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                            cData.msr_rawData = new Byte[dataLength];
                            Array.Copy(resData, 3, cData.msr_rawData, 0, dataLength);
                            // clone for enhanced test
                            Byte[] cloned = new Byte[cData.msr_rawData.Length];
                            Array.Copy(cData.msr_rawData, cloned, cloned.Length);
                            if ((cData.msr_rawData[0] & 0x80) == 0x80)
                                Common.parserEnhancedEncryptionMSRFormat(cData, cloned, true);
                        } 
                        if (isCardSwiped && EmvEvent && cData.iccPresent == 0x01) {
                            currentComm.parserEMVCallback(Common.getByteArray("02150049720110000300000200454e0300810e1c02000000b21403"));
                            return;
                        } else if (isCardSwiped && EmvEvent && cData.iccPresent != 0x01) {
                            currentComm.parserEMVCallback(Common.getByteArray("02150049720110000300000200454e030081231c02000000b21403"));
                            IDT_Device.sendCallback(DeviceState.TransactionData, null, cData, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        } else if (currentComm.isSMFallback) {
                            IDT_Device.SharedController.emv_callbackResponseMSR(resData);
                        } else {
                            IDT_Device.sendCallback(DeviceState.TransactionData, null, cData, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        }
                    } else {
                        IDT_Device.sendCallback(DeviceState.TransactionData, resData, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        if (currentComm != null) {
                            currentComm.cardSwiped = false;
                            isCardSwiped = currentComm.cardSwiped;
                            currentComm.emvEvent = false;
                            EmvEvent = currentComm.emvEvent;
                        }
                    }
                    currentComm.cardSwiped = false;
                    currentComm.pinpadEvent = false;
                    currentComm.ctlsEvent = false;
                    currentComm.emvEvent = false;
                    currentComm.firmwareUpdate = false;
                    currentComm.creditdebitEvent = false;
                    currentComm.rkiUpdate = false;
                    currentComm.isSMFallback = false;
                    IDT_Device.resetSDKStatus(UUID);
                    Debug.WriteLine("Received MSR data");
                    if (resData != null && IDT_Device.clearArrays) {
                        Array.Clear(resData, 0, resData.Length);
                    }
                    if (isCardSwiped || isSMFallback) {
                        currentComm.usb_Write(Common.getByteArray("02531a0132037b"));
                    }
                    return;
                } else {
                    Debug.WriteLine("Received " + (resData != null ? resData.Length : 0) + " bytes");
                }
                
                DateTime currentTime = DateTime.Now;
                if (currentTime < IDT_Device.lastCancel) {
                    Debug.WriteLine("Ignoring because of Last Cancel>>>>>>>>>>>>>>>>>>>>>>>>");
                    if (resData != null && IDT_Device.clearArrays) {
                        Array.Clear(resData, 0, resData.Length);
                    }
                    return;
                }
                
                // VP8800 signature capture
                if (sender == IDT_DEVICE_Types.IDT_DEVICE_VP8800 && resData != null && resData.Length > 100 && resData[10] == 0x83 && IDT_Device.sigEvent == true) {
                    Byte[] sigData = new Byte[resData.Length - (16 + vvCount)];
                    Array.Copy(resData, (14 + vvCount), sigData, 0, sigData.Length);
                    IDT_Device.sendCallback(DeviceState.SIGNATURE, sigData, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                    IDT_Device.sigEvent = false;
                    IDT_Device.sharedController.device_pingDevice();
                    if (resData != null && IDT_Device.clearArrays) {
                        Array.Clear(resData, 0, resData.Length);
                    }
                    return;
                } else {
                    IDT_Device.sigEvent = false;
                }
                var isUUIDError = false;
                if (resData.Length == 99) {
                    if (resData[0] == 0xCC && resData[62] == 0xCC) {
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    }
                }
                if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5 || sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                    if (resData.Length > 12) {
                        if (resData[10] == 0x61) {
                            IDTechComm parserComm = Profile.getComm(deviceType, connectionType, "");
                            parserComm.parserEMVCallback(resData);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        }
                    }
                }
                RETURN_CODE returnCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                IDTTransactionData transactionData = new IDTTransactionData();
                if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5 || sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                    if (resData.Length > 20 + vvCount) {
                        // VP8800 signature
                        if ((sender == IDT_DEVICE_Types.IDT_DEVICE_VP8800) && resData[10] == 0x83 && resData[11 + vvCount] == 0x00 && resData[14 + vvCount] == 0xDF && resData[15 + vvCount] == 0xEF && resData[16 + vvCount] == 0x23) {
                            Int32 index = 17 + vvCount;
                            if (resData[index++] == 0x81) {
                                index++;
                            }
                            index += 3;
                            Int32 lengthIV = resData[index++];
                            if (lengthIV > 0) {
                                transactionData.captured_InitialVector = new Byte[lengthIV];
                                Array.Copy(resData, index, transactionData.captured_InitialVector, 0, lengthIV);
                                index += lengthIV;
                            }
                            Int32 lengthKSN = resData[index++];
                            if (lengthKSN > 0) {
                                transactionData.captured_KSN = new Byte[lengthKSN];
                                Array.Copy(resData, index, transactionData.captured_KSN, 0, lengthKSN);
                                index += lengthKSN;
                            }
                            Int32 lengthPAN = resData[index++];
                            if (lengthPAN > 0) {
                                transactionData.captured_PAN = new Byte[lengthPAN];
                                Array.Copy(resData, index, transactionData.captured_PAN, 0, lengthPAN);
                                index += lengthPAN;
                            }
                            Int32 lengthFirstPANDg = resData[index++];
                            if (lengthFirstPANDg > 0) {
                                Byte[] firstPANDigits = new Byte[lengthFirstPANDg];
                                Array.Copy(resData, index, firstPANDigits, 0, lengthFirstPANDg);
                                transactionData.captured_firstPANDigits = System.Text.Encoding.UTF8.GetString(firstPANDigits);
                                index += lengthFirstPANDg;
                            }
                            Int32 lengthLastPANDg = resData[index++];
                            if (lengthLastPANDg > 0) {
                                Byte[] lastPANDigits = new Byte[lengthLastPANDg];
                                Array.Copy(resData, index, lastPANDigits, 0, lengthLastPANDg);
                                transactionData.captured_lastPANDigits = System.Text.Encoding.UTF8.GetString(lastPANDigits);
                                index += lengthLastPANDg;
                            }
                            Int32 lengthExpiry = resData[index++];
                            if (lengthExpiry > 0) {
                                transactionData.captured_Expiry = new Byte[lengthExpiry];
                                Array.Copy(resData, index, transactionData.captured_Expiry, 0, lengthExpiry);
                                index += lengthExpiry;
                            }
                            Int32 lengthCSC = resData[index++];
                            if (lengthCSC > 0) {
                                transactionData.captured_CSC = new Byte[lengthCSC];
                                Array.Copy(resData, index, transactionData.captured_CSC, 0, lengthCSC);
                                index += lengthCSC;
                            }
                            Byte bSHA256 = resData[index++];
                            transactionData.captured_SHA256 = (bSHA256 & 0x01) == 0x01;
                            if ((bSHA256 & 0x20) == 0x20) {
                                transactionData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.ENHANCED;
                                if ((bSHA256 & 0x02) == 0x02) {
                                    transactionData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.NORMAL;
                                }
                                int lengthMAC = resData[index++] + (resData[index++] * 256);
                                if (lengthMAC > 0) {
                                    transactionData.captured_MACValue = new Byte[lengthMAC];
                                    Array.Copy(resData, index, transactionData.captured_MACValue, 0, lengthMAC);
                                    index += lengthMAC;
                                    transactionData.captured_MACKSN = new Byte[10];
                                    Array.Copy(resData, index, transactionData.captured_MACKSN, 0, 10);
                                }
                            }
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                            IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                            if (transactionData != null) {
                                if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                IDT_Device.cancelSP();
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                                IDT_Device.cancelKIII();
                            }
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        // CTLS MSR Format
                        } else if (resData[0] == 0x01) {
                            if(resData[2] > 0 && resData[2] < 12 ) {
                                transactionData.isCTLS = 1;
                            }
                            if(resData[2] == 12 ) {
                                transactionData.isCTLS = 2;
                            }
                            transactionData.msr_rawData = new Byte[resData.Length];
                            Array.Copy(resData, transactionData.msr_rawData, resData.Length);
                            transactionData.ctlsApplication = (CTLS_APPLICATION)resData[2];
                            resData[0] = 0x20;
                            resData[1] = 0x20;
                            resData[2] = 0x3F;
                            String rData = System.Text.Encoding.UTF8.GetString(resData);
                            String[] rTracks = rData.Split(new Char[] { '?' });
                            foreach (String strTrack in rTracks) {
                                if (strTrack.StartsWith("%")) {
                                    transactionData.msr_track1 = strTrack;
                                    transactionData.msr_track1Length = strTrack.Length;
                                }
                                if (strTrack.StartsWith(";")) {
                                    transactionData.msr_track2 = strTrack;
                                    transactionData.msr_track2Length = strTrack.Length;
                                }
                            }
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                            IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                            if (transactionData != null) {
                                if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                IDT_Device.cancelSP();
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                                IDT_Device.cancelKIII();
                            }
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        } else if (resData[0] == 0x03) {
                            transactionData.emv_resultCode = (EMV_RESULT_CODE)resData[1];
                            if(resData[2] > 0 && resData[2] < 12 ) {
                                transactionData.isCTLS = 1;
                            }
                            if(resData[2] == 12 ) {
                                transactionData.isCTLS = 2;
                            }
                            transactionData.ctlsApplication = (CTLS_APPLICATION)resData[2];
                            Int32 rawLength = resData[3] * 256 + resData[4];
                            if (rawLength > resData.Length - 5) {
                                IDT_Device.resetSDKStatus(UUID);
                                if (resData != null && IDT_Device.clearArrays) {
                                    Array.Clear(resData, 0, resData.Length);
                                }
                                return;
                            }
                            transactionData.msr_rawData = new Byte[rawLength];
                            Array.Copy(resData, 5, transactionData.msr_rawData, 0, transactionData.msr_rawData.Length);
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                            Int32 posStart = 0;
                            char[] readData = null;
                            int leng = transactionData.msr_rawData[posStart++];
                            if (leng > 0) {
                                transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                                readData = new char[leng];
                                Array.Copy(transactionData.msr_rawData, posStart, readData, 0, leng);
                                posStart += leng;
                                transactionData.msr_track1Length = leng;
                                transactionData.msr_track1 = new String(readData);
                            }
                            leng = transactionData.msr_rawData[posStart++];
                            if (leng > 0) {
                                transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                                readData = new char[leng];
                                Array.Copy(transactionData.msr_rawData, posStart, readData, 0, leng);
                                posStart += leng;
                                transactionData.msr_track2Length = leng;
                                transactionData.msr_track2 = new String(readData);
                            }
                            if (posStart < transactionData.msr_rawData.Length) {
                                Byte[] rBytes = new Byte[transactionData.msr_rawData.Length - posStart];
                                Array.Copy(transactionData.msr_rawData, posStart, rBytes, 0, rBytes.Length);
                                for (Int32 i = 0; i < rBytes.Length - 4; i++) {
                                    if (rBytes[i] == (Byte)0xDF && rBytes[i + 1] == (Byte)0x30 && rBytes[i + 2] == (Byte)0x01) {
                                        if (rBytes[i + 3] == (Byte)0x0C) {
                                            if (resData[11] == (Byte)0x23) {
                                                transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_TC;
                                            }
                                            transactionData.isCTLS = 2;
                                        } else {
                                            if (resData[11] == (Byte)0x23) {
                                                transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_GENERIC;
                                            }
                                            transactionData.isCTLS = 1;
                                        }
                                        i = rBytes.Length;
                                    }
                                }
                                if (IDT_Device.allowEncrypt) {
                                    for (Int32 i = 0; i < rBytes.Length; i++)
                                        rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                                }
                                Common.processTLVStream(rBytes, ref transactionData, true);
                            }
                            if (IDT_Device._bypassCompletion == false) {
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                            } else {
                                var tData = new IDTTransactionData();
                                tData.Event = transactionData.Event;
                                tData.emv_resultCode = transactionData.emv_resultCode;
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, tData, null, returnCode, UUID);
                            }
                            if (transactionData != null) {
                                if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                            }
                            IDT_Device._bypassCompletion = false;
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                IDT_Device.cancelSP();
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                                IDT_Device.cancelKIII();
                            }
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        }
                    }
                }
                // clone for other events
                var isNotify = processNotification(resData);
                if(isNotify && isNotify == true) {
                    if (resData != null && IDT_Device.clearArrays) {
                        Array.Clear(resData, 0, resData.Length);
                    }
                    return;
                }
                Boolean emvEvent = false;
                if (resData == null) {
                    if (resData != null && IDT_Device.clearArrays) {
                        Array.Clear(resData, 0, resData.Length);
                    }
                    return;
                }
                if (resData.Length == 0) {
                    if (resData != null && IDT_Device.clearArrays) {
                        Array.Clear(resData, 0, resData.Length);
                    }
                    return; 
                }
                Debug.WriteLine("processReceivedData step1");
                // Ack (0x06)
                if (resData.Length == 7) {
                    if (Common.getHexStringFromBytes(resData).ToUpper().Equals("02010006060603")) {
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    }
                }
                if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V4 || sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_IV) {
                    if (resData != null) {
                        if (resData.Length == 1 && resData[0] == 0x18) {
                            if (currentComm != null) {
                                currentComm.cardSwiped = false;
                                cardSwiped = currentComm.cardSwiped;
                                currentComm.emvEvent = false;
                                EmvEvent = currentComm.emvEvent;
                            }
                            IDT_Device.resetSDKStatus(UUID);
                            Debug.WriteLine("Received error data");
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        } else if (resData.Length > 3 && resData[0] == 0x06 && resData[1] == 0x02) {
                            int dataLength = resData[2] * 256 + resData[3];
                            if (resData.Length > dataLength + 5) {
                                transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                                transactionData.msr_rawData = new Byte[dataLength];
                                Array.Copy(resData, 4, transactionData.msr_rawData, 0, dataLength);
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                                if (transactionData != null) {
                                    if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                    if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                    if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                    if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                    if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                    if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                    if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                    if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                    if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }

                                }
                                if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                    IDT_Device.cancelSP();
                                }
                                if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                                    IDT_Device.cancelKIII();
                                }
                                if (currentComm != null) {
                                    currentComm.cardSwiped = false;
                                    cardSwiped = currentComm.cardSwiped;
                                    currentComm.emvEvent = false;
                                    EmvEvent = currentComm.emvEvent;
                                }
                                IDT_Device.resetSDKStatus(UUID);
                                Debug.WriteLine("Received MSR data");
                                if (resData != null && IDT_Device.clearArrays) {
                                    Array.Clear(resData, 0, resData.Length);
                                }
                                return;
                            }
                        } else if (resData.Length > 3 && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_IV) {
                            int dataLength = resData[2] * 256 + resData[1];
                            if (resData.Length > dataLength + 2) {
                                transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                                transactionData.msr_rawData = new Byte[dataLength];
                                Array.Copy(resData, 3, transactionData.msr_rawData, 0, dataLength);
                                Byte[] cloned = new Byte[transactionData.msr_rawData.Length];
                                Array.Copy(transactionData.msr_rawData, cloned, cloned.Length);
                                if (IDT_Device.allowEncrypt) {
                                    for (Int32 i = 0; i < cloned.Length; i++)
                                        cloned[i] = (Byte)(cloned[i] ^ 0x55);
                                }
                                if ((transactionData.msr_rawData[0] & 0x80) == 0x80) {
                                    if (IDT_Device.allowEncrypt) {
                                        for (Int32 i = 0; i < cloned.Length; i++)
                                            cloned[i] = (Byte)(cloned[i] ^ 0x55);
                                    }

                                    Common.parserEnhancedEncryptionMSRFormat(transactionData, cloned, true);
                                } else {
                                    parserPlaintextNGAMSRFormat(transactionData, transactionData.msr_rawData); ;
                                }
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                                if (transactionData != null) {
                                    if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                    if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                    if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                    if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                    if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                    if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                    if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                    if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                    if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                                }
                                if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                    IDT_Device.cancelSP();
                                }
                                if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                                    IDT_Device.cancelKIII();
                                }
                                if (currentComm != null) {
                                    currentComm.cardSwiped = false;
                                    cardSwiped = currentComm.cardSwiped;
                                    currentComm.emvEvent = false;
                                    EmvEvent = currentComm.emvEvent;
                                }
                                IDT_Device.resetSDKStatus(UUID);
                                Debug.WriteLine("Received MSR data");
                                if (resData != null && IDT_Device.clearArrays) {
                                    Array.Clear(resData, 0, resData.Length);
                                }
                                return;
                            }
                        }
                    }
                }
                //MSR Card Swipe for V Series while processing EMV Transaction
                if (EmvEvent == true && (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5 || sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III)) {
                    if (resData.Length > 10 && resData[10] != 0x60 && resData[10] != 0x61) {
                        if (currentComm != null) {
                            currentComm.cardSwiped = true;
                            cardSwiped = currentComm.cardSwiped;
                            currentComm.emvEvent = false;
                            EmvEvent = currentComm.emvEvent;
                        }
                        // for Fallback
                        emvEvent = true;
                    }
                }
                if (sender == IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO ||
                    sender == IDT_DEVICE_Types.IDT_DEVICE_VP3300 ||
                    Profile.isNEO2(sender) || sender == IDT_DEVICE_Types.IDT_DEVICE_VP8800) {
                    if (currentComm != null && UUID != null && UUID.Length == 0) {
                        currentComm.cardSwiped = false;
                        cardSwiped = currentComm.cardSwiped;
                        currentComm.emvEvent = false;
                        EmvEvent = currentComm.emvEvent;
                    }
                    // for Fallback
                    emvEvent = true;
                }
                // CreditOrDebit without EMV
                if (creditdebitEvent == true) {
                    if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5 && resData.Length > 14 + vvCount && resData[10] == 0x83 && resData[11 + vvCount] == 0x00) {
                        IDT_Device.sendCallback(DeviceState.CREDIT_DEBIT, new Byte[] { resData[14 + vvCount] }, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        if (currentComm != null) {
                            currentComm.creditdebitEvent = false;
                            creditdebitEvent = currentComm.creditdebitEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    }
                }
                if (pinpadEvent == true) {
                    if (resData.Length == 20 && resData[0] == 0x56 && resData[10] == 0x83 && resData[11] == 0x08) {
                        IDT_Device.sendCallback(DeviceState.DUKPT_ERROR, null, transactionData, null, returnCode, UUID);
                        if (currentComm != null) {
                            currentComm.pinpadEvent = false;
                            pinpadEvent = currentComm.pinpadEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    }
                    transactionData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.NORMAL;
                    //Clear Text Pin Block for A920 or A80
                    if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && resData.Length == 35) {
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.PIN_ENTRY;
                        Byte[] blockBytes = new Byte[8];
                        Array.Copy(resData, 24, blockBytes, 0, 8);
                        transactionData.pin_pinblock = Common.getHexStringFromBytes(blockBytes);
                        Byte[] KSNBytes = new Byte[10];
                        Array.Copy(resData, 12, KSNBytes, 0, 10);
                        transactionData.pin_KSN = Common.getHexStringFromBytes(KSNBytes);
                        IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                        if (transactionData != null) {
                            if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                            if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                            if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                            if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                            if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                            if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                            if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                            if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                            if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                            IDT_Device.cancelSP();
                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                            IDT_Device.cancelKIII();
                        }
                        if (currentComm != null) {
                            currentComm.pinpadEvent = false;
                            pinpadEvent = currentComm.pinpadEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    } else if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && resData.Length == 12) {
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.PIN_ENTRY;
                        if (resData[4] == 0x67 && resData[5] == 0x46) {
                            IDT_Device.sendCallback(DeviceState.DUKPT_TIMEOUT, null, transactionData, null, returnCode, UUID);
                        } else {
                            IDT_Device.sendCallback(DeviceState.DUKPT_ERROR, null, transactionData, null, returnCode, UUID);
                        }
                        if (currentComm != null) {
                            currentComm.pinpadEvent = false;
                            pinpadEvent = currentComm.pinpadEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    } else if (Common.getHexStringFromBytes(resData).Equals("0204000657465047f303")) { // ignoring the received data.
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    //stream
                    } else if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5 && resData.Length > 14 && (resData[10] == 0x81 || resData[10] == 0x83) && resData[11 + vvCount] == 0x00) {
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.PIN_ENTRY;
                        Int32 off = 0;
                        if (resData[13 + vvCount] == 0x30) {
                            transactionData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.ENHANCED;
                            off = 16;
                        }
                        transactionData.pin_pinblock = Common.byteToString(resData, 14 + vvCount, 16 + off);
                        transactionData.pin_KSN = Common.byteToString(resData, 14 + vvCount + 16 + off, 16);
                        returnCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                        IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                        if (transactionData != null) {
                            if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                            if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                            if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                            if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                            if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                            if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                            if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                            if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                            if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }

                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                            IDT_Device.cancelSP();
                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                            IDT_Device.cancelKIII();
                        }
                        if (currentComm != null) {
                            currentComm.pinpadEvent = false;
                            pinpadEvent = currentComm.pinpadEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    } else if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5 && resData.Length > 14 && resData[10] == 0x62 && resData[11 + vvCount] == 0x00) {
                        if (resData[13] == 0x02) {
                            IDT_Device.sendCallback(DeviceState.BAD_KSN, new Byte[] { resData[15] }, null, null, returnCode, UUID);
                            if (currentComm != null) {
                                currentComm.pinpadEvent = false;
                                pinpadEvent = currentComm.pinpadEvent;
                            }
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        } else if (resData[13] == 0x11 || resData[13] == 0x10) {
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.PIN_ENTRY;
                            Int32 ksnIdx = 16;
                            for (Int32 i = 0; i < 16; i++) {
                                if (resData[15 + i] == 0x46) {
                                    ksnIdx = i;
                                    i = 16;
                                }
                            }
                            transactionData.pin_KeyEntry = Common.byteToString(resData, 15 + vvCount, ksnIdx);
                            IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                            if (transactionData != null) {
                                if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                            }
                            if (currentComm != null) {
                                currentComm.pinpadEvent = false;
                                pinpadEvent = currentComm.pinpadEvent;
                            }
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        } else {
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.PIN_ENTRY;
                            Int32 eOffset = 0;
                            Int32 enOffset = 0;
                            transactionData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.NORMAL;
                            if (resData[13 + vvCount] == 0x39) {
                                transactionData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.ENHANCED;
                                eOffset = 4;
                                enOffset = 16;
                            }
                            transactionData.pin_pinblock = Common.byteToString(resData, 15 + vvCount + 20 + eOffset, 16 + enOffset);
                            transactionData.pin_KSN = Common.byteToString(resData, 15 + vvCount, 20 + eOffset);
                            IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                            if (transactionData != null) {
                                if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }

                            }
                            if (currentComm != null) {
                                currentComm.pinpadEvent = false;
                                pinpadEvent = currentComm.pinpadEvent;
                            }
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        }
                    } else if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5 && resData.Length > 14 && resData[10] == 0x62 && resData[11 + vvCount] == 0x0A) {
                        if (resData[13] == 0x01) {
                            IDT_Device.sendCallback(DeviceState.PIN_TIMEOUT, new Byte[] { resData[14] }, null, null, RETURN_CODE.RETURN_CODE_ERR_TIMEOUT, UUID);
                            if (currentComm != null) {
                                currentComm.pinpadEvent = false;
                                pinpadEvent = currentComm.pinpadEvent;
                            }
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        }
                    }
                    if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5 && resData.Length > 14 && resData[10] == 0x62 && resData[11 + vvCount] == 0x08) {
                        IDT_Device.sendCallback(DeviceState.DUKPT_ERROR, null, null, null, RETURN_CODE.RETURN_CODE_ERR_TIMEOUT, UUID);
                        if (currentComm != null) {
                            currentComm.pinpadEvent = false;
                            pinpadEvent = currentComm.pinpadEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    } else if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5 && resData.Length > 14 && resData[10] == 0x62 && resData[11 + vvCount] == 0x0C) {
                        IDT_Device.sendCallback(DeviceState.PIN_TIMEOUT, new Byte[] { 0x0C }, null, null, RETURN_CODE.RETURN_CODE_ERR_TIMEOUT, UUID);
                        if (currentComm != null) {
                            currentComm.pinpadEvent = false;
                            pinpadEvent = currentComm.pinpadEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    } else if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5 && resData.Length > 11 + vvCount && (resData[10] == 0x81 || resData[10] == 0x83) && resData[11 + vvCount] == 0x0A) {
                        IDT_Device.sendCallback(DeviceState.DUKPT_TIMEOUT, null, transactionData, null, returnCode, UUID);
                        if (currentComm != null) {
                            currentComm.pinpadEvent = false;
                            pinpadEvent = currentComm.pinpadEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    } else if (resData[0] != 0x02 && resData[resData.Length - 1] != 0x03) {
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    //stream A920 or A80
                    } else if (resData.Length == 43) {
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.PIN_ENTRY;
                        transactionData.pin_KSN = Common.byteToString(resData, 4, 20);
                        transactionData.pin_pinblock = Common.byteToString(resData, 24, 16);
                        returnCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                        IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                        if (transactionData != null) {
                            if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                            if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                            if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                            if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                            if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                            if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                            if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                            if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                            if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }

                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                            IDT_Device.cancelSP();
                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                            IDT_Device.cancelKIII();
                        }
                        if (currentComm != null) {
                            currentComm.pinpadEvent = false;
                            pinpadEvent = currentComm.pinpadEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    //stream A920 or A80
                    } else if (resData.Length == 24) {
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.PIN_ENTRY;
                        String tempD = Common.getHexStringFromBytes(resData);
                        transactionData.pin_KeyEntry = tempD.Substring(10, resData[4]);
                        returnCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                        IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                        if (transactionData != null) {
                            if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                            if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                            if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                            if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                            if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                            if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                            if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                            if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                            if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                            IDT_Device.cancelSP();
                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                            IDT_Device.cancelKIII();
                        }
                        if (currentComm != null) {
                            currentComm.pinpadEvent = false;
                            pinpadEvent = currentComm.pinpadEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    //stream A920 or A80
                    } else if (resData.Length == 9 || resData.Length == 8) {
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.PIN_ENTRY;
                        transactionData.pin_KeyEntry = Common.byteToString(resData, 4, resData.Length - 7);
                        returnCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                        IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                        if (transactionData != null) {
                            if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                            if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                            if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                            if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                            if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                            if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                            if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                            if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                            if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                            IDT_Device.cancelSP();
                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                            IDT_Device.cancelKIII();
                        }
                        if (currentComm != null) {
                            currentComm.pinpadEvent = false;
                            pinpadEvent = currentComm.pinpadEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    }
                }
                Debug.WriteLine("processReceivedData step2");
                //Swipe
                if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && resData.Length > 10 && ((resData[0] >> 7) & 1) == 1) {
                    if (currentComm != null) {
                        currentComm.cardSwiped = true;
                        cardSwiped = currentComm.cardSwiped;
                    }
                }
                if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE || sender == IDT_DEVICE_Types.IDT_DEVICE_WEARABLE) {
                    if (resData.Length > 10 && resData[4] == 0x00 && (resData[5] == 0x11 || resData[5] == 0x07)) {
                        isUUIDError = resData[5] == 0x11 || resData[5] == 0x07;
                    }
                }
                // Different return command
                if (isUUIDError == true) {
                    IDT_Device.resetSDKStatus(UUID);
                    if (IDT_Device._ledStatus > 0) {
                        IDT_Device.bypassCheck = true;
                        IDT_Device.sharedController.device_controlLED_ICC(0x00, 0);
                        IDT_Device._ledStatus = 0;
                    }
                    // For those previous commands that don't send finish commands
                    emvEvent = EmvEvent;
                    if (currentComm != null) {
                        currentComm.cardSwiped = true;
                        cardSwiped = currentComm.cardSwiped;
                        currentComm.emvEvent = false;
                        EmvEvent = currentComm.emvEvent;
                    }
                    if ((resData[5] == 0x11 || resData[5] == 0x07) && resData[6] != 0x06 && sender != IDT_DEVICE_Types.IDT_DEVICE_WEARABLE) {
                        transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD_IN_NON_EMV_MODE;
                        if (resData[5] == 0x11) {
                            transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD;
                        }
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                        IDTTransactionData transactionData1 = null;
                        String tags = "9F399F029F039F359F1E9A9C9F339F15";
                        if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE && currentComm.isAlternate == 0x01) {
                            tags = "DF4ADF4BDF4CDF34DF4F";
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        RETURN_CODE rCode = IDT_Device.sharedController.emv_retrieveTransactionResult(Common.getByteArray(tags), ref transactionData1);
                        if (transactionData1 != null && transactionData1.emv_unencryptedTags != null) {
                            transactionData.emv_unencryptedTags = new Byte[resData.Length - 9 + transactionData1.emv_unencryptedTags.Length];
                            Array.Copy(resData, 6, transactionData.emv_unencryptedTags, 0, resData.Length - 9);
                            Array.Copy(transactionData1.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags, resData.Length - 9, transactionData1.emv_unencryptedTags.Length);
                            Array.Clear(transactionData1.emv_unencryptedTags, 0, transactionData1.emv_unencryptedTags.Length);
                        } else {
                            transactionData.emv_unencryptedTags = new Byte[resData.Length - 9];
                            Array.Copy(resData, 6, transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length);
                        }
                        if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE && currentComm.isAlternate == 0x01) {
                            checkTTK(ref transactionData);
                        }
                        if (sender == IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO && currentComm.isAlternate == 0x01) {
                            checkTTK(ref transactionData);
                        }
                        IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        if (transactionData != null) {
                            if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                            if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                            if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                            if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                            if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                            if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                            if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                            if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                            if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }

                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                            IDT_Device.cancelSP();
                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                            IDT_Device.cancelKIII();
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    }
                    Int32 Alter = 0;
                    if (resData[5] == 0x11) {
                        Alter = 1;
                    }
                    if(sender == IDT_DEVICE_Types.IDT_DEVICE_WEARABLE){
                        Alter = 2;
                        if(resData[7] + resData[8] == 0) {
                            Alter = -1;
                        }
                    }
                    Byte[] rBytes = new Byte[resData.Length - 10 - Alter];
                    Array.Copy(resData, 7 + Alter, rBytes, 0, rBytes.Length);
                    resData = new Byte[rBytes.Length];
                    transactionData.msr_rawData = new Byte[rBytes.Length];
                    Array.Copy(rBytes, resData, resData.Length);
                    Array.Copy(rBytes, transactionData.msr_rawData, transactionData.msr_rawData.Length);
                    if ((resData[0] >> 7 & 1) == 1) {
                        // clone for enhanced test
                        Byte[] cloned = new Byte[resData.Length];
                        Array.Copy(resData, cloned, cloned.Length);
                        if (IDT_Device.allowEncrypt) {
                            for (Int32 i = 0; i < cloned.Length; i++)
                                cloned[i] = (Byte)(cloned[i] ^ 0x55);
                        }
                        Common.parserEnhancedEncryptionMSRFormat(transactionData, resData, true);
                    } else {
                        parserPlaintextNGAMSRFormat(transactionData, resData);
                    }
                    transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD_IN_NON_EMV_MODE;
                    if (resData[5] == 0x11) {
                        transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD;
                    }
                    transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                    Debug.WriteLine("Fallback Data");
                    IDT_Device.resetSDKStatus(UUID);
                    IDTTransactionData transactionData2 = null;
                    String tags2 = "9F399F029F039F359F1E9A9C9F339F15";
                    if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE && currentComm.isAlternate == 0x01) {
                        tags2 = "DF4ADF4BDF4CDF34DF4F";
                    }
                    RETURN_CODE rCode2 = IDT_Device.sharedController.emv_retrieveTransactionResult(Common.getByteArray(tags2), ref transactionData2);
                    if (transactionData2 != null && transactionData2.emv_unencryptedTags != null) {
                        transactionData.emv_unencryptedTags = new Byte[transactionData2.emv_unencryptedTags.Length];
                        Array.Copy(transactionData2.emv_unencryptedTags, transactionData.emv_unencryptedTags, transactionData.emv_unencryptedTags.Length);
                        Array.Clear(transactionData2.emv_unencryptedTags, 0, transactionData2.emv_unencryptedTags.Length);
                    }
                    IDT_Device.resetSDKStatus(UUID);
                    if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE && currentComm.isAlternate == 0x01) {
                        checkTTK(ref transactionData);
                    }
                    if (sender == IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO && currentComm.isAlternate == 0x01) {
                        checkTTK(ref transactionData);
                    }
                    IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                    if (transactionData != null) {
                        if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                        if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                        if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                        if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                        if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                        if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                        if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                        if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                        if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                    }
                    if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                        IDT_Device.cancelSP();
                    }
                    if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                        IDT_Device.cancelKIII();
                    }
                    IDT_Device.resetSDKStatus(UUID);
                    if (resData != null && IDT_Device.clearArrays) {
                        Array.Clear(resData, 0, resData.Length);
                    }
                    return;
                // SP100 EMV
                } else if ((sender == IDT_DEVICE_Types.IDT_DEVICE_VP3300 || Profile.isNEO2(sender) || sender == IDT_DEVICE_Types.IDT_DEVICE_VP8800 || sender == IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO || sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III || sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_III || sender == IDT_DEVICE_Types.IDT_DEVICE_VP6300 ) && resData.Length > 10 && (resData[0] == 0x01 || resData[0] == 0x03) && resData[1] == 0x00) {
                    if (currentComm != null) {
                        currentComm.cardSwiped = true;
                        cardSwiped = currentComm.cardSwiped;
                    }
                }
                //SP100 ondevicecomplete
                if (resData.Length == 20 && resData[11] == 0x08) {
                    Debug.WriteLine("processReceivedData step9");
                    IDT_Device.resetSDKStatus(UUID);
                    IDT_Device.sendCallback(DeviceState.EMV_ERROR, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                    if (resData != null && IDT_Device.clearArrays) {
                        Array.Clear(resData, 0, resData.Length);
                    }
                    return;
                //cancel
                } else if (resData.Length == 1 && resData[0] == 0x15 || (resData.Length == 9 && resData[3] == 0x15 && resData[5] == 0x03)) {
                    if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE && IDT_Device._ledStatus > 0) {
                        IDT_Device.resetSDKStatus(UUID);
                        IDT_Device.bypassCheck = true;
                        IDT_Device.sharedController.device_controlLED_ICC(0x02, 500);
                        IDT_Device._ledStatus = 2;
                        // Listen card remove
                        Task task = Task.Factory.StartNew(() => IDT_Device.sharedController.device_listenForCardRemoval(), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                        IDT_Device.sendCallback(DeviceState.EMV_ERROR, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        IDT_Device.sharedController.emv_cancelTransaction();
                    }
                    if (cardSwiped == true) {
                        IDT_Device.resetSDKStatus(UUID);
                        IDT_Device.sendCallback(DeviceState.MSR_MESSAGE, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        IDT_Device.sharedController.msr_cancelMSRSwipe("");
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    } else if (EmvEvent == true) {
                        Debug.WriteLine("processReceivedData step3");
                        IDT_Device.resetSDKStatus(UUID);
                        IDT_Device.sendCallback(DeviceState.EMV_ERROR, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        IDT_Device.sharedController.emv_cancelTransaction();
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    } else {
                        Debug.WriteLine("processReceivedData step3");
                        IDT_Device.resetSDKStatus(UUID);
                        IDT_Device.sendCallback(DeviceState.EMV_ERROR, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    }
                // Check eligible 
                } else if (resData.Length == 1 && resData[0] == (Byte) 0x83) {
                    if (cardSwiped == true) {
                        IDT_Device.resetSDKStatus(UUID);
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE && IDT_Device._ledStatus > 0) {
                            IDT_Device.bypassCheck = true;
                            IDT_Device.sharedController.device_controlLED_ICC(0x02, 500);
                            IDT_Device._ledStatus = 2;
                            // Listen card remove
                            Task task = Task.Factory.StartNew(() => IDT_Device.sharedController.device_listenForCardRemoval(), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                        }
                        IDT_Device.sharedController.msr_cancelMSRSwipe("");
                        IDT_Device.sendCallback(DeviceState.TransactionFailed, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    } 
                }
                Debug.WriteLine("processReceivedData step4");
                if (sender == IDT_DEVICE_Types.IDT_DEVICE_VP8800 ||
                    sender == IDT_DEVICE_Types.IDT_DEVICE_VP3300 ||
                    sender == IDT_DEVICE_Types.IDT_DEVICE_VP5300 ||
                    sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III ||
                    sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_III ||
                    sender == IDT_DEVICE_Types.IDT_DEVICE_VP6300) {
                    if (resData.Length > 14 + vvCount) {
                        if (resData[10] == 0x03 && resData[11 + vvCount] == 0x00) {
                            Int32 dataLen = (resData[12 + vvCount]) * 256 + resData[13 + vvCount];
                            if (dataLen > resData.Length - (14 + vvCount)) {
                                IDT_Device.resetSDKStatus(UUID);
                                if (resData != null && IDT_Device.clearArrays) {
                                    Array.Clear(resData, 0, resData.Length);
                                }
                                return;
                            }
                            Byte[] lingering = new Byte[dataLen];
                            Array.Copy(resData, 14 + vvCount, lingering, 0, dataLen);
                            IDT_Device.resetSDKStatus(UUID);
                            var list = Common.processTLVByFFE4(lingering);
                            if (Enumerable.Count(list) > 0) {
                                foreach (var item in list) {
                                    Dictionary<String, String> dicUN = null;
                                    if (item.TryGetValue("unencrypted", out dicUN)) {
                                        IDT_Device.sendCallback(DeviceState.EMV_TIMEOUT_WARNING, Common.encodeTags(dicUN), null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                                    }
                                }
                            }
                            if (currentComm != null) {
                                currentComm.cardSwiped = false;
                                cardSwiped = currentComm.cardSwiped;
                                currentComm.emvEvent = false;
                                EmvEvent = currentComm.emvEvent;
                            }
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        }
                    }
                }
                // EMV Already Start execute command or EMV Complete but the parser have to wait
                if (EmvEvent == true || emvEvent) {
                    Debug.WriteLine("processReceivedData step5");
                    //Fallback
                    if (sender == IDT_DEVICE_Types.IDT_DEVICE_SUPERIOR) {
                        Int32 tagLength = resData.Length > 3 ? resData[2] + resData[3] * 256 - 3 : -1;
                        if (tagLength < 0 || tagLength > resData.Length - 4) {
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        }
                        transactionData.isCTLS = 0x01;
                        transactionData.ctlsApplication = (CTLS_APPLICATION)resData[1];
                        Byte[] tagBytes = new Byte[tagLength];
                        for (Int32 i = 0; i < tagBytes.Length; i++)
                            tagBytes[i] = resData[4 + i];
                        if (IDT_Device.allowEncrypt) {
                            for (Int32 i = 0; i < tagBytes.Length; i++)
                                tagBytes[i] = (Byte)(tagBytes[i] ^ 0x55);
                        }
                        var emvDicUN = Common.processTLVUnencrypted(tagBytes, true);
                        if (IDT_Device.allowEncrypt) {
                            for (Int32 i = 0; i < tagBytes.Length; i++)
                                tagBytes[i] = (Byte)(tagBytes[i] ^ 0x55);
                        }
                        Common.processTLVStream(tagBytes, ref transactionData, true);
                        if (tagBytes != null && IDT_Device.clearArrays) {
                            Array.Clear(tagBytes, 0, tagBytes.Length);
                        }
                        String emvValue = "";
                        if (emvDicUN.TryGetValue("1F11", out emvValue)) { //in HEX
                            Byte[] bytesTrack = Common.getByteArray(emvValue);
                            transactionData.msr_track1 = System.Text.Encoding.UTF8.GetString(bytesTrack);
                            transactionData.msr_track1Length = transactionData.msr_track1.Length;
                        }
                        if (emvDicUN.TryGetValue("1F12", out emvValue)) { //in HEX
                            Byte[] bytesTrack = Common.getByteArray(emvValue);
                            transactionData.msr_track2 = System.Text.Encoding.UTF8.GetString(bytesTrack);
                            transactionData.msr_track2Length = transactionData.msr_track2.Length;
                            String[] strTracks = transactionData.msr_track2.Split(new Char[] { '=' });
                            if (strTracks.Length > 1) {
                                string pan = strTracks[1];
                                char ch = pan[4];
                                if (ch == '2' || ch == '6') {
                                    transactionData.iccPresent = 0x01;
                                }
                                if (transactionData.iccPresent == 0x00) {
                                    transactionData.iccPresent = 0x02;
                                }
                            }
                        }
                        if (currentComm != null) {
                            currentComm.emvEvent = false;
                            EmvEvent = currentComm.emvEvent;
                        }
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                        Byte[] RDValue = null;
                        RETURN_CODE rcode = IDT_Device.sharedController.device_sendDataCommand("7E26", true, ref RDValue);
                        if (rcode == RETURN_CODE.RETURN_CODE_DO_SUCCESS) {
                            if (RDValue != null) {
                                if (RDValue.Length == 2) {
                                    if (RDValue[1] == 0x81) {
                                        RDValue[1] = 0x03;
                                    }
                                    if (RDValue[1] == 0x82) {
                                        RDValue[1] = 0x00;
                                    }
                                    if (RDValue[1] == 0x84) {
                                        RDValue[1] = 0x04;
                                    }
                                }
                                transactionData.emv_resultCode = (EMV_RESULT_CODE)RDValue[1];
                            }
                        }
                        IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                        if (transactionData != null) {
                            if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                            if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                            if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                            if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                            if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                            if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                            if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                            if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                            if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }

                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                            IDT_Device.cancelSP();
                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                            IDT_Device.cancelKIII();
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    }
                    // For Early Exit Result
                    if (IDT_Device.IsEligible(resData) == false && protocolType != DEVICE_PROTOCOL_Types.PROTOCOL_V5 && sender != IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                        IDT_Device.sendCallback(DeviceState.EMV_ATLEASE_ONE_CARD_NOT_ELIGIBLE, null, null, null, RETURN_CODE.RETURN_CODE_DO_FAIL, UUID);
                        if (currentComm != null) {
                            currentComm.emvEvent = false;
                            EmvEvent = currentComm.emvEvent;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    // Auto-Ready 
                    } else if (sender == IDT_DEVICE_Types.IDT_DEVICE_VP8800) {
                        Debug.WriteLine("processReceivedData VP8800");
                        if (resData.Length > 13 + vvCount) {
                            returnCode = (RETURN_CODE)(3328 + resData[11 + vvCount]);
                        }
                        if (resData.Length < 14 + vvCount || resData[12 + vvCount] * 256 + resData[13 + vvCount] > resData.Length - (14 + vvCount)) {
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        }
                        if (resData[12 + vvCount] == 0x00 && resData[13 + vvCount] == 0x00 && resData[11 + vvCount] != 0x31 && resData[11 + vvCount] != 0x32) {
                            if (IDT_Device._bypassCompletion == false) {
                                IDT_Device.sendCallback(DeviceState.EMV_ATLEASE_ONE_CARD_NOT_ELIGIBLE, null, null, null, returnCode, UUID);
                            }
                            IDT_Device.resetSDKStatus(UUID);
                            IDT_Device._bypassCompletion = false;
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        } else if (resData[11 + vvCount] == 0x30 || resData[11 + vvCount] == 0x59) {
                            if (resData[11 + vvCount] == 0x59) {
                                transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_BY_OFFLINE_AUTH_FAILURE;
                                if (IDT_Device._autoAuthenticate == true) {
                                    if (resData != null && IDT_Device.clearArrays) {
                                        Array.Clear(resData, 0, resData.Length);
                                    }
                                    if (transactionData != null) {
                                        if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                        if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                        if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                    }
                                    Task task = Task.Factory.StartNew(() => threadAuthenticate(), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                                    return;
                                }
                            } else {
                                transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_TC;
                            }
                            Int32 offSet = 1;
                            transactionData.msr_rawData = new Byte[resData[12 + vvCount] * 256 + resData[13 + vvCount]];
                            Array.Copy(resData, (14 + vvCount), transactionData.msr_rawData, 0, transactionData.msr_rawData.Length);
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                            if (resData[14 + vvCount] == 0x08) {
                                transactionData.emv_encipheredOnlinePIN = new Byte[8];
                                Array.Copy(resData, (15 + vvCount), transactionData.emv_encipheredOnlinePIN, 0, 8);
                                offSet += 8;
                            }
                            if (offSet < transactionData.msr_rawData.Length) {
                                Byte[] rBytes = new Byte[transactionData.msr_rawData.Length - offSet];
                                Array.Copy(transactionData.msr_rawData, offSet, rBytes, 0, rBytes.Length);
                                if (IDT_Device.allowEncrypt) {
                                    for (Int32 i = 0; i < rBytes.Length; i++)
                                        rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                                }
                                Common.processTLVStream(rBytes, ref transactionData, true);
                            }
                            if (IDT_Device._bypassCompletion == false) {
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                            } else {
                                var tData = new IDTTransactionData();
                                tData.Event = transactionData.Event;
                                tData.emv_resultCode = transactionData.emv_resultCode;
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, tData, null, returnCode, UUID);
                            }
                            if (transactionData != null) {
                                if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }

                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                IDT_Device.cancelSP();
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                                IDT_Device.cancelKIII();
                            }
                            IDT_Device._bypassCompletion = false;
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        } else if (resData[11 + vvCount] == 0x31 || resData[11 + vvCount] == 0x32 || resData[11 + vvCount] == 0x34 || resData[11 + vvCount] == 0x35 || resData[11 + vvCount] == 0x36) {
                            switch (resData[11 + vvCount]) {
                                case 0x31:     //0x31: online authorized approved
                                    transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_ONLINE_AUTH_APPROVED;
                                    break;
                                case 0x32:     //0x32: online authorized declined;
                                    transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_ONLINE_AUTH_DECLINED;
                                    break;
                                case 0x33:     //0x33 : early result advice
                                    transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_ANCILLARY_DATA_AVAILABLE_ADVICE;
                                    transactionData.emv_hasAdvise = true;
                                    break;
                                case 0x34:     //0x34 : early result reversal
                                    transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_ANCILLARY_DATA_AVAILABLE_REVERSAL;
                                    transactionData.emv_hasReversal = true;
                                    break;
                                case 0x35:     //0x35 : early result advice and reversal
                                    transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_ANCILLARY_DATA_AVAILABLE_ADVICE_REVERSAL;
                                    transactionData.emv_hasAdvise = true;
                                    transactionData.emv_hasReversal = true;
                                    break;
                                case 0x36:
                                    transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_ANCILLARY_DATA_AVAILABLE_ADVICE_REVERSAL_ONLINE;
                                    break;
                            }
                            transactionData.msr_rawData = new Byte[resData[12 + vvCount] * 256 + resData[13 + vvCount]];
                            Array.Copy(resData, (14 + vvCount), transactionData.msr_rawData, 0, transactionData.msr_rawData.Length);
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                            Byte[] rBytes = new Byte[transactionData.msr_rawData.Length];
                            Array.Copy(transactionData.msr_rawData, rBytes, rBytes.Length);
                            if (IDT_Device.allowEncrypt) {
                                for (Int32 i = 0; i < rBytes.Length; i++)
                                    rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                            }
                            Common.processTLVStream(rBytes, ref transactionData, true);
                            if (IDT_Device._bypassCompletion == false) {
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                            } else {
                                IDTTransactionData tData = new IDTTransactionData();
                                tData.Event = transactionData.Event;
                                tData.emv_resultCode = transactionData.emv_resultCode;
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, tData, null, returnCode, UUID);
                            }
                            if (transactionData != null) {
                                if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }

                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                IDT_Device.cancelSP();
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                                IDT_Device.cancelKIII();
                            }
                            IDT_Device._bypassCompletion = false;
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        // Success
                        } else if ((resData[11 + vvCount] == 0x00 || resData[11 + vvCount] == 0x23) && resData[14 + vvCount] < 0xC0 && Common.isSecureCommand == false) {
                            transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_AAC;
                            transactionData.msr_rawData = new Byte[resData[12 + vvCount] * 256 + resData[13 + vvCount]];
                            Array.Copy(resData, (14 + vvCount), transactionData.msr_rawData, 0, transactionData.msr_rawData.Length);
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                            Int32 offSet = 0;
                            char[] readData = null;
                            int leng = transactionData.msr_rawData[offSet++];
                            if (leng > 0) {
                                transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                                readData = new char[leng];
                                Array.Copy(transactionData.msr_rawData, offSet, readData, 0, leng);
                                offSet += leng;
                                transactionData.msr_track1Length = leng;
                                transactionData.msr_track1 = new String(readData);
                            }
                            leng = transactionData.msr_rawData[offSet++];
                            if (leng > 0) {
                                transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                                readData = new char[leng];
                                Array.Copy(transactionData.msr_rawData, offSet, readData, 0, leng);
                                offSet += leng;
                                transactionData.msr_track2Length = leng;
                                transactionData.msr_track2 = new String(readData);
                            }
                            leng = transactionData.msr_rawData[offSet++];
                            if (leng > 0) {
                                transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                                readData = new char[leng];
                                Array.Copy(transactionData.msr_rawData, offSet, readData, 0, leng);
                                offSet += leng;
                                transactionData.msr_track3Length = leng;
                                transactionData.msr_track3 = new String(readData);
                            }
                            if (offSet < transactionData.msr_rawData.Length) {
                                Byte[] rBytes = new Byte[transactionData.msr_rawData.Length - offSet];
                                Array.Copy(transactionData.msr_rawData, offSet, rBytes, 0, rBytes.Length);
                                for (Int32 i = 0; i < rBytes.Length - 4; i++) {
                                    if (rBytes[i] == (Byte)0xDF && rBytes[i + 1] == (Byte)0x30 && rBytes[i + 2] == (Byte)0x01) {
                                        if (rBytes[i + 3] == (Byte)0x0C) {
                                            if (resData[11 + vvCount] == (Byte)0x23) {
                                                transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_TC;
                                            }
                                            transactionData.isCTLS = 2;
                                        } else {
                                            if (resData[11 + vvCount] == (Byte)0x23) {
                                                transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_GENERIC;
                                            }
                                            transactionData.isCTLS = 1;
                                        }
                                        i = rBytes.Length;
                                    }
                                }
                                if (IDT_Device.allowEncrypt) {
                                    for (Int32 i = 0; i < rBytes.Length; i++)
                                        rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                                }
                                Common.processTLVStream(rBytes, ref transactionData, true);
                            }
                            if (IDT_Device._bypassCompletion == false) {
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                            } else {
                                IDTTransactionData tData = new IDTTransactionData();
                                tData.Event = transactionData.Event;
                                tData.emv_resultCode = transactionData.emv_resultCode;
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, tData, null, returnCode, UUID);
                            }
                            if (transactionData != null) {
                                if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }

                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                IDT_Device.cancelSP();
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                                IDT_Device.cancelKIII();
                            }
                            IDT_Device._bypassCompletion = false;
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        // Secure Command
                        } else if (resData[14 + vvCount] > 0xBF || ((resData[11 + vvCount] == 0x00 || resData[11 + vvCount] == 0x23) && Common.isSecureCommand)) {
                            transactionData.msr_rawData = new Byte[resData[12 + vvCount] * 256 + resData[13 + vvCount] - 1];
                            Array.Copy(resData, (15 + vvCount), transactionData.msr_rawData, 0, transactionData.msr_rawData.Length);
                            Byte[] rBytes = new Byte[transactionData.msr_rawData.Length];
                            Array.Copy(transactionData.msr_rawData, rBytes, rBytes.Length);
                            if (IDT_Device.allowEncrypt) {
                                for (Int32 i = 0; i < rBytes.Length; i++)
                                    rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                            }
                            Common.processTLVStream(rBytes, ref transactionData, true);
                            if (transactionData != null && transactionData.emv_unencryptedTags != null && transactionData.emv_unencryptedTags.Length > 0) {
                                Byte[] clonedData = new Byte[transactionData.emv_unencryptedTags.Length];
                                Array.Copy(transactionData.emv_unencryptedTags, clonedData, clonedData.Length);
                                if (IDT_Device.allowEncrypt) {
                                    for (Int32 i = 0; i < clonedData.Length; i++)
                                        clonedData[i] = (Byte)(clonedData[i] ^ 0x55);
                                }
                                Dictionary<String, String> values = Common.processTLVUnencrypted(clonedData, true);
                                if (values != null) {
                                    String value1 = "";
                                    values.TryGetValue("DFEE23", out value1);
                                    if (value1 != null && value1.Length > 6) {
                                        Byte[] bytesCRD = Common.getByteArray(value1);
                                        Byte[] sendBytesCRD = new Byte[bytesCRD.Length - 6];
                                        Array.Copy(bytesCRD, 3, sendBytesCRD, 0, sendBytesCRD.Length);
                                        Array.Clear(bytesCRD, 0, bytesCRD.Length);
                                        if (IDT_Device.allowEncrypt) {
                                            for (Int32 i = 0; i < sendBytesCRD.Length; i++)
                                                sendBytesCRD[i] = (Byte)(sendBytesCRD[i] ^ 0x55);
                                        }
                                        Common.parserEnhancedEncryptionMSRFormat(transactionData, sendBytesCRD, true);
                                    }
                                    Debug.WriteLine("DFEE26 2");
                                    String value3 = "";
                                    values.TryGetValue("DFEE26", out value3);
                                    Byte attribute2 = 0x00;
                                    if (value3 != null && value3.Length > 0) {
                                        Byte[] tmp = Common.getByteArray(value3);
                                        attributeByte = tmp[0];
                                        if (tmp.Length > 1)
                                            attribute2 = tmp[1];
                                    } else {
                                        attributeByte = resData[14 + vvCount];
                                    }
                                    IDTTransactionData.setTransactionAttributes(attributeByte, ref transactionData, attribute2);
                                }
                            }
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                            IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                            if (transactionData != null) {
                                if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                IDT_Device.cancelSP();
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                                IDT_Device.cancelKIII();
                            }
                            if (currentComm != null) {
                                currentComm.cardSwiped = false;
                                cardSwiped = currentComm.cardSwiped;
                                currentComm.emvEvent = false;
                                EmvEvent = currentComm.emvEvent;
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE || deviceType == IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO) {
                                if (resData != null && IDT_Device.clearArrays) {
                                    Array.Clear(resData, 0, resData.Length);
                                }
                                return;
                            }
                            return;
                        // Error
                        } else {
                            transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED;
                            transactionData.msr_rawData = new Byte[resData[12 + vvCount] * 256 + resData[13 + vvCount]];
                            Array.Copy(resData, (14 + vvCount), transactionData.msr_rawData, 0, transactionData.msr_rawData.Length);
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                            Int32 offSet = 0;
                            transactionData.emv_transaction_Error_Code = (TRANS_ERROR_CODE)transactionData.msr_rawData[offSet++];
                            if (transactionData.emv_transaction_Error_Code == TRANS_ERROR_CODE.TRANS_ERROR_CODE_EXTENDED) {
                                Int32 ESC = transactionData.msr_rawData[offSet++] << 24;
                                ESC += transactionData.msr_rawData[offSet++] << 16;
                                ESC += transactionData.msr_rawData[offSet++] << 8;
                                ESC += transactionData.msr_rawData[offSet++];
                                transactionData.emv_ESC = (EXTENDED_STATUS_CODES)ESC;
                                transactionData.emv_appErrorFn = (CEMV_APP_ERROR_FN)transactionData.msr_rawData[offSet++];
                                transactionData.emv_appErrorState = (CEMV_APP_ERROR_STATE)transactionData.msr_rawData[offSet++];
                                transactionData.isCTLS = 2;
                                transactionData.iccPresent = 1;
                            } else {
                                transactionData.SW1 = transactionData.msr_rawData[offSet++];
                                transactionData.SW2 = transactionData.msr_rawData[offSet++];
                                transactionData.emv_RF_State = (RF_STATE)transactionData.msr_rawData[offSet++];
                                if (offSet < transactionData.msr_rawData.Length) {
                                    Byte[] rBytes = new Byte[transactionData.msr_rawData.Length - offSet];
                                    Array.Copy(transactionData.msr_rawData, offSet, rBytes, 0, rBytes.Length);
                                    for (Int32 i = 0; i < rBytes.Length - 4; i++) {
                                        if (rBytes[i] == (Byte)0xDF && rBytes[i + 1] == (Byte)0x30 && rBytes[i + 2] == (Byte)0x01) {
                                            if (rBytes[i + 3] == (Byte)0x0C) {
                                                if (resData[11] == (Byte)0x23) {
                                                    transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_TC;
                                                }
                                                transactionData.isCTLS = 2;
                                            } else {
                                                if (resData[11] == (Byte)0x23) {
                                                    transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_GENERIC;
                                                }
                                                transactionData.isCTLS = 1;
                                            }
                                            i = rBytes.Length;
                                        }
                                    }
                                    if (IDT_Device.allowEncrypt) {
                                        for (Int32 i = 0; i < rBytes.Length; i++)
                                            rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                                    }
                                    Common.processTLVStream(rBytes, ref transactionData, true);
                                    Array.Clear(rBytes, 0, rBytes.Length);
                                }
                            }
                            if (IDT_Device._bypassCompletion == false) { 
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                            } else {
                                IDTTransactionData tData = new IDTTransactionData();
                                tData.Event = transactionData.Event;
                                tData.emv_resultCode = transactionData.emv_resultCode;
                                IDT_Device.sendCallback(DeviceState.TransactionData, null, tData, null, returnCode, UUID);
                            }
                            if (transactionData != null) {
                                if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                IDT_Device.cancelSP();
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                                IDT_Device.cancelKIII();
                            }
                            IDT_Device._bypassCompletion = false;
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        }
                    }
                    // Early Exit Result
                    if (sender == IDT_DEVICE_Types.IDT_DEVICE_WEARABLE || 
                        sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V || sender == IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO || Profile.isNEO2(sender) || 
                        sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE ||
                        sender == IDT_DEVICE_Types.IDT_DEVICE_VP3300 || sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III 
                        ) {
                        Debug.WriteLine("processReceivedData step6");
                        attributeByte = 0x00;
                        if (resData.Length > 6) {  //EarlyEMV
                            returnCode = (RETURN_CODE)(resData[4] * 256 + resData[5]);
                            attributeByte = resData[6];
                        }
                        //cancel
                        if (resData[3] == 0x15) {
                            if (currentComm != null) {
                                currentComm.emvEvent = false;
                                EmvEvent = currentComm.emvEvent;
                            }
                            IDT_Device.sendCallback(DeviceState.EMV_ATLEASE_ONE_CARD_NOT_ELIGIBLE, null, null, null, returnCode, UUID);
                            IDT_Device.resetSDKStatus(UUID);
                            IDT_Device.sharedController.emv_cancelTransaction();
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        }
                        //for VP8800
                        Int32 LengthOfTLV = 0;
                        if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5) {
                            if (resData.Length == 22 && resData[14 + vvCount] == 0xDF && resData[15 + vvCount] == 0xEE && resData[16 + vvCount] == 0x25) {
                                Int32 finalStatus = resData[18 + vvCount] * 256 + resData[19 + vvCount];
                                if (finalStatus == 12306 || finalStatus == 12295) {
                                    IDT_Device.sendCallback(DeviceState.TransactionFailed, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                                    IDT_Device._bypassCompletion = false;
                                    IDT_Device.resetSDKStatus(UUID);
                                    if (resData != null && IDT_Device.clearArrays) {
                                        Array.Clear(resData, 0, resData.Length);
                                    }
                                    return;
                                } else {
                                    transactionData.emv_hasReversal = (finalStatus & 512) == 512;
                                    transactionData.emv_hasAdvise = (finalStatus & 256) == 256;
                                    EMV_RESULT_CODE resultCode = (EMV_RESULT_CODE)(finalStatus & 64767);
                                    transactionData.emv_resultCode = resultCode;
                                    if (currentComm != null) {
                                        currentComm.emvEvent = false;
                                        EmvEvent = currentComm.emvEvent;
                                    }
                                    transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                                    IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                                    IDT_Device._bypassCompletion = false;
                                    IDT_Device.resetSDKStatus(UUID);
                                    if (resData != null && IDT_Device.clearArrays) {
                                        Array.Clear(resData, 0, resData.Length);
                                    }
                                    return;
                                }
                            }
                            LengthOfTLV = 8 + vvCount;
                            returnCode = (RETURN_CODE)(resData[10] * 256 + resData[11 + vvCount]);
                            attributeByte = resData[14 + vvCount];
                        }
                        //for Online Auth Status
                        if ((attributeByte & 0x01) == 0x00) {
                            transactionData.iccPresent = 0x01;
                        }
                        if (transactionData.iccPresent == 0x00) {
                            transactionData.iccPresent = 0x02;
                        }
                        //for EncryptType Status
                        transactionData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.ENHANCED;
                        if ((resData[6 + LengthOfTLV] & 0x02) == 0x00) {
                            transactionData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.NORMAL;
                        }
                        IDTTransactionData.setTransactionAttributes(attributeByte, ref transactionData, 0x00);
                        if (currentComm != null) {
                            currentComm.emvEvent = false;
                            EmvEvent = currentComm.emvEvent;
                        }
                        //for V_Series and Spectrum Pro
                        Int32 tlvLen = resData.Length - 10; // 10 is the default value for complete response for SPControl. (Header: 8 bytes, Status: 2 bytes)
                        if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5) {
                            tlvLen = resData[12 + vvCount] * 256 + resData[13 + vvCount] - 1; // 1: skip first attribute byte           
                            if (tlvLen < 0) {
                                IDT_Device.resetSDKStatus(UUID);
                                if (resData != null && IDT_Device.clearArrays) {
                                    Array.Clear(resData, 0, resData.Length);
                                }
                                return;
                            }
                        }
                        //32 bytes MAC / MACValue 16 bytes + MACKSN 10 bytes
                        Boolean has32Bytes = false;
                        if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V) {
                            Debug.WriteLine("processReceivedData step7");                           
                            LengthOfTLV = 5;
                            tlvLen = (resData[11] * 256) + resData[10];
                            Int32 size = resData[9] * 256 + resData[8];
                            if ((size - tlvLen) == 32) {
                                has32Bytes = true;                               
                            }
                        }                                              
                        if (tlvLen > 2000 || tlvLen < 0 || tlvLen > resData.Length - (7 + LengthOfTLV) || (has32Bytes && 7 + LengthOfTLV + tlvLen + 30 > resData.Length)) {
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        }                        
                        Byte[] rBytes = new Byte[tlvLen];
                        Array.Copy(resData, 7 + LengthOfTLV, rBytes, 0, rBytes.Length);
                        if (has32Bytes == true) {
                            transactionData.mac = new Byte[16];
                            Array.Copy(resData, 7 + LengthOfTLV + rBytes.Length + 2, transactionData.mac, 0, 16);
                            transactionData.macKSN = new Byte[10];
                            Array.Copy(resData, 7 + LengthOfTLV + rBytes.Length + 20, transactionData.macKSN, 0, 10);
                        }
                        if (IDT_Device.allowEncrypt) {
                            for (Int32 i = 0; i < rBytes.Length; i++)
                                rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                        }
                        Common.processTLVStream(rBytes, ref transactionData, true);
                        if (rBytes != null && IDT_Device.clearArrays) {
                            Array.Clear(rBytes, 0, rBytes.Length);
                        }
                        EMV_RESULT_CODE resCode = EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED;
                        Boolean found = false;
                        if (transactionData.emv_unencryptedTags != null && transactionData.emv_unencryptedTags.Length > 4) {
                            Byte[] clonedData = new Byte[transactionData.emv_unencryptedTags.Length];
                            Array.Copy(transactionData.emv_unencryptedTags, clonedData, clonedData.Length);
                            if (IDT_Device.allowEncrypt) {
                                for (Int32 i = 0; i < clonedData.Length; i++)
                                    clonedData[i] = (Byte)(clonedData[i] ^ 0x55);
                            }
                            Dictionary<String, String> values = Common.processTLVUnencrypted(clonedData, true);
                            if (clonedData != null && IDT_Device.clearArrays) {
                                Array.Clear(clonedData, 0, clonedData.Length);
                            }
                            if (values != null) {
                                String value1 = "";
                                values.TryGetValue("DFEE25", out value1);
                                if (value1 != null && value1.Length == 4) {
                                    if (sender == IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO && Profile.getComm(IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO, DEVICE_INTERFACE_Types.INTERFACE_TYPE_USB, "").isAlternate == 0x01) {
                                        if (value1.Equals("0008")) { //Generic Decline Offline
                                            IDT_Device.sendCallback(DeviceState.EMV_ERROR, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                                            IDT_Device.resetSDKStatus(UUID);
                                            if (resData != null && IDT_Device.clearArrays) {
                                                Array.Clear(resData, 0, resData.Length);
                                            }
                                            return;
                                        } else if (value1.Equals("3007") || value1.Equals("5025")) { //Decline by Card
                                            IDT_Device.sendCallback(DeviceState.TransactionFailed, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                                            IDT_Device.resetSDKStatus(UUID);
                                            if (resData != null && IDT_Device.clearArrays) {
                                                Array.Clear(resData, 0, resData.Length);
                                            }
                                            return;
                                        }
                                    }
                                    Int32 factor = Int32.Parse(value1, System.Globalization.NumberStyles.HexNumber);
                                    transactionData.emv_hasReversal = (factor & 512) == 512;
                                    transactionData.emv_hasAdvise = (factor & 256) == 256;
                                    resCode = (EMV_RESULT_CODE)(factor & 64767);
                                    found = true;
                                }
                                String value2 = "";
                                values.TryGetValue("DFEE23", out value2);
                                if (value2 != null && value2.Length > 6) {
                                    Byte[] bytesCRD = Common.getByteArray(value2);
                                    Byte[] sendBytesCRD = new Byte[bytesCRD.Length - 6];
                                    Array.Copy(bytesCRD, 3, sendBytesCRD, 0, sendBytesCRD.Length);
                                    Array.Clear(bytesCRD, 0, bytesCRD.Length);
                                    if (IDT_Device.allowEncrypt) {
                                        for (Int32 i = 0; i < sendBytesCRD.Length; i++)
                                            sendBytesCRD[i] = (Byte)(sendBytesCRD[i] ^ 0x55);
                                    }
                                    Common.parserEnhancedEncryptionMSRFormat(transactionData, sendBytesCRD, true);
                                }
                                Debug.WriteLine("DFEE26 1");
                                String value3 = "";
                                values.TryGetValue("DFEE26", out value3);
                                Byte attribute2 = 0x00;
                                if (value3 != null && value3.Length > 0) {
                                    Byte[] tmp = Common.getByteArray(value3);
                                    attributeByte = tmp[0];
                                    if (tmp.Length > 1)
                                        attribute2 = tmp[1];
                                }
                            }
                            values.Clear();

                        }
                        if (found == false) {
                            if (protocolType != DEVICE_PROTOCOL_Types.PROTOCOL_V5) {
                                resCode = (EMV_RESULT_CODE)((((resData[4] & 0xF0)) * 256) + resData[5]);
                                if (resData[4] > 0) {
                                    transactionData.emv_hasAdvise = (resData[4] & 0x01) == 0x01;
                                    transactionData.emv_hasReversal = (resData[5] & 0x02) == 0x02;
                                }
                            } else {
                                if ((resData[14 + vvCount] & 0x01) == 0x01 || (resData[14 + vvCount] & 0x08) == 0x08) {
                                    if (resData[11 + vvCount] == 0x0A) transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_TIMEOUT;
                                    else resCode = EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_GENERIC;
                                }
                            }
                        }
                        transactionData.emv_resultCode = resCode;
                        if (currentComm != null) {
                            currentComm.emvEvent = false;
                            EmvEvent = currentComm.emvEvent;
                        }
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                        if (resCode == EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD_IN_NON_EMV_MODE) {
                            IDTechComm sppComm = Profile.getComm(IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO, DEVICE_INTERFACE_Types.INTERFACE_TYPE_USB, "");
                            if (sppComm != null && sppComm.isAlternate == 0x01) {
                                String tags1 = "DF4ADF4BDF4CDF34";
                                IDT_Device.sharedController.emv_retrieveTransactionResult(Common.getByteArray(tags1), ref transactionData);
                                transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                                transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD_IN_NON_EMV_MODE;
                                checkTTK(ref transactionData);
                            }

                            if (resCode != EMV_RESULT_CODE.EMV_RESULT_CODE_TC && resCode != EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_BY_OFFLINE_AUTH_FAILURE && currentComm.isFastEMV) {
                                IDT_Device.resetSDKStatus(UUID);
                                processFastEMV(ref transactionData);
                            }
                            IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                            if (transactionData != null) {
                                if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                                if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                                if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                                if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                                if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }

                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                IDT_Device.cancelSP();
                            }
                            if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                                IDT_Device.cancelKIII();
                            }
                            IDT_Device.resetSDKStatus(UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        } else if (resCode == EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_BY_OFFLINE_AUTH_FAILURE && (IDT_Device._autoAuthenticate ==true || currentComm.isFastEMV == true)) {
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            if (transactionData != null) {
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                            }
                            Debug.WriteLine("Auto Authenticate Executing");
                            Task task = Task.Factory.StartNew(() => threadAuthenticate(), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                            return;
                        } else if (resCode == EMV_RESULT_CODE.EMV_RESULT_CODE_TC && currentComm.isFastEMV == true) {
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            if (transactionData != null) {
                                if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                                if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                                if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                            }
                            Debug.WriteLine("Auto Complete Executing");
                            Task task = Task.Factory.StartNew(() => threadComplete(), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                            return;
                        }
                        //ledOff
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE && IDT_Device._ledStatus > 0) {
                            if (resCode != EMV_RESULT_CODE.EMV_RESULT_CODE_TC && resCode != EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_BY_OFFLINE_AUTH_FAILURE) {
                                IDT_Device.bypassCheck = true;
                                IDT_Device.sharedController.device_controlLED_ICC(0x02, 500);
                                IDT_Device._ledStatus = 2;
                                // Listen card remove
                                Task task = Task.Factory.StartNew(() => IDT_Device.sharedController.device_listenForCardRemoval(), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                            }
                        }
                        if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE && Profile.getComm(IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE, DEVICE_INTERFACE_Types.INTERFACE_TYPE_USB, "").isAlternate == 0x01) { checkTTK(ref transactionData); }
                        if (sender == IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO && Profile.getComm(IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO, DEVICE_INTERFACE_Types.INTERFACE_TYPE_USB, "").isAlternate == 0x01) { checkTTK(ref transactionData); }
                        if (resCode != EMV_RESULT_CODE.EMV_RESULT_CODE_TC && resCode != EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_BY_OFFLINE_AUTH_FAILURE && currentComm.isFastEMV) {
                            IDT_Device.resetSDKStatus(UUID);
                            processFastEMV(ref transactionData);
                        }
                        RETURN_CODE rCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                        if (IDT_Device._bypassCompletion == false) {
                            IDT_Device._bypassCompletion = false;
                            IDT_Device.resetSDKStatus(UUID);
                            RETURN_CODE cCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                            if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5) {
                                if(resData[11+vvCount] == 0x0A) cCode = (RETURN_CODE)resData[11 + vvCount];
                            }
                            IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, cCode, UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        } else {
                            IDTTransactionData tData = new IDTTransactionData();
                            tData.Event = transactionData.Event;
                            tData.emv_resultCode = transactionData.emv_resultCode;
                            RETURN_CODE cCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                            if (protocolType == DEVICE_PROTOCOL_Types.PROTOCOL_V5) {
                                if (resData[11 + vvCount] == 0x0A) cCode = (RETURN_CODE)resData[11 + vvCount];
                            }
                            IDT_Device.sendCallback(DeviceState.TransactionData, null, tData, null, cCode, UUID);
                        }
                        if (transactionData != null) {
                            if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                            if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                            if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                            if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                            if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                            if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                            if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                            if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                            if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }

                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                            IDT_Device.cancelSP();
                        }
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                            IDT_Device.cancelKIII();
                        }
                        IDT_Device._bypassCompletion = false;
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    }
                // MSR with Signature Capture
                } else if (cardSwiped == true) {
                    if (0x15 == resData[0] && resData.Length > 2) {
                        if (currentComm != null) {
                            currentComm.cardSwiped = false;
                            cardSwiped = currentComm.cardSwiped;
                        }
                        IDT_Device.sendCallback(DeviceState.EMV_ATLEASE_ONE_CARD_NOT_ELIGIBLE, null, transactionData, null, (RETURN_CODE)(resData[1] * 256 + resData[2]), UUID);
                        IDT_Device.resetSDKStatus(UUID);
                        if (resData != null && IDT_Device.clearArrays) {
                            Array.Clear(resData, 0, resData.Length);
                        }
                        return;
                    } else if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V) {
                        transactionData.msr_rawData = resData;
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                        // clone for enhanced test
                        Byte[] cloned = new Byte[resData.Length];
                        Array.Copy(resData, cloned, cloned.Length);
                        if (IDT_Device.allowEncrypt) {
                            for (Int32 i = 0; i < cloned.Length; i++)
                                cloned[i] = (Byte)(cloned[i] ^ 0x55);
                        }
                        Common.parserEnhancedEncryptionMSRFormat(transactionData, resData, true);
                    } else if (sender == IDT_DEVICE_Types.IDT_DEVICE_UNIPAY || sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE) {
                        transactionData.msr_rawData = resData;
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                        if (emvEvent == true) {
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                        }
                        IDT_Device.resetSDKStatus(UUID);
                        // ledOff
                        if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE && IDT_Device._ledStatus > 0) {
                            IDT_Device.bypassCheck = true;
                            IDT_Device.sharedController.device_controlLED_ICC(0x00, 0);
                            IDT_Device._ledStatus = 0;
                        }
                        if (resData.Length == 9) {
                            if (0x15 == resData[3]) {
                                if (currentComm != null) {
                                    currentComm.cardSwiped = false;
                                    cardSwiped = currentComm.cardSwiped;
                                }
                                IDT_Device.sendCallback(DeviceState.EMV_ATLEASE_ONE_CARD_NOT_ELIGIBLE, null, transactionData, null, (RETURN_CODE)(resData[4] * 256 + resData[5]), UUID);
                                IDT_Device.resetSDKStatus(UUID);
                                if (resData != null && IDT_Device.clearArrays) {
                                    Array.Clear(resData, 0, resData.Length);
                                }
                                return;
                            }
                        } else if (resData.Length == 3) {
                            if (0x15 == resData[0]) {
                                if (currentComm != null) {
                                    currentComm.cardSwiped = false;
                                    cardSwiped = currentComm.cardSwiped;
                                }
                                IDT_Device.sendCallback(DeviceState.EMV_ATLEASE_ONE_CARD_NOT_ELIGIBLE, null, transactionData, null, (RETURN_CODE)(resData[1] * 256 + resData[2]), UUID);
                                IDT_Device.resetSDKStatus(UUID);
                                if (resData != null && IDT_Device.clearArrays) {
                                    Array.Clear(resData, 0, resData.Length);
                                }
                                return;
                            }
                        } else if (resData.Length == 10) {
                            if (0x15 == resData[4]) {
                                IDT_Device.sendCallback(DeviceState.EMV_ATLEASE_ONE_CARD_NOT_ELIGIBLE, null, null, null, (RETURN_CODE)(resData[5] * 256 + resData[6]), UUID);
                                IDT_Device.resetSDKStatus(UUID);
                                if (resData != null && IDT_Device.clearArrays) {
                                    Array.Clear(resData, 0, resData.Length);
                                }
                                return;
                            }
                        } else {
                            if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE) {
                                if (!isNotify) {
                                    if (resData.Length > 10 && resData[3] != 0x06) {
                                        // 3 header, 3 footer
                                        Byte[] cloned = new Byte[resData.Length - 6];
                                        Array.Copy(resData, 3, cloned, 0, cloned.Length);
                                        if (IDT_Device.allowEncrypt) {
                                            for (Int32 i = 0; i < cloned.Length; i++)
                                                cloned[i] = (Byte)(cloned[i] ^ 0x55);
                                        }
                                        Common.parserEnhancedEncryptionMSRFormat(transactionData, cloned, true);
                                    } else {
                                        Byte[] cloned1 = new Byte[resData.Length - 16];
                                        Array.Copy(resData, 13, cloned1, 0, cloned1.Length);
                                        transactionData.msr_rawData = cloned1;
                                        Byte[] result = new Byte[resData.Length - 7];
                                        Array.Copy(resData, 4, result, 0, result.Length);
                                        if ((result[0] & 0x80) == 0x80) {
                                            if (IDT_Device.allowEncrypt) {
                                                for (Int32 i = 0; i < result.Length; i++)
                                                    result[i] = (Byte)(result[i] ^ 0x55);
                                            }
                                            Common.parserEnhancedEncryptionMSRFormat(transactionData, result, true);
                                        } else {
                                            parserPlaintextNGAMSRFormat(transactionData, result);
                                        }
                                    }
                                } else {
                                    if (resData.Length > 10 && (IDT_Device.isMSREncryptionEnabled && IDT_Device.isCheckDataKeyExist == true)) {
                                        Byte[] cloned = new Byte[resData.Length];
                                        Array.Copy(resData, 0, cloned, 0, cloned.Length);
                                        if (IDT_Device.allowEncrypt) {
                                            for (Int32 i = 0; i < cloned.Length; i++)
                                                cloned[i] = (Byte)(cloned[i] ^ 0x55);
                                        }
                                        Common.parserEnhancedEncryptionMSRFormat(transactionData, cloned, true);
                                    } else {
                                        Byte[] cloned1 = new Byte[resData.Length - 9];
                                        Array.Copy(resData, 9, cloned1, 0, cloned1.Length);
                                        transactionData.msr_rawData = cloned1;
                                        Byte[] result = new Byte[resData.Length];
                                        Array.Copy(resData, 0, result, 0, result.Length);
                                        if ((result[0] & 0x80) == 0x80) {
                                            if (IDT_Device.allowEncrypt) {
                                                for (Int32 i = 0; i < result.Length; i++)
                                                    result[i] = (Byte)(result[i] ^ 0x55);
                                            }
                                            Common.parserEnhancedEncryptionMSRFormat(transactionData, result, true);
                                        } else {
                                            parserPlaintextNGAMSRFormat(transactionData, result);
                                        }
                                    }
                                }
                            // Both Older and Newer Firmware
                            } else {
                                if (resData[resData.Length - 1] == 13 && resData[0] != 0x00) {
                                    Byte[] cloned = (Byte[])resData.Clone();
                                    resData = null;
                                    resData = new byte[cloned.Length + 1];
                                    System.Buffer.BlockCopy(cloned, 0, resData, 1, cloned.Length);
                                    resData[0] = (Byte)0x00;
                                }
                                if (resData[0] == 0x00) {
                                    parserUniPayPlaintextMSRFormat(transactionData, resData);
                                } else if ((resData[0] & 0x04) == 0x04) {
                                    Byte[] cloned = new Byte[resData.Length - 1];
                                    for (Int32 i = 0; i < cloned.Length; i++)
                                        cloned[i] = resData[i + 1];
                                    if (IDT_Device.IsEligible(cloned) == false) { 
                                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_FALLBACK_INDICATOR;
                                    } else {
                                        parserUniPayEncryptionMSRFormat(transactionData, resData);
                                    }
                                }
                            }
                        }
                    }
                    if ((sender == IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO || 
                        sender == IDT_DEVICE_Types.IDT_DEVICE_VP3300 || Profile.isNEO2(sender) || 
                        sender == IDT_DEVICE_Types.IDT_DEVICE_VP8800 || sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III ||
                        sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_III || sender == IDT_DEVICE_Types.IDT_DEVICE_VP6300) &&
                        resData.Length > 10 && (resData[0] == 0x01 || resData[0] == 0x03) && resData[1] == 0x00) {
                        if (resData[0] == 0x01 && resData[1] == 0x00 && resData[4] == 0xFF && resData[5] == 0xEE && resData[6] == 0x12) {
                            transactionData.ctlsApplication = (CTLS_APPLICATION)resData[2];
                            if ((resData[3] & 0x01) == 0x01) {
                                transactionData.isCTLS = 0x01;
                            }
                            if (transactionData.isCTLS == 0x00){
                                transactionData.isCTLS = 0x02;
                            }
                            transactionData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.NORMAL;
                            if ((resData[3] & 0x02) == 0x02) {
                                transactionData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.ENHANCED;
                            }
                            Byte[] rBytes = Common.subBytes(resData, 4, resData.Length - 6);
                            if (IDT_Device.allowEncrypt) {
                                for (Int32 i = 0; i < rBytes.Length; i++)
                                    rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                            }
                            Common.processTLVStream(rBytes, ref transactionData, true);
                            if (rBytes != null && IDT_Device.clearArrays) {
                                Array.Clear(rBytes, 0, rBytes.Length);
                            }
                            IDTTransactionData.setTransactionAttributes(resData[3], ref transactionData, 0x00);
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                        //UniPay III MSR Format 
                        } else if (resData[0] == 0x01 && resData[1] == 0x00 && resData[3] > 0x1F) {
                            transactionData.ctlsApplication = (CTLS_APPLICATION)resData[2];
                            if (transactionData.ctlsApplication != CTLS_APPLICATION.MAGSTRIPE) {
                                transactionData.isCTLS = 0x01;
                            }
                            if (transactionData.isCTLS == 0x00) {
                                transactionData.isCTLS = 0x02;
                            }
                            String rData = Common.byteToString(resData, 3, resData.Length - 5);
                            var splitterBlocks = rData.Split(new Char[] { ';' });
                            if (splitterBlocks.Count() > 0) {
                                transactionData.msr_track1 = splitterBlocks[0];
                                transactionData.msr_track1Length = transactionData.msr_track1.Length;
                            }
                            if (splitterBlocks.Count() > 1) {
                                transactionData.msr_track2 = ";" + splitterBlocks[1];
                                transactionData.msr_track2Length = transactionData.msr_track2.Length;
                                if (transactionData.msr_track2Length > 0) {
                                    //get track2
                                    String[] strTracks = transactionData.msr_track2.Split(new Char[] { '=' });
                                    if (strTracks.Length > 1) {
                                        string pan = strTracks[1];
                                        char ch = pan[4];
                                        if (ch == '2' || ch == '6') {
                                            transactionData.iccPresent = 0x01;
                                        }
                                        if (transactionData.iccPresent == 0x00) {
                                            transactionData.iccPresent = 0x02;
                                        }
                                    }
                                }                            
                            }
                            transactionData.msr_rawData = new Byte[resData.Length];
                            Array.Copy(resData, transactionData.msr_rawData, resData.Length);
                            transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                        //MSR without Signature Capture
                        } else {
                            transactionData.ctlsApplication = (CTLS_APPLICATION)resData[2];
                            if (transactionData.ctlsApplication != CTLS_APPLICATION.MAGSTRIPE) {
                                transactionData.isCTLS = 0x01;
                            }
                            if (transactionData.isCTLS == 0x00) {
                                transactionData.isCTLS = 0x02;
                            }
                            Int32 leng = resData[3] * 256 + resData[4];
                            Int32 offSet = 5;
                            if (sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) {
                                transactionData.isCTLS = 0x01;
                            }
                            transactionData.msr_rawData = Common.subBytes(resData, offSet, leng);
                            if (leng > 0) {
                                transactionData.msr_track1Length = resData[offSet++];
                                if (transactionData.msr_track1Length > 0) {
                                    transactionData.msr_track1 = Common.byteToString(resData, offSet, transactionData.msr_track1Length);
                                    offSet += transactionData.msr_track1Length;
                                }
                                if (offSet < leng + 5) {
                                    transactionData.msr_track2Length = resData[offSet++];
                                    if (transactionData.msr_track2Length > 0) {
                                        transactionData.msr_track2 = Common.byteToString(resData, offSet, transactionData.msr_track2Length);
                                        //get track2
                                        String[] strTracks = transactionData.msr_track2.Split(new Char[] { '=' });
                                        if (strTracks.Length > 1) {
                                            string pan = strTracks[1];
                                            char ch = pan[4];
                                            if (ch == '2' || ch == '6') {
                                                transactionData.iccPresent = 0x01;
                                            }
                                            if (transactionData.iccPresent == 0x00) {
                                                transactionData.iccPresent = 0x02;
                                            }
                                        }
                                        offSet += transactionData.msr_track2Length;
                                    }
                                }
                                if (offSet < leng + 5) { //Encryption Tag Exist
                                    Int32 encUsage = resData[offSet++];
                                    if (encUsage == 0x01) {
                                        offSet++;
                                        Int32 clearLength = resData[offSet++];
                                        if (clearLength == 0x81) {
                                            clearLength = resData[offSet++];
                                        }
                                        if (clearLength == 0x82) {
                                            Int32 llength = resData[offSet++];
                                            Int32 llength1 = resData[offSet++];
                                            clearLength = llength * 256 + llength1;
                                        }
                                        Byte[] clearBytes = Common.subBytes(resData, offSet, clearLength);
                                        if (IDT_Device.allowEncrypt) {
                                            for (Int32 i = 0; i < clearBytes.Length; i++)
                                                clearBytes[i] = (Byte)(clearBytes[i] ^ 0x55);
                                        }
                                        var clearDecode = Common.processTLV(clearBytes, true);
                                        if (clearBytes != null && IDT_Device.clearArrays) {
                                            Array.Clear(clearBytes, 0, clearBytes.Length);
                                        }
                                        Dictionary<String, String> dictClear = new Dictionary<String, String>();
                                        clearDecode.TryGetValue("unencrypted", out dictClear);
                                        transactionData.emv_clearingRecord = Common.encodeTags(dictClear);
                                        offSet += clearLength;
                                    }
                                }
                                if (offSet < leng + 5) { //MSR V2 Format
                                    Byte[] rBytes = Common.subBytes(resData, offSet, resData.Length - 2 - offSet);
                                    if (IDT_Device.allowEncrypt) {
                                        for (Int32 i = 0; i < rBytes.Length; i++)
                                            rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                                    }
                                    Common.processTLVStream(rBytes, ref transactionData, true);
                                    if (rBytes != null && IDT_Device.clearArrays) {
                                        Array.Clear(rBytes, 0, rBytes.Length);
                                    }
                                    Dictionary<String, String> values1 = null;
                                    if (transactionData != null && transactionData.emv_unencryptedTags != null) {
                                        Byte[] clonedData = new Byte[transactionData.emv_unencryptedTags.Length];
                                        Array.Copy(transactionData.emv_unencryptedTags, clonedData, clonedData.Length);
                                        if (IDT_Device.allowEncrypt) {
                                            for (Int32 i = 0; i < clonedData.Length; i++)
                                                clonedData[i] = (Byte)(clonedData[i] ^ 0x55);
                                        }
                                        values1 = Common.processTLVUnencrypted(clonedData, true);
                                    }
                                    if (values1 != null) {
                                        String value1 = "";
                                        values1.TryGetValue("FFEE01", out value1);
                                        if (value1 != null) {
                                            Byte[] tmp = Common.getByteArray(value1);
                                            if (IDT_Device.allowEncrypt) {
                                                for (Int32 i = 0; i < tmp.Length; i++)
                                                    tmp[i] = (Byte)(tmp[i] ^ 0x55);
                                            }
                                            Dictionary<String, String> values2 = Common.processTLVUnencrypted(tmp, true);
                                            if (values2 != null) {
                                                values2.TryGetValue("DF30", out value1);
                                                if (value1 != null) {
                                                    if (value1.Equals("00") == false) {
                                                        transactionData.isCTLS = 0x02; // CTLS decrypt failed
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                                }
                            }
                        } 
                    }
                    //UniPay III GhettoCall
                    if ((sender == IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO || 
                        sender == IDT_DEVICE_Types.IDT_DEVICE_VP3300 || Profile.isNEO2(sender) || 
                        sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III || sender == IDT_DEVICE_Types.IDT_DEVICE_VP8800 ||
                        sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_III || sender == IDT_DEVICE_Types.IDT_DEVICE_VP6300) &&
                       resData.Length > 10 && resData[0] == 0x56 && resData[1] == 0x69 && resData[2] == 0x56 && resData[3] == 0x4F && resData[10] == 0x02) {
                        Byte status = resData[11];
                        if (status == 0x08) {
                            IDT_Device.resetSDKStatus(UUID);
                            IDT_Device.sendCallback(DeviceState.MSR_MESSAGE, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            return;
                        } else if (resData.Length == 23 && resData[0] == 0x56 && resData[15] == 0xDF && resData[19] == 0x30 && resData[20] == 0x12) {
                            IDT_Device.sendCallback(DeviceState.TransactionFailed, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, UUID);
                            if (resData != null && IDT_Device.clearArrays) {
                                Array.Clear(resData, 0, resData.Length);
                            }
                            IDT_Device.resetSDKStatus(UUID);
                            return;
                        }
                        //VP-800
                        if(status == 0x00) {
                            returnCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                        } else {
                            returnCode = (RETURN_CODE)(0x0C00 + status);
                        }
                        if(sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_III) {
                            if(status == 0x01) transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_CANCELLED;
                        }
                        if(status == 0x00) transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_AAC;
                        if(status == 0x30) transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_TC;
                        if(status == 0x23 || status == 0x57) transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_GENERIC;
                        if(status == 0x0A) transactionData.emv_resultCode = EMV_RESULT_CODE.EMV_RESULT_CODE_ASSESS_LIMIT_EXCEEDED;
                        // Simple
                        Int32 dataLength = resData[12] * 256 + resData[13];
                        Int32 offSet = 14;
                        transactionData.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
                        if(emvEvent) transactionData.Event = EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED;
                        if(sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III) transactionData.isCTLS = 0x01;
                        transactionData.msr_rawData = Common.subBytes(resData, 14, resData.Length - 16);
                        if((dataLength > 0) && (status == 0x00 || status == 0x23 || status == 0x57 || status == 0x0A)) {
                            if(resData[15] == 0xFF && resData[16] == 0xEE && (resData[17] == 0x12  || resData[17] == 0x1F) ||
                               resData[15] == 0xDF && resData[16] == 0xEE ||
                               resData[10] == 0x02 && Common.lastStatus == 0x40 ) {
                                if((resData[14]&0x01) == 0x01) transactionData.isCTLS = 0x01;
                                if(transactionData.isCTLS == 0x00) transactionData.isCTLS = 0x02;
                                IDTTransactionData.setTransactionAttributes(resData[14], ref transactionData, 0x00);
                                Int32 LengthOfTLV = 15;
                                Int32 shift = 0;
                                Dictionary<String, String> values = null;
                                Int32 remainLeng = 0;
                                byte[] bufferData = null;                                
                                while (LengthOfTLV < resData.Length - 3) {
                                    if (resData[LengthOfTLV] == 0x01) {
                                        remainLeng = Common.getNextTag(resData, LengthOfTLV, ref values, ref shift);
                                        transactionData.emv_clearingRecord = Common.encodeTags(values);
                                        LengthOfTLV += shift;
                                    } else {
                                        if (resData[LengthOfTLV] == 0x00) LengthOfTLV++;
                                        Byte[] rBytes = Common.subBytes(resData, LengthOfTLV, resData.Length - 2 - LengthOfTLV);
                                        if (IDT_Device.allowEncrypt) {
                                            for (Int32 i = 0; i < rBytes.Length; i++)
                                                rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                                        }
                                        Common.processTLVStream(rBytes, ref transactionData, IDT_Device.allowEncrypt);
                                        if (rBytes != null && IDT_Device.clearArrays) {
                                            Array.Clear(rBytes, 0, rBytes.Length);
                                        }
                                        LengthOfTLV = resData.Length;
                                    }
                                }
                            } else {
                                transactionData.ctlsApplication = (CTLS_APPLICATION)resData[10];
                                Int32 leng = resData[offSet++];
                                transactionData.msr_track1Length = leng;
                                if (leng > 0) {
                                    transactionData.msr_track1 = Common.byteToString(resData, offSet, leng);
                                    offSet += leng;
                                }
                                if (offSet < dataLength + 14) {
                                    leng = resData[offSet++];
                                    transactionData.msr_track2Length = leng;
                                    if (leng > 0) {
                                        transactionData.msr_track2 = Common.byteToString(resData, offSet, leng);
                                        //get track2
                                        String[] strTracks = transactionData.msr_track2.Split(new Char[] { '=' });
                                        if (strTracks.Length > 1) {
                                            string pan = strTracks[1];
                                            char ch = pan[4];
                                            if (ch == '2' || ch == '6') {
                                                transactionData.iccPresent = 0x01;
                                            }
                                            if (transactionData.iccPresent == 0x00) {
                                                transactionData.iccPresent = 0x02;
                                            }
                                        }
                                        offSet += leng;
                                    }
                                }
                                if (offSet < dataLength + 14) { //Encryption Tag Exist
                                    Int32 encUsage = resData[offSet++];
                                    if (encUsage == 0x01) {
                                        offSet++;
                                        Int32 clearLength = resData[offSet++];
                                        if (clearLength == 0x81) {
                                            clearLength = resData[offSet++];
                                        }
                                        if (clearLength == 0x82) {
                                            Int32 llength = resData[offSet++];
                                            Int32 llength1 = resData[offSet++];
                                            clearLength = llength * 256 + llength1;
                                        }
                                        Byte[] clearBytes = Common.subBytes(resData, offSet, clearLength);
                                        if (IDT_Device.allowEncrypt) {
                                            for (Int32 i = 0; i < clearBytes.Length; i++)
                                                clearBytes[i] = (Byte)(clearBytes[i] ^ 0x55);
                                        }
                                        Dictionary<String, Dictionary<String, String>> clearDecode = Common.processTLV(clearBytes, true);
                                        if (clearBytes != null && IDT_Device.clearArrays) {
                                            Array.Clear(clearBytes, 0, clearBytes.Length);
                                        }
                                        Dictionary<String, String> dictClear = new Dictionary<String, String>();
                                        clearDecode.TryGetValue("unencrypted", out dictClear);
                                        transactionData.emv_clearingRecord = Common.encodeTags(dictClear);
                                        offSet += clearLength;
                                    }
                                }
                                if (offSet < dataLength + 14) { //MSR V2 Format
                                    Byte[] rBytes = Common.subBytes(resData, offSet,(resData.Length - 2 - offSet));
                                    if (IDT_Device.allowEncrypt) {
                                        for (Int32 i = 0; i < rBytes.Length; i++)
                                            rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                                    }
                                    Common.processTLVStream(rBytes, ref transactionData, true);
                                    if (rBytes != null && IDT_Device.clearArrays) {
                                        Array.Clear(rBytes, 0, rBytes.Length);
                                    }
                                    Dictionary<String, String> values = null;
                                    if (transactionData != null && transactionData.emv_unencryptedTags != null) {
                                        Byte[] clonedData = new Byte[transactionData.emv_unencryptedTags.Length];
                                        Array.Copy(transactionData.emv_unencryptedTags, clonedData, clonedData.Length);
                                        if (IDT_Device.allowEncrypt) {
                                            for (Int32 i = 0; i < clonedData.Length; i++)
                                                clonedData[i] = (Byte)(clonedData[i] ^ 0x55);
                                        }
                                        values = Common.processTLVUnencrypted(clonedData, true);
                                    }
                                    if (values != null) {
                                        String value1 = "";
                                        values.TryGetValue("FFEE01", out value1);
                                        if (value1 != null) {
                                            Byte[] tmp = Common.getByteArray(value1);
                                            if (IDT_Device.allowEncrypt) {
                                                for (Int32 i = 0; i < tmp.Length; i++)
                                                    tmp[i] = (Byte)(tmp[i] ^ 0x55);
                                            }
                                            Dictionary<String, String> values2 = Common.processTLVUnencrypted(tmp, true);
                                            if (values2 != null) {
                                                values2.TryGetValue("DF30", out value1);
                                                if (value1 != null) {
                                                    if (value1.Equals("00") == false) {
                                                        transactionData.isCTLS = 0x02; // CTLS decrypt failed
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            } 
                        } else {
                            status = resData[11 + vvCount];
                            dataLength = resData[12 + vvCount] * 256 + resData[13 + vvCount];
                            offSet = 14 + vvCount;

                            returnCode = (RETURN_CODE)(0x0D00 + status);
                            if (status == 0x00) returnCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                            if (dataLength > 3) {
                                transactionData.msr_errorCode = resData[offSet++];
                                transactionData.SW1 = resData[offSet++];
                                transactionData.SW2 = resData[offSet++];
                                transactionData.emv_rfStateCode = resData[offSet++];
                            }
                            if (dataLength > 4) {
                                Byte[] rBytes = Common.subBytes(resData, offSet, dataLength - 4);
                                if (IDT_Device.allowEncrypt) {
                                    for (Int32 i = 0; i < rBytes.Length; i++)
                                        rBytes[i] = (Byte)(rBytes[i] ^ 0x55);
                                }
                                Common.processTLVStream(rBytes, ref transactionData, true);
                                if (rBytes != null && IDT_Device.clearArrays) {
                                    Array.Clear(rBytes, 0, rBytes.Length);
                                }
                                Dictionary<String, String> values1 = null;
                                if (transactionData != null && transactionData.emv_unencryptedTags != null) {
                                    Byte[] clonedData = new Byte[transactionData.emv_unencryptedTags.Length];
                                    Array.Copy(transactionData.emv_unencryptedTags, clonedData, clonedData.Length);
                                    if (IDT_Device.allowEncrypt) {
                                        for (Int32 i = 0; i < clonedData.Length; i++)
                                            clonedData[i] = (Byte)(clonedData[i] ^ 0x55);
                                    }
                                    values1 = Common.processTLVUnencrypted(clonedData, true);
                                }
                                if (values1 != null) {
                                    String value1 = "";
                                    values1.TryGetValue("FFEE01", out value1);
                                    if (value1 != null) {
                                        Byte[] tmp = Common.getByteArray(value1);
                                        if (IDT_Device.allowEncrypt) {
                                            for (Int32 i = 0; i < tmp.Length; i++)
                                                tmp[i] = (Byte)(tmp[i] ^ 0x55);
                                        }
                                        Dictionary<String, String> values2 = Common.processTLVUnencrypted(tmp, true);
                                        if (values2 != null) {
                                            values2.TryGetValue("DF30", out value1);
                                            if (value1 != null) {
                                                if (value1.Equals("00") == false) {
                                                    transactionData.isCTLS = 0x02; // CTLS decrypt failed
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                IDT_Device.resetSDKStatus(UUID);
                if (sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE && Profile.getComm(IDT_DEVICE_Types.IDT_DEVICE_KIOSK_EMV_LITE, DEVICE_INTERFACE_Types.INTERFACE_TYPE_USB, "").isAlternate == 0x01) {  checkTTK(ref transactionData); }
                if (sender == IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO && Profile.getComm(IDT_DEVICE_Types.IDT_DEVICE_SPECTRUM_PRO, DEVICE_INTERFACE_Types.INTERFACE_TYPE_USB, "").isAlternate == 0x01) { checkTTK(ref transactionData); }
                if (transactionData != null && transactionData.emv_unencryptedTags != null && transactionData.emv_unencryptedTags.Length > 0) {
                    Byte[] clonedData = new Byte[transactionData.emv_unencryptedTags.Length];
                    Array.Copy(transactionData.emv_unencryptedTags, clonedData, clonedData.Length);
                    Dictionary<String, String> values1 = null;
                    if (IDT_Device.allowEncrypt) {
                        for (Int32 i = 0; i < clonedData.Length; i++)
                            clonedData[i] = (Byte)(clonedData[i] ^ 0x55);
                    }
                    values1 = Common.processTLVUnencrypted(clonedData, true);
                    if (values1 != null) {
                        String value1 = "";
                        values1.TryGetValue("DFEE23", out value1);
                        if (value1 != null && value1.Length > 6) {
                            Byte[] bytesCRD = Common.getByteArray(value1);
                            Byte[] sendBytesCRD = new Byte[bytesCRD.Length - 6];
                            Array.Copy(bytesCRD, 3, sendBytesCRD, 0, sendBytesCRD.Length);
                            Array.Clear(bytesCRD, 0, bytesCRD.Length);
                            if (IDT_Device.allowEncrypt) {
                                for (Int32 i = 0; i < sendBytesCRD.Length; i++)
                                    sendBytesCRD[i] = (Byte)(sendBytesCRD[i] ^ 0x55);
                            }
                            Common.parserEnhancedEncryptionMSRFormat(transactionData, sendBytesCRD, true);
                        }
                        Debug.WriteLine("DFEE26 2");
                        String value3 = "";
                        values1.TryGetValue("DFEE26", out value3);
                        Byte attribute2 = 0x00;
                        if (value3 != null && value3.Length > 0) {
                            Byte[] tmp = Common.getByteArray(value3);
                            attributeByte = tmp[0];
                            if (tmp.Length > 1)
                                attribute2 = tmp[1];
                        }
                        IDTTransactionData.setTransactionAttributes(attributeByte, ref transactionData, attribute2);
                    }
                }
                IDT_Device.sendCallback(DeviceState.TransactionData, null, transactionData, null, returnCode, UUID);
                if (transactionData != null) {
                    if (transactionData.msr_encTrack1 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack1, 0, transactionData.msr_encTrack1.Length); }
                    if (transactionData.msr_encTrack2 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack2, 0, transactionData.msr_encTrack2.Length); }
                    if (transactionData.msr_encTrack3 != null && IDT_Device.clearArrays) { Array.Clear(transactionData.msr_encTrack3, 0, transactionData.msr_encTrack3.Length); }
                    if (transactionData.emv_encryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_encryptedTags, 0, transactionData.emv_encryptedTags.Length); }
                    if (transactionData.emv_maskedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_maskedTags, 0, transactionData.emv_maskedTags.Length); }
                    if (transactionData.emv_unencryptedTags != null && IDT_Device.clearArrays) { Array.Clear(transactionData.emv_unencryptedTags, 0, transactionData.emv_unencryptedTags.Length); }
                    if (transactionData.msr_track1 != null) { transactionData.msr_track1 = ""; }
                    if (transactionData.msr_track2 != null) { transactionData.msr_track2 = ""; }
                    if (transactionData.msr_track3 != null) { transactionData.msr_track3 = ""; }
                }
                if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III ) {
                    IDT_Device.cancelSP();
                }
                if (deviceType == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && sender == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_V && Profile.KioskIIIComm != null) {
                    IDT_Device.cancelKIII();
                }
                IDT_Device.resetSDKStatus(UUID);
                if (currentComm != null) {
                    currentComm.cardSwiped = false;
                    cardSwiped = currentComm.cardSwiped;
                    currentComm.emvEvent = false;
                    EmvEvent = currentComm.emvEvent;
                }
            }
        }

        private Byte attributeByte = 0x00;

        private void checkTTK(ref IDTTransactionData cData) {
            if (cData == null)
                return;
            // EMV Terminating when Terminate
            if (IDTechComm.emvTerminate) {
                IDTechComm.emvTerminate = false;
                cData.emv_unencryptedTags = null;
                cData.emv_encryptedTags = null;
                cData.emv_maskedTags = null;
            } else {
                cData.emv_maskedTags = null;
                IDTTransactionData tData = null;
                // don't process if MSR_DATA
                if (cData.Event == EVENT_TRANSACTION_DATA_Types.MSR_DATA) {
                    return;
                } else if (cData.Event == EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED) {
                    Boolean status = false;
                    Dictionary<String, String> dictUN = new Dictionary<String, String>();
                    Dictionary<String, String> dictEN = new Dictionary<String, String>();
                    Dictionary<String, String> dictF = new Dictionary<String, String>();
                    String value;
                    if (cData.emv_unencryptedTags != null) {
                        Byte[] clonedData = new Byte[cData.emv_unencryptedTags.Length];
                        Array.Copy(cData.emv_unencryptedTags, clonedData, clonedData.Length);
                        if (IDT_Device.allowEncrypt) {
                            for (Int32 i = 0; i < clonedData.Length; i++)
                                clonedData[i] = (Byte)(clonedData[i] ^ 0x55);
                        }
                        dictUN = Common.processTLVUnencrypted(clonedData, true);
                        Array.Clear(clonedData, 0, clonedData.Length);
                    }
                    if (cData.emv_encryptedTags != null) {
                        Byte[] clonedData = new Byte[cData.emv_encryptedTags.Length];
                        Array.Copy(cData.emv_encryptedTags, clonedData, clonedData.Length);
                        if (IDT_Device.allowEncrypt) {
                            for (Int32 i = 0; i < clonedData.Length; i++)
                                clonedData[i] = (Byte)(clonedData[i] ^ 0x55);
                        }
                        dictEN = Common.processTLVUnencrypted(clonedData, true);
                        Array.Clear(clonedData, 0, clonedData.Length);
                        Array.Clear(cData.emv_encryptedTags, 0, cData.emv_encryptedTags.Length);
                        cData.emv_encryptedTags = null;
                    }
                    value = "";
                    Debug.WriteLine("DFEE26 3");
                    dictUN.TryGetValue("DFEE26", out value);
                    Byte attribute2 = 0x00;
                    if (value != null && value.Length > 0) {
                        Byte[] tmp = Common.getByteArray(value);
                        attributeByte = tmp[0];
                        if (tmp.Length > 1)
                            attribute2 = tmp[1];
                    }
                    IDTTransactionData.setTransactionAttributes(attributeByte, ref cData, attribute2);
                    if (cData.emv_resultCode == EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD) {
                        cData.iccPresent = 0x02;
                        if (dictUN.TryGetValue("DF4A", out value)) {
                            if (value != null && value.Length > 0) {
                                dictF.Add("DF4A", value);
                            }
                        }
                        if (dictUN.TryGetValue("DF4C", out value)) {
                            if (value != null && value.Length > 0) {
                                dictF.Add("DF4C", value);
                            }
                        }
                        if (dictUN.TryGetValue("DF4B", out value))
                            dictF.Add("DF4B", value);
                        if (dictUN.TryGetValue("DF34", out value)) {
                            if (value.Length < 5) {
                                String version = "";
                                IDT_Device.sharedController.device_getFirmwareVersion(ref version, "");
                                if (version != null && version.Length > 0) {
                                    dictF.Add("DF34", Common.stringToHexString(version));
                                }
                            } else {
                                dictF.Add("DF34", value);
                            }
                        } else {
                            String version = "";
                            IDT_Device.sharedController.device_getFirmwareVersion(ref version, "");
                            if (version != null && version.Length > 0) {
                                dictF.Add("DF34", Common.stringToHexString(version));
                            }
                        }
                    } else {
                        if (dictEN.TryGetValue("57", out value))
                            dictF.Add("57", value);
                        else
                            dictF.Add("57", "");
                        if (dictUN.TryGetValue("DF4A", out value))
                            dictF.Add("DF4A", value);
                        else
                            dictF.Add("DF4A", "");
                        if (dictUN.TryGetValue("DF4C", out value)) {
                            if (value.Contains("cccc")) {
                                StringBuilder ttk = new StringBuilder();
                                foreach (char c in value) {
                                    if (c == 'c') {
                                        ttk.Append("2a");
                                    } else {
                                        ttk.Append("3");
                                        ttk.Append(c);
                                    }
                                }
                                dictF.Add("DF4C", ttk.ToString());
                            } else {
                                dictF.Add("DF4C", value);
                            }
                        } else {
                            dictF.Add("DF4C", "");
                        }
                        if (dictUN.TryGetValue("84", out value))
                            dictF.Add("84", value);
                        else
                            dictF.Add("84", "");
                        if (dictUN.TryGetValue("9F39", out value)) {
                            if (value.StartsWith("0")) {
                                dictF.Add("9F39", "0510");
                            } else {
                                dictF.Add("9F39", "9010");
                                status = true;
                            }
                        } else {
                            // for emv-b
                            if (cData.emv_resultCode == EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD_IN_NON_EMV_MODE)
                                dictF.Add("9F39", "9010");
                        }
                        if (dictUN.TryGetValue("5F34", out value))
                            dictF.Add("5F34", value);
                        else
                            dictF.Add("5F34", "");
                        if (dictUN.TryGetValue("9F27", out value))
                            dictF.Add("9F27", value);
                        else
                            dictF.Add("9F27", "");
                        if (dictUN.TryGetValue("9F02", out value))
                            dictF.Add("9F02", value);
                        else
                            dictF.Add("9F02", "");
                        if (dictUN.TryGetValue("9F03", out value))
                            dictF.Add("9F03", value);
                        else
                            dictF.Add("9F03", "");
                        if (dictUN.TryGetValue("9F34", out value))
                            dictF.Add("9F34", value);
                        else
                            dictF.Add("9F34", "");
                        if (dictUN.TryGetValue("9F35", out value))
                            dictF.Add("9F35", value);
                        else
                            dictF.Add("9F35", "");
                        if (dictUN.TryGetValue("9F1E", out value))
                            dictF.Add("9F1E", value);
                        else
                            dictF.Add("9F1E", "");
                        dictF.Add("9F53", "52");
                        if (dictUN.TryGetValue("9F09", out value))
                            dictF.Add("9F09", value);
                        else
                            dictF.Add("9F09", "");
                        if (dictUN.TryGetValue("9F41", out value))
                            dictF.Add("9F41", value);
                        else
                            dictF.Add("9F41", "");
                        dictF.Add("DF4D", "0500005000");
                        if (dictUN.TryGetValue("9F26", out value))
                            dictF.Add("9F26", value);
                        else
                            dictF.Add("9F26", "");
                        if (dictUN.TryGetValue("9F10", out value))
                            dictF.Add("9F10", value);
                        else
                            dictF.Add("9F10", "");
                        if (dictUN.TryGetValue("82", out value))
                            dictF.Add("82", value);
                        else
                            dictF.Add("82", "");
                        if (dictUN.TryGetValue("9F36", out value))
                            dictF.Add("9F36", value);
                        else
                            dictF.Add("9F36", "");
                        if (dictUN.TryGetValue("9F37", out value))
                            dictF.Add("9F37", value);
                        else
                            dictF.Add("9F37", "");
                        if (dictUN.TryGetValue("95", out value))
                            dictF.Add("95", value);
                        else
                            dictF.Add("95", "");
                        if (dictUN.TryGetValue("9A", out value))
                            dictF.Add("9A", value);
                        else
                            dictF.Add("9A", "");
                        if (dictUN.TryGetValue("9C", out value))
                            dictF.Add("9C", value);
                        else
                            dictF.Add("9C", "");
                        if (dictUN.TryGetValue("9F33", out value))
                            dictF.Add("9F33", value);
                        else
                            dictF.Add("9F33", "");
                        dictF.Add("9F15", "0000");
                        if (dictUN.TryGetValue("DF21", out value))
                            dictF.Add("DF21", value);
                        else
                            dictF.Add("DF21", "");
                        if (cData.emv_resultCode == EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD_IN_NON_EMV_MODE)
                            dictF.Add("DF4F", "03");
                        else if (dictUN.TryGetValue("DF4F", out value)) {
                            if (value.Length == 0) value = "00";
                            dictF.Add("DF4F", value);
                        } else {
                            value = "00";
                            dictF.Add("DF4F", value);
                        }
                        if (dictUN.TryGetValue("9F07", out value))
                            dictF.Add("9F07", value);
                        else
                            dictF.Add("9F07", "");
                        if (dictUN.TryGetValue("5F25", out value))
                            dictF.Add("5F25", value);
                        else
                            dictF.Add("5F25", "");
                        if (dictUN.TryGetValue("5F24", out value))
                            dictF.Add("5F24", value);
                        else
                            dictF.Add("5F24", "");
                        if (dictUN.TryGetValue("5F28", out value))
                            dictF.Add("5F28", value);
                        else
                            dictF.Add("5F28", "");
                        if (status == true || cData.emv_resultCode == EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD_IN_NON_EMV_MODE) {
                            if (dictUN.TryGetValue("DF4B", out value))
                                dictF.Add("DF4B", value);
                            else
                                dictF.Add("DF4B", "");
                        }
                        if (dictUN.TryGetValue("DF34", out value)) {
                            if (value.Length < 5) {
                                String version = "";
                                IDT_Device.sharedController.device_getFirmwareVersion(ref version, "");
                                if (version != null && version.Length > 0) {
                                    dictF.Add("DF34", Common.stringToHexString(version));
                                }
                            } else {
                                dictF.Add("DF34", value);
                            }
                        } else {
                            String version = "";
                            IDT_Device.sharedController.device_getFirmwareVersion(ref version, "");
                            if (version != null && version.Length > 0) {
                                dictF.Add("DF34", Common.stringToHexString(version));
                            }
                        }
                    }
                    cData.isCTLS = 0x02;
                    cData.iccPresent = 0x01;
                    cData.captureEncryptType = CAPTURE_ENCRYPT_TYPE.ENHANCED;
                    cData.emv_encryptedTags = null;
                    if (cData.emv_unencryptedTags != null)
                        Array.Clear(cData.emv_unencryptedTags, 0, cData.emv_unencryptedTags.Length);
                    cData.emv_unencryptedTags = Common.encodeTagsNoSort(dictF);
                    dictF.Clear();
                    dictUN.Clear();
                    dictEN.Clear();
                }
            }
        }
    }
}
