/*
 * Sends LCD commands (display mode, input events, signature capture, screen cloning, screen saver,
 * audio) to the connected device and turns each reply into a RETURN_CODE. The first group of
 * static methods sends a five-byte buffer through the static IDTechComm.sendCommand. The ip-based
 * methods use a static wrapper that resolves the ip, looks up a comm with Profile.getComm, and
 * hands off to an instance method on the object classDict keeps for that key. Each instance method
 * builds a payload, wraps it with Common.grsiP2Command, runs it on that comm, and checks the
 * status byte. Shared state includes _classDict under its lock, IDT_Device static fields, and
 * IDTechComm's wait-for-additional-data flag.
 */
using System;
using System.Collections.Generic;

using IDTechSDK;

namespace NEO2_lcd
{
    partial class IDTech_lcd
    {
        /// <summary>
        /// One instance per connection key. It is created on first use in classDict and only read
        /// or added to under dictLock.
        /// </summary>
        static Dictionary<string, IDTech_lcd> _classDict;
        /// <summary>
        /// Guards both the lazy creation of _classDict and the check-then-add, so two threads with
        /// the same key get the same instance.
        /// </summary>
        static object dictLock = new object();

        public IDTech_lcd() { ;}

        /// <summary>
        /// Returns the instance for a key, creating and storing it on first request; later calls
        /// with the same key get the stored object back.
        /// </summary>
        public static IDTech_lcd classDict(string ip)
        {
            lock (dictLock)
            {
                // In single-instance mode every caller shares one key, whatever ip it passed.
                if (IDT_Device.singleClassInstance)
                    ip = Common.SingleClassKey;

                // A null or empty key is mapped to EmptyClassKey. The static wrappers below can
                // pass null through, and those callers all share that one entry.
                if (ip == null || ip.Length == 0)
                {
                    ip = Common.EmptyClassKey;
                }

                if (_classDict == null)
                {
                    _classDict = new Dictionary<string, IDTech_lcd>();
                }

                if (_classDict.ContainsKey(ip) == false)
                {
                    IDTech_lcd vcr = new IDTech_lcd();
                    _classDict.Add(ip, vcr);
                    return vcr;
                }
                else
                {
                    return (IDTech_lcd)_classDict[ip];
                }
            }
        }
        /// <summary>
        /// Reads the product name and file version from the executing assembly's file and joins
        /// them as "ProductName | FileVersion".
        /// </summary>
        public static string DLL_Version()
        {
            string ProductName = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).ProductName;
            string Version = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
            return String.Format("{0} | {1}", ProductName, Version);
        }

        //Disables the normal SDK screen and allows the user to use their own logic without having response conflicts.
        //Set enable to true in order to take direct control of the LCD Graphics and Input Events.  Once enabled, all responses
        //will be sent back to the user as the response to the command.
        public static RETURN_CODE lcd_customDisplayMode(bool enable)
        {
            byte[] response = new byte[0];
            byte[] cmdBuffer = new byte[5];

            // If PACKET_MIN is larger than the five-byte buffer, nothing is sent and
            // EXC_COMMAND_INVALID is returned.
            if (cmdBuffer.Length >= Common.PACKET_MIN)
            {
                // The enable flag goes straight through as sendCommand's boolean argument, with a
                // 1000 ms timeout.
                RETURN_CODE rc = IDTechComm.sendCommand(cmdBuffer, ref response, enable, 1000, "");

                if (rc != RETURN_CODE.EXC_SUCCESS)
                {
                    return rc;
                }

                // Some replies carry an extra echo byte at CMDRSP_OFFSET (GRSiCmd or CF800_CMD).
                // In that case the status byte sits one position later, so offset becomes 1.
                int offset = 0;
                if (response.Length >= Common.PACKET_MIN + 1 && ((response[Common.CMDRSP_OFFSET] == Common.GRSiCmd) || (response[Common.CMDRSP_OFFSET] == Common.CF800_CMD)))
                {
                    offset = 1;
                }

                // A status other than SUCCESS is mapped by getIDGError from the byte at RSP_OFFSET
                // and the status byte. Replies of CMDRSP_OFFSET + 3 bytes or fewer count as
                // success.
                if (response != null && response.Length > Common.CMDRSP_OFFSET + 3 && response[Common.CMDRSP_OFFSET + offset] != Common.SUCCESS)
                {
                    return Common.getIDGError(response[Common.RSP_OFFSET], response[Common.CMDRSP_OFFSET + offset]);
                }

                return RETURN_CODE.EXC_SUCCESS;
            }

            return RETURN_CODE.EXC_COMMAND_INVALID;
        }

