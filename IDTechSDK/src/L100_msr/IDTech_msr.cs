/*
 * Exposes magnetic-stripe reader operations as static methods that return a RETURN_CODE. Swipe
 * start and swipe cancel first resolve an IDTechComm from Profile for the current device type,
 * connection type and address. They then run an instance overload on a per-address IDTech_msr,
 * which holds that instance's s1 or s2 lock while it updates callbacks, the cardSwiped flag and
 * device-state notifications and executes the command with a fixed timeout. The other methods
 * build a command buffer and stop with RETURN_CODE_ERROR_MSR_GENERIC when it is shorter than two
 * bytes; otherwise they call IDTechComm.sendCommand. Several of them map a NAK reply to a
 * RETURN_CODE, and msr_getMSRData parses the reply into a new IDTTransactionData.
 */
using IDTechSDK;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace L100_msr
{
    /// <summary>
    /// Instances exist only to carry the s1 and s2 lock objects per address; all public entry
    /// points are static and reach an instance through classDict.
    /// </summary>
    class IDTech_msr
    {
        #region define class Interface Instance
        /// <summary>
        /// Maps a normalised address key to its IDTech_msr instance. It is created lazily on the
        /// first classDict call and entries are never removed.
        /// </summary>
        static Dictionary<string, IDTech_msr> _classDict;
        /// <summary>
        /// Returns the instance for an address, creating and registering it on first use, so
        /// repeated calls with the same key share one s1/s2 pair. For example, classDict(null) and
        /// classDict("") both resolve to the key "N/A". When IDT_Device.singleClassInstance is set,
        /// every address maps to "SINGLE".
        /// </summary>
        public static IDTech_msr classDict(string ip)
        {
            // This check runs before the empty test, so in single-instance mode even a null or
            // empty address becomes "SINGLE".
            if (IDT_Device.singleClassInstance) ip = "SINGLE";
            // Folds null and empty addresses into one key, because a Dictionary rejects a null
            // key.
            if (ip == null || ip.Length == 0) ip = "N/A";
            if (_classDict == null) _classDict = new Dictionary<string, IDTech_msr>();
            // The first caller for a key adds a fresh instance and returns it directly; later
            // callers get that stored instance.
            if (_classDict.ContainsKey(ip) == false)
            {
                IDTech_msr newPP = new IDTech_msr();
                _classDict.Add(ip, newPP);
                return newPP;
            }
            return _classDict[ip];
        }
        #endregion

        #region Command
        /// <summary>
        /// This method returns a string containing the product name and revision number of the driver.
        /// </summary>
        /// <returns>Product name and file version of this assembly.</returns>

        public static String DLL_Version()
        {
            string productname = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductName;
            string versionnumber = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            return string.Format("{0}, Version {1}\r\n", productname, versionnumber);

        }
        /// <summary>
        /// Lock held by the instance msr_startMSRSwipe, so swipe starts for the same address run
        /// one at a time.
        /// </summary>
        object s1 = new object();
        /// <summary>
        /// 
        /// This function will put the device in swipe capture mode.
        /// Insert the magnetic card into the reader with the magnetic stripe facing down,
        /// swipe from left to right. If the card is swiped correctly,
        /// the device will capture the card and respond with a MSR Card Status callback.
        /// </summary>
        /// <param name="cb">MSRMessage.  MARSHAL encrypted data that was produced from swipe</param>
        /// <param name="timeout">Swipe timeout.</param>
        /// <returns>a RETURN_CODE.</returns>
        public static RETURN_CODE msr_startMSRSwipe(int timeout, string ip, MSRCallBack cb, MSRTimeoutCallBack tcb, MSRDecodeErrorCallBack decb)
        {
            // Only an empty address is replaced by the device's current address; a null address is
            // passed on unchanged and later keys the "N/A" instance.
            if (ip != null && ip.Length == 0) ip = IDT_Device._ip;

            // The comm object is looked up by device type, connection type and address; without
            // one there is nothing to send on, so the method returns RETURN_CODE_ERROR_GENERIC.
            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null) return RETURN_CODE.RETURN_CODE_ERROR_GENERIC;
            // Delegates to the instance chosen by classDict so the s1 lock is per address, or
            // shared by all addresses in single-instance mode.
            return classDict(ip).msr_startMSRSwipe(timeout, ip, cb, tcb, decb, comm);
        }
        /// <summary>
        /// Installs the swipe, decode-error and timeout callbacks on comm, issues the start command
        /// with a 3000 ms timeout and announces a waiting-for-card state. It returns the command's
        /// own result code.
        /// </summary>
        RETURN_CODE msr_startMSRSwipe(int timeout, string ip, MSRCallBack cb, MSRTimeoutCallBack tcb, MSRDecodeErrorCallBack decb, IDTechComm comm)
        {
            // All state changes on comm below happen under s1, so two concurrent starts for one
            // address cannot interleave their callback assignments.
            lock (s1)
            {
                {
                    if (comm != null)
                    {
                        // The callbacks are set before the buffer check and the command, so they
                        // remain installed on comm even when the method returns early.
                        comm.msrCallback = cb;
                        comm.msrDecodeErrorCallback = decb;
                        comm.msrTimeoutCallback = tcb;
                    }
                    {
                        byte[] received = new byte[1];
                        {
                            byte[] toWrite = new byte[1];
                            bool ACK = false;
                            // A command buffer shorter than two bytes is rejected with
                            // RETURN_CODE_ERROR_MSR_GENERIC before executeCommand is reached.
                            if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
 
                            // The command is executed with ACK set to false and a 3000 ms timeout.
                            // Its result is kept in ackMSR and returned at the end instead of
                            // stopping the method.
                            RETURN_CODE ackMSR = comm.executeCommand(toWrite, ref received, ACK, 3000);

                            CARD_ACTION cardAction = CARD_ACTION.WAITING_FOR_NEW_CART;
                            // The Card state notification carries the single byte of
                            // CARD_ACTION.WAITING_FOR_NEW_CART and is sent whatever ackMSR holds.
                            IDT_Device.sendCallback(DeviceState.Card, new byte[] { (byte)cardAction }, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, "");

                            // Marks comm as having a swipe in progress; msr_cancelMSRSwipe clears
                            // this flag.
                            if (comm != null) comm.cardSwiped = true;
                            return ackMSR;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends the capture-mode command and requires an ACK reply. A transport failure is
        /// returned as is, and a NAK is turned into its device error code.
        /// </summary>
        public static RETURN_CODE msr_captureMode(bool isBufferMode, bool withNotification = false)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                // When the first reply byte is not ACK, a 3- or 6-byte reply starting with NAK
                // yields the code from bytes 1 and 2 in big-endian order. For example, {NAK, 0x01,
                // 0x02} gives (0x01 << 8) + 0x02 = 0x0102. Any other non-ACK reply yields
                // RETURN_CODE_ERROR_COMMAND_NOT_ACK.
                if (received[0] != (byte)CMD_Result.ACK) if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;
                return code;
            }
        }
        /// <summary>
        /// Sends the disable command and applies the same ACK/NAK check as msr_captureMode before
        /// reporting success.
        /// </summary>
        public static RETURN_CODE msr_disable()
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                if (received[0] != (byte)CMD_Result.ACK) if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;
                return code;
            }
        }
        /// <summary>
        /// Sends the function-status query and returns the sendCommand result; the reply is not
        /// checked for ACK or NAK.
        /// </summary>
        public static RETURN_CODE msr_getFunctionStatus(ref bool enable, ref bool isBufferMode, ref bool withNotification)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                byte data;
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                // A failed send returns its code at once; on success the same success code is
                // returned.
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;

                return code;
            }
        }
        /// <summary>
        /// Sends the flush command with ACK set to true and returns the transport result without
        /// inspecting the reply bytes.
        /// </summary>
        public static RETURN_CODE msr_flushTrackData()
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];

                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;

                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, true, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;

                return code;
            }
        }
        /// <summary>
        /// Sends the interface-mode switch with ACK set to false and a two-byte receive buffer.
        /// After a successful send it waits for the connection to drop and come back before
        /// returning.
        /// </summary>
        public static RETURN_CODE msr_switchUSBInterfaceMode(bool bIsUSBKeyboardMode)
        {
            byte[] received = new byte[2];
            {
                byte[] toWrite = new byte[1];
                bool ACK = false;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                // First the disconnect check, then a 500 ms pause, then the reconnect check. A
                // caller therefore gets control back only after both checks have run, and a failed
                // send skips all three steps.
                IDTechComm.checkForDisconect();
                Common.pause(500);
                IDTechComm.checkForConnect();

                return code;
            }
        }
        /// <summary>
        /// Resolves address and comm as msr_startMSRSwipe does, so a cancel for an address reaches
        /// the same classDict entry as the start for that address.
        /// </summary>
        public static RETURN_CODE msr_cancelMSRSwipe(string ip)
        {
            // Only an empty address falls back to IDT_Device._ip; null is kept and maps to the
            // "N/A" instance.
            if (ip != null && ip.Length == 0) ip = IDT_Device._ip;
            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null) return RETURN_CODE.RETURN_CODE_ERROR_GENERIC;
            return classDict(ip).msr_cancelMSRSwipe(ip, comm);
        }
        /// <summary>
        /// Sends a CancelMsr notification, clears cardSwiped and stops any pending wait for extra
        /// data on comm. It then executes the cancel command with a 4000 ms timeout and clears
        /// cardSwiped again after a successful result.
        /// </summary>
        RETURN_CODE msr_cancelMSRSwipe(string ip, IDTechComm comm)
        {
            // Uses s2, not s1, so a cancel holds a different lock from a swipe start on the same
            // instance.
            lock (s2)
            {

                // The CancelMsr notification goes out before any command work and carries the
                // address as its final argument.
                IDT_Device.sendCallback(DeviceState.CancelMsr, null, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, ip);

                if (comm != null) comm.cardSwiped = false;
                // Any pending wait for additional data on comm is ended before the pause and the
                // cancel command.
                comm.c_cancelWaitForAdditionalData();
                // Waits 200 ms between ending the data wait and issuing the cancel command.
                Common.pause(200);
                byte[] received = new byte[1];
                {
                    byte[] toWrite = new byte[1];
                    bool ACK = false;
                    if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                    // Executes with ACK set to false and a 4000 ms timeout; a non-success code is
                    // returned without touching cardSwiped a second time.
                    RETURN_CODE code = comm.executeCommand(toWrite, ref received, ACK, 4000);
                    if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                    // cardSwiped is cleared both before the command and after its success, so the
                    // flag ends false on the success path.
                    if (comm != null) comm.cardSwiped = false;
                    return code;
                }
            }
        }
        /// <summary>
        /// Sends the whitelist read command and returns the transport result; the reply is not
        /// checked for ACK or NAK.
        /// </summary>
        public static RETURN_CODE msr_RetrieveWhiteList(ref byte[] value)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                return code;
            }
        }

        /// <summary>
        /// Rejects a null whitelist value with RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, then sends
        /// the write command and applies the ACK/NAK check.
        /// </summary>
        public static RETURN_CODE msr_setWhiteList(byte[] val, byte[] MAC)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                // A null val is a parameter error, while a null MAC is accepted.
                if (val == null) return RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE;
                // A null MAC is replaced by an empty array so that its length can be read as zero.
                if (MAC == null) MAC = new byte[0];
                int value_length = val.Length;
                int value_MAC = MAC.Length;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                if (received[0] != (byte)CMD_Result.ACK) if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;
                return code;
            }
        }
        /// <summary>
        /// Single-byte overload of the setting read; it returns the sendCommand result without
        /// inspecting the reply bytes.
        /// </summary>
        public static RETURN_CODE msr_getSetting(byte setting, ref byte value)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                return code;
            }
        }
        /// <summary>
        /// Byte-array overload of the setting read; like the single-byte form, it returns the
        /// transport result without an ACK or NAK check.
        /// </summary>
        public static RETURN_CODE msr_getSetting(byte setting, ref byte[] value)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                return code;
            }
        }
        /// <summary>
        /// Sends the clear-PAN-ID read and returns the sendCommand result; the reply is not
        /// inspected.
        /// </summary>
        public static RETURN_CODE msr_getClearPANID(ref byte value)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                return code;
            }
        }
        /// <summary>
        /// Sends the expiration-mask read and returns the transport result without looking at the
        /// reply bytes.
        /// </summary>
        public static RETURN_CODE msr_getExpirationMask(ref byte value)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];

                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;

                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;

                return code;
            }
        }
        /// <summary>
        /// Sends the swipe-encryption read; success here means only that sendCommand succeeded.
        /// </summary>
        public static RETURN_CODE msr_getSwipeEncryption(ref byte encryption)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;

                return code;
            }
        }
        /// <summary>
        /// Sends the forced-encryption option read and returns the transport result without an ACK
        /// or NAK check.
        /// </summary>
        public static RETURN_CODE msr_getSwipeForcedEncryptionOption(ref byte option)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];

                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;

                return code;
            }
        }
        /// <summary>
        /// Sends the swipe-mask option read and returns the sendCommand result; the reply is not
        /// inspected.
        /// </summary>
        public static RETURN_CODE msr_getSwipeMaskOption(ref byte option)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];

                bool ACK = true;

                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;

                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;

                return code;
            }
        }
        /// <summary>
        /// Single-byte setting write. After a successful send it requires an ACK and converts a NAK
        /// into its device error code.
        /// </summary>
        public static RETURN_CODE msr_setSetting(byte setting, byte val)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                if (received[0] != (byte)CMD_Result.ACK) if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;
                return code;
            }
        }
        /// <summary>
        /// Array setting write. It rejects a null val with RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE
        /// before building the command, then applies the ACK/NAK check.
        /// </summary>
        public static RETURN_CODE msr_setSetting(byte setting, byte[] val)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                // The null test comes before val.Length is read, so a null argument returns a code
                // instead of throwing.
                if (val == null) return RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE;

                int wl = val.Length;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;

                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                if (received[0] != (byte)CMD_Result.ACK) if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;
                return code;
            }
        }
        /// <summary>
        /// Clear-PAN-ID write; on a non-ACK reply it returns either the NAK's two-byte code or
        /// RETURN_CODE_ERROR_COMMAND_NOT_ACK.
        /// </summary>
        public static RETURN_CODE msr_setClearPANID(byte val)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                if (received[0] != (byte)CMD_Result.ACK) if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;
                return code;
            }
        }
        /// <summary>
        /// Expiration-mask write using the same send, then ACK/NAK sequence as the other setters.
        /// </summary>
        public static RETURN_CODE msr_setExpirationMask(bool mask)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                if (received[0] != (byte)CMD_Result.ACK) if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;
                return code;
            }
        }
        /// <summary>
        /// Swipe-encryption write; a transport failure is returned first, then the reply must start
        /// with ACK.
        /// </summary>
        public static RETURN_CODE msr_setSwipeEncryption(byte encryption)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                if (received[0] != (byte)CMD_Result.ACK) if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;
                return code;
            }
        }
        /// <summary>
        /// Forced-encryption option write for the four track flags, with the same ACK/NAK mapping
        /// as the other setters.
        /// </summary>
        public static RETURN_CODE msr_setSwipeForcedEncryptionOption(bool track1, bool track2, bool track3, bool track3card0)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                if (received[0] != (byte)CMD_Result.ACK) if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;
                return code;
            }
        }
        /// <summary>
        /// Swipe-mask option write for three track flags, with the same ACK/NAK mapping as the
        /// other setters.
        /// </summary>
        public static RETURN_CODE msr_setSwipeMaskOption(bool track1, bool track2, bool track3)
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;
                if (received[0] != (byte)CMD_Result.ACK) if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;
                return code;
            }
        }
        /**
        * This function is used to retrieve MSR track data and parse it
        * into the given transaction data.
        * @param card : the return value.  Contains card data returned.
        * @return a RETURN_CODE.
        */
        public static RETURN_CODE msr_getMSRData(ref IDTTransactionData card)
        {
            // Reads the stored track data, retrying the send once if no reply buffer comes back.
            // It replaces card with a new IDTTransactionData and fills it by parsing the reply
            // bytes.
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;

                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                // A null reply triggers exactly one resend with the same buffer; its result code
                // replaces the first one.
                if (received == null) code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                // A second null reply returns RETURN_CODE_ERROR_RETRIES, which takes priority over
                // whatever code the resend produced.
                if (received == null) return RETURN_CODE.RETURN_CODE_ERROR_RETRIES;
                // The result code is checked only after a non-null reply is confirmed.
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;

                // Unlike the setters, only a reply that starts with NAK is rejected here; any
                // other first byte goes on to parsing.
                if (received[0] == CMD_Result.NAK)
                {
                    if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;
                }

                // The caller's reference is replaced by a fresh object, so data from an earlier
                // call is not merged into the result.
                card = new IDTTransactionData();

                if (IDT_Device.allowEncrypt)
                {
                    // When IDT_Device.allowEncrypt is set, each reply byte is XORed with 0x55
                    // before parsing; for example, 0x41 becomes 0x14. Because XOR is its own
                    // inverse, applying the same step twice restores the original bytes.
                    for (int i = 0; i < received.Length; i++) received[i] = (byte)(received[i] ^ 0x55);
                }
                // Parses the possibly transformed bytes into card; the returned code is still the
                // one from sendCommand.
                Common.parserEnhancedEncryptionMSRFormat(card, received, true);
                return code;

            }

        }
        /// <summary>
        /// Sends the clear-data command and, after a successful send, requires an ACK reply,
        /// mapping a NAK to its device error code.
        /// </summary>
        public static RETURN_CODE msr_clearMSRData()
        {
            byte[] received = new byte[1];
            {
                byte[] toWrite = new byte[1];
                bool ACK = true;
                if (toWrite.Length < 2) return RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC;
                RETURN_CODE code = IDTechComm.sendCommand(toWrite, ref received, ACK, "");
                if (code != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return code;

                // With a reply of {NAK, 0x00, 0x05}, the code is (0x00 << 8) + 0x05 = 5. A 2-byte
                // non-ACK reply instead gives RETURN_CODE_ERROR_COMMAND_NOT_ACK.
                if (received[0] != (byte)CMD_Result.ACK) if ((received.Length == 3 || received.Length == 6) && received[0] == CMD_Result.NAK) return ((RETURN_CODE)((received[1] << 8) + received[2])); else return RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK;

                return code;
            }

        }


        /// <summary>
        /// Lock held by the instance msr_cancelMSRSwipe, so cancels for the same address run one at
        /// a time.
        /// </summary>
        object s2 = new object();
        #endregion
    }
}