        public static RETURN_CODE lcd_clearInputEvents()
        {
            byte[] response = new byte[0];
            byte[] cmdBuffer = new byte[5];

            if (cmdBuffer.Length >= Common.PACKET_MIN)
            {
                RETURN_CODE rc = IDTechComm.sendCommand(cmdBuffer, ref response, true, 5000, "");

                if (rc != RETURN_CODE.EXC_SUCCESS)
                {
                    return rc;
                }

                // The status bytes are read, but they do not change the result. rc is already
                // EXC_SUCCESS at this point, and that is what is returned.
                if (response.Length > Common.CMDRSP_OFFSET + 3 && response[Common.CMDRSP_OFFSET] != Common.SUCCESS)
                {
                    byte errMajor = response[Common.RSP_OFFSET];
                    byte errMinor = response[Common.CMDRSP_OFFSET];
                }
                return rc;
            }
            return RETURN_CODE.EXC_COMMAND_INVALID;
        }

        public static RETURN_CODE lcd_getInputEvent(byte timeout)
        {
            byte[] data = { timeout };
            byte[] response = new byte[0];
            byte[] cmdBuffer = new byte[5];

            // A zero timeout becomes 1, so the send below waits 1 * MSEC_PER_SEC instead of zero.
            if (timeout == 0)
            {
                timeout = 1;
            }

            // The wait-for-additional-data flag is set before sending. Every path that reaches
            // cancelWaitForAdditionalData below clears it again.
            IDTechComm.possibleResponse("");
            IDTechComm.waitForAdditionalData(true, "");

            if (cmdBuffer.Length >= Common.PACKET_MIN)
            {
                RETURN_CODE rc = IDTechComm.sendCommand(cmdBuffer, ref response, true, timeout * Common.MSEC_PER_SEC, "");

                // An "already open" result from the transport is reported to the caller as
                // EXC_AlreadyMonitoring.
                if ((int)rc == Common.RC_DEV_AlreadyOpen)
                {
                    rc = RETURN_CODE.EXC_AlreadyMonitoring;
                }

                if (rc != RETURN_CODE.EXC_SUCCESS)
                {
                    return rc;
                }

                int offset = 0;
                if (response.Length >= Common.PACKET_MIN + 1 && ((response[Common.CMDRSP_OFFSET] == Common.GRSiCmd) || (response[Common.CMDRSP_OFFSET] == Common.CF800_CMD)))
                {
                    offset = 1;
                }

                if (response.Length > Common.CMDRSP_OFFSET + 3 && response[Common.CMDRSP_OFFSET + offset] != Common.SUCCESS)
                {
                    // On an error status the pending wait is cancelled before returning, so no
                    // event is left expected.
                    IDTechComm.cancelWaitForAdditionalData("");
                    return Common.getIDGError(response[Common.RSP_OFFSET], response[Common.CMDRSP_OFFSET + offset]);
                }
                // The comm for the current device and IP is marked to expect an event. If a full
                // reply already arrived, the wait is cancelled and the reply goes straight to that
                // comm's parser.
                IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), IDT_Device._ip);
                if (comm != null)
                {
                    comm.getEvent = true;
                }
                //fix for T1 and XML
                if (response.Length > Common.CMDRSP_OFFSET + 3)
                {
                    IDTechComm.cancelWaitForAdditionalData("");
                    if (comm != null)
                    {
                        comm.parse.processReceivedData(IDT_Device.getDeviceType(), response, comm);
                    }
                }

                return rc;
            }

            return RETURN_CODE.EXC_COMMAND_INVALID;
        }

        public static RETURN_CODE lcd_captureSignature(int timeout, int format)
        {
            byte[] response = new byte[0];
            byte[] cmdBuffer = new byte[5];

            // The listen timeout is the caller's seconds plus six, in milliseconds. For example,
            // timeout 30 gives (30 + 6) * 1000 = 36000 ms.
            IDTechComm.setListenTimeout((timeout + 6) * 1000, "");
            IDT_Device._timeout = timeout;        //if no input, this time out is used
            if (cmdBuffer.Length >= Common.PACKET_MIN)
            {
                // Additional data is expected and sigEvent is set before sending. The reply body
                // is not examined, and only the transport result decides the return code.
                IDTechComm.waitForAdditionalData(true, "");
                IDT_Device.sigEvent = true;
                RETURN_CODE rc = IDTechComm.sendCommand(cmdBuffer, ref response, true, 60000, "");

                if (rc != RETURN_CODE.EXC_SUCCESS)
                {
                    return rc;
                }
                return RETURN_CODE.EXC_SUCCESS;
            }
            return RETURN_CODE.EXC_COMMAND_INVALID;
        }

        public static RETURN_CODE lcd_cloneScreen(string screenName, string cloneName, ref ushort cloneID, string ip)
        {
            // Only an empty ip is replaced with IDT_Device._ip. A null ip goes on to getComm and
            // to classDict, which maps it to EmptyClassKey.
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.EXC_UNKNOWN;
            }

            return classDict(ip).lcd_cloneScreen(screenName, cloneName, ref cloneID, ip, comm);
        }

        private RETURN_CODE lcd_cloneScreen(string screenName, string cloneName, ref ushort cloneID, string ip, IDTechComm comm)
        {
            byte[] response = new byte[0];
            byte[] cmd = new byte[0];

            // Only screenName is validated here.
            if (screenName == null || screenName.Length == 0)
            {
                return RETURN_CODE.EXC_COMMAND_INVALID;
            }

            //Packet: | 01 | Len | 00 | EF | B4 | Scn Name | 00 | Clone Name | 00 |
            byte[] CloneData = new byte[screenName.Length + 2 + cloneName.Length + 2];

            byte[] conversion = convertCString(screenName);
            System.Array.Copy(conversion, CloneData, conversion.Length);

            byte[] cloneConversion = convertCString(cloneName);
            System.Array.Copy(cloneConversion, 0, CloneData, conversion.Length, cloneConversion.Length);

            cmd = Common.grsiP2Command((byte)0xEF, (byte)0xB4, CloneData);

            if (cmd.Length >= Common.PACKET_MIN)
            {
                // Runs on the comm resolved by the static wrapper, not through the static
                // sendCommand used above.
                RETURN_CODE rc = comm.executeCommand(cmd, ref response, true, 0);
                if (rc != RETURN_CODE.EXC_SUCCESS)
                {
                    return rc;
                }
                int offset = 0;
                if (response.Length > Common.CMDRSP_OFFSET + 1 && (response[Common.CMDRSP_OFFSET] == Common.GRSiCmd || response[Common.CMDRSP_OFFSET] == Common.CF800_CMD))
                {
                    offset = 1;
                }
                if (response != null && response.Length > Common.CMDRSP_OFFSET + 3 && response[Common.CMDRSP_OFFSET + offset] != Common.SUCCESS)
                {
                    return Common.getIDGError(response[Common.RSP_OFFSET], response[Common.CMDRSP_OFFSET + offset]);
                }

                if (response.Length > Common.CMDRSP_OFFSET + 4)
                {
                    // The clone ID is big-endian in the two bytes after the status byte, e.g. 0x01
                    // 0x2C gives 1*256 + 44 = 300. It is read after the echo offset and only
                    // when more than CMDRSP_OFFSET + 4 bytes came back, otherwise cloneID keeps
                    // the caller's value.
                    cloneID = (ushort)((response[Common.CMDRSP_OFFSET + offset + 1] * 256) + response[Common.CMDRSP_OFFSET + offset + 2]);
                }
                rc = RETURN_CODE.EXC_SUCCESS;
                return rc;
            }

            return RETURN_CODE.EXC_COMMAND_INVALID;
        }

        public static RETURN_CODE lcd_startScreenSaver(string name, string ip)
        {
            // Same ip rule as lcd_cloneScreen: an empty ip becomes IDT_Device._ip, and null is
            // passed through.
            if (ip != null)
            {
                if (ip.Length == 0)
                    ip = IDT_Device._ip;
            }
            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.EXC_UNKNOWN;
            }

            return classDict(ip).lcd_startScreenSaver(name, ip, comm);
        }

        private RETURN_CODE lcd_startScreenSaver(string name, string ip, IDTechComm comm)
        {
            byte[] response = new byte[0];
            byte[] cmd = new byte[0];

            // Names must be 1 to 15 characters. Anything else is rejected before a packet is
            // built.
            if (name == null || name.Length == 0 || name.Length > 15)
            {
                return RETURN_CODE.EXC_COMMAND_INVALID;
            }

            // The buffer is one byte longer than the name. For example, "idle" gives 5 bytes,
            // filled from the front with the converted name.
            byte[] data = new byte[name.Length + 1];

            byte[] conversion = convertCString(name);
            System.Array.Copy(conversion, data, conversion.Length);

            cmd = Common.grsiP2Command((byte)0xEF, (byte)0xA9, data);

            if (cmd.Length >= Common.PACKET_MIN)
            {
                RETURN_CODE rc = comm.executeCommand(cmd, ref response, true, 0);
                if (rc != RETURN_CODE.EXC_SUCCESS)
                {
                    return rc;
                }

                int offset = 0;
                if (response.Length > Common.CMDRSP_OFFSET + 1 && (response[Common.CMDRSP_OFFSET] == Common.GRSiCmd || response[Common.CMDRSP_OFFSET] == Common.CF800_CMD))
                {
                    offset = 1;
                }

                if (response != null && response.Length > Common.CMDRSP_OFFSET + 3 && response[Common.CMDRSP_OFFSET + offset] != Common.SUCCESS)
                {
                    return Common.getIDGError(response[Common.RSP_OFFSET], response[Common.CMDRSP_OFFSET + offset]);
                }
                return rc;
            }

            return RETURN_CODE.EXC_COMMAND_INVALID;
        }

        public static RETURN_CODE lcd_playAudio(string name, int type, string ip)
        {
            if (ip != null)
            {
                if (ip.Length == 0)
                    ip = IDT_Device._ip;
            }
            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.EXC_UNKNOWN;
            }

            return classDict(ip).lcd_playAudio(name, type, ip, comm);
        }

        private RETURN_CODE lcd_playAudio(string name, int type, string ip, IDTechComm comm)
        {
            byte[] response = new byte[0];
            byte[] cmd = new byte[0];

            if (name == null || name.Length == 0 || name.Length > 15)
            {
                return RETURN_CODE.EXC_COMMAND_INVALID;
            }

            // type must lie in the inclusive range AUDIO_TYPE.PATTERNS to AUDIO_TYPE.MUSIC.
            if (type < (int)AUDIO_TYPE.PATTERNS || type > (int)AUDIO_TYPE.MUSIC)
            {
                return RETURN_CODE.EXC_COMMAND_INVALID;
            }

            // Name bytes come first and the type is always the last byte. For example, "beep"
            // gives 4 + 2 = 6 bytes with type at index 5.
            int dataLength = name.Length + 2;

            byte[] data = new byte[dataLength];

            byte[] conversion = convertCString(name);
            System.Array.Copy(conversion, data, conversion.Length);
            data[dataLength - 1] = (byte)type;
            cmd = Common.grsiP2Command((byte)0xEF, (byte)0xA8, data);

            if (cmd.Length >= Common.PACKET_MIN)
            {
                RETURN_CODE rc = comm.executeCommand(cmd, ref response, true, 0);
                if (rc != RETURN_CODE.EXC_SUCCESS)
                {
                    return rc;
                }

                int offset = 0;
                if (response.Length > Common.CMDRSP_OFFSET + 1 && (response[Common.CMDRSP_OFFSET] == Common.GRSiCmd || response[Common.CMDRSP_OFFSET] == Common.CF800_CMD))
                {
                    offset = 1;
                }

                if (response != null && response.Length > Common.CMDRSP_OFFSET + 3 && response[Common.CMDRSP_OFFSET + offset] != Common.SUCCESS)
                {
                    return Common.getIDGError(response[Common.RSP_OFFSET], response[Common.CMDRSP_OFFSET + offset]);
                }
                return rc;
            }

            return RETURN_CODE.EXC_COMMAND_INVALID;
        }

        /// <summary>
        /// Resolves ip and comm the same way as the other wrappers. It returns EXC_UNKNOWN when no
        /// comm exists for the device, connection type and ip.
        /// </summary>
        public static RETURN_CODE lcd_stopAudio(string ip)
        {
            if (ip != null)
            {
                if (ip.Length == 0)
                    ip = IDT_Device._ip;
            }
            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.EXC_UNKNOWN;
            }

            return classDict(ip).lcd_stopAudio(ip, comm);
        }
    }

}
