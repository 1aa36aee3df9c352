/*
 * Sends LCD commands to an ID TECH reader: moving a screen object, removing an item, polling for a
 * button press, and storing, loading or clearing saved screen info. Each public static method
 * replaces an empty ip with IDT_Device._ip, gets a comm object for the current device and
 * connection type from Profile.getComm, returns RC_Unsupported when none is found, and forwards
 * the call to the instance returned by classDict(ip). The private methods marshal their arguments,
 * wrap them with grsiP2Command under LCD_CMD and a subcommand, run executeCommand, and map a
 * nonzero status byte to an error through getIDGError.
 */
using System;
using System.Text;

namespace NEO2_lcd
{
    internal partial class IDTech_lcd
    {
        /// <summary>
        /// Accepts only alignment 0 to 4 and coordinates 0 to 999, returning a specific
        /// invalid-argument code otherwise. The payload is screen name, object name, a constant
        /// byte 1, alignment, then x and y as 16-bit little-endian values.
        /// </summary>
        private IDTechSDK.RETURN_CODE lcd_updatePosition(
            string screenName,
            string objectName,
            byte alignment,
            ushort new_xCord,
            ushort new_yCord,
            string ip,
            IDTechSDK.IDTechComm comm)
        {
            // verify alignment if in range and within range
            if (alignment < 0 || alignment > 4)
                return IDTechSDK.RETURN_CODE.RC_LCD_Invalid_Args;

            // verify passed x co-ordinate is valid
            if (new_xCord < 0 || new_xCord > 999)
                return IDTechSDK.RETURN_CODE.RC_LCD_Invalid_Xcord;

            // verify passed y co-ordinate is valid
            if (new_yCord < 0 || new_yCord > 999)
                return IDTechSDK.RETURN_CODE.RC_LCD_Invalid_Ycord;

            // initialize output var
            byte[] IU_out = new byte[30];
            byte[] command = new byte[9];
            // The buffer allows each name's character count plus one terminator byte, then 1 + 1 +
            // 4 bytes. For screen "S1" and object "B" that is 3 + 2 + 6 = 11 bytes.
            byte[] LU_cmd = new byte[screenName.Length + 1 + objectName.Length + 1 + 1 + 1 + 4];

            // marshal arguments for sending
            int LU_cmd_ndx = 0;
            // LU_cmd_ndx is advanced by the actual length of each converted string, so the object
            // name starts right after the screen name's bytes.
            byte[] LU_tmp = convertCString(screenName);
            Array.Copy(LU_tmp, LU_cmd, LU_tmp.Length);
            LU_cmd_ndx += LU_tmp.Length;
            LU_tmp = convertCString(objectName);
            Array.Copy(LU_tmp, 0, LU_cmd, LU_cmd_ndx, LU_tmp.Length);
            LU_cmd_ndx += LU_tmp.Length;
            LU_cmd[LU_cmd_ndx++] = 1;
            LU_cmd[LU_cmd_ndx++] = alignment;
            // Coordinates are written low byte first. For example, x = 300 (0x012C) is sent as
            // 0x2C then 0x01.
            LU_cmd[LU_cmd_ndx++] = (byte)(new_xCord & 0xFF);
            LU_cmd[LU_cmd_ndx++] = (byte)((new_xCord >> 8) & 0xFF);
            LU_cmd[LU_cmd_ndx++] = (byte)(new_yCord & 0xFF);
            LU_cmd[LU_cmd_ndx++] = (byte)((new_yCord >> 8) & 0xFF);

            // call SDK to update button
            command = IDTechSDK.Common.grsiP2Command(IDTechSDK.Callbacks.LCD_CMD,
                                                        IDTechSDK.Callbacks.LCD_UPDATE_BUTTON_POSTION, LU_cmd);

            // verify if command construct was sucessful
            if (command.Length < 9)
                return IDTechSDK.RETURN_CODE.RC_LCD_Invalid_Command;

            // execute command
            IDTechSDK.RETURN_CODE rt = comm.executeCommand(command, ref IU_out, true, IDTechSDK.Callbacks.DEFAULT_CMD_WAIT_TIME);
            // Transport-level failures from executeCommand are passed back unchanged, and the
            // response is not examined.
            if (rt != IDTechSDK.RETURN_CODE.RC_Ok)
                return rt;

            // process result
            int offset = 0;
            // When the reply begins with 0x02 or 0x04, a 3-byte prefix is skipped. The status byte
            // then sits at index 5 instead of 2.
            if (IU_out.Length > 1)
            {
                if ((IU_out[0] == 0x02) || (IU_out[0] == 0x04))
                    offset = 3;
            }
            if ((IU_out != null) && (IU_out.Length > 0))
            {
                // A nonzero status byte is combined with IU_out[1] by getIDGError to produce the
                // returned code.
                if (IU_out[2 + offset] != 0)
                    return (IDTechSDK.RETURN_CODE)IDTechSDK.Common.getIDGError(IU_out[1], IU_out[2 + offset]);
            }

            rt = IDTechSDK.RETURN_CODE.RC_Ok;

            return rt;
        }

        public static IDTechSDK.RETURN_CODE lcd_removeItem(
            string screenName,
            string objectName,
            string ip
            )
        {
            // Only an empty ip is replaced with the stored device ip. A null ip is passed on
            // unchanged to getComm and classDict.
            if (ip != null)
            {
                if (ip.Length == 0)
                    ip = IDTechSDK.IDT_Device._ip;
            }

            IDTechSDK.IDTechComm comm = IDTechSDK.Profile.getComm(IDTechSDK.IDT_Device.getDeviceType(),
                                                                    IDTechSDK.IDT_Device.getConnectionType(),
                                                                    ip);

            if (comm == null) return IDTechSDK.RETURN_CODE.RC_Unsupported;

            // classDict(ip) chooses which instance handles the call, so per-ip state stays
            // separate.
            return classDict(ip).lcd_removeItem(screenName, objectName, ip, comm);
        }

        private IDTechSDK.RETURN_CODE lcd_removeItem(
            string screenName,
            string objectName,
            string ip,
            IDTechSDK.IDTechComm comm)
        {
            // initialize output var
            byte[] IU_out = new byte[10];
            byte[] command = new byte[9];
            // The payload is just the two terminated names back to back. For "Main" and "OK" it is
            // 5 + 3 = 8 bytes, with the object name copied at offset LU_tmp.Length.
            byte[] LU_cmd = new byte[screenName.Length + 1 + objectName.Length + 1];

            // marshal arguments for sending
            byte[] LU_tmp = convertCString(screenName);
            Array.Copy(LU_tmp, LU_cmd, LU_tmp.Length);
            byte[] LU_obj = convertCString(objectName);
            Array.Copy(LU_obj, 0, LU_cmd, LU_tmp.Length, LU_obj.Length);

            // call SDK to remove item
            command = IDTechSDK.Common.grsiP2Command(IDTechSDK.Callbacks.LCD_CMD,
                                                        IDTechSDK.Callbacks.LCD_REMOVE_ITEM, LU_cmd);

            // verify if command construct was sucessful
            if (command.Length < 9)
                return IDTechSDK.RETURN_CODE.RC_LCD_Invalid_Command;

            // execute command
            IDTechSDK.RETURN_CODE rt = comm.executeCommand(command, ref IU_out, true, IDTechSDK.Callbacks.DEFAULT_CMD_WAIT_TIME);
            if (rt != IDTechSDK.RETURN_CODE.RC_Ok)
                return rt;

            // process result
            int offset = 0;
            if (IU_out.Length > 1)
            {
                if ((IU_out[0] == 0x02) || (IU_out[0] == 0x04))
                    offset = 3;
            }
            if ((IU_out != null) && (IU_out.Length > 0))
            {
                if (IU_out[2 + offset] != 0)
                    return (IDTechSDK.RETURN_CODE)IDTechSDK.Common.getIDGError(IU_out[1], IU_out[2 + offset]);
            }
            // These lines run only after the device reports success, so on failure the local
            // dictionaries keep the entry. The button key is the plain concatenation of the two
            // names, for example "Main" + "OK" gives "MainOK".
            IDTechSDK.IDTechComm.currentComm(ip).removeButtonFromDict(screenName + objectName);
            // The ten-key entry is keyed by screen name alone, so removing any item on a screen
            // also drops that screen's ten-key entry.
            IDTechSDK.IDTechComm.currentComm(ip).removeTenKeyFromDict(screenName);
            rt = IDTechSDK.RETURN_CODE.RC_Ok;

            return rt;
        }

        public static IDTechSDK.RETURN_CODE lcd_getButtonEvent(
            ref ushort screenID,
            ref ushort objectID,
            ref string screenName,
            ref string objectName,
            ref bool isLongPress,
            string ip)
        {
            if (ip != null)
            {
                if (ip.Length == 0)
                    ip = IDTechSDK.IDT_Device._ip;
            }

            IDTechSDK.IDTechComm comm = IDTechSDK.Profile.getComm(IDTechSDK.IDT_Device.getDeviceType(), 
                                                                    IDTechSDK.IDT_Device.getConnectionType(),
                                                                    ip);

            if (comm == null) return IDTechSDK.RETURN_CODE.RC_Unsupported;

            return classDict(ip).lcd_getButtonEvent(ref screenID, ref objectID, ref screenName, ref objectName,ref isLongPress, ip, comm);
        }

        /// <summary>
        /// Polls once for a pending button event and fills the ref outputs. They are changed only
        /// when a non-error reply longer than 5 bytes arrives.
        /// </summary>
        private IDTechSDK.RETURN_CODE lcd_getButtonEvent(
            ref ushort screenID,
            ref ushort objectID,
            ref string screenName,
            ref string objectName,
            ref bool isLongPress,
            string ip,
            IDTechSDK.IDTechComm comm)
        {
            bool bHexTlv = false;

            // initialize output var
            byte[] IU_out = new byte[64];

            // create command
            byte[] command = new byte[7];
            // This request has no payload, so a valid command needs only 7 bytes instead of 9.
            command = IDTechSDK.Common.grsiP2Command(IDTechSDK.Callbacks.LCD_CMD,
                                                        IDTechSDK.Callbacks.LCD_GET_BUTT_PRESS, null);

            // verify if command construct was sucessful
            if (command.Length < 7)
                return IDTechSDK.RETURN_CODE.RC_LCD_Invalid_Command;


            // execute command
            IDTechSDK.RETURN_CODE rt = comm.executeCommand(command, ref IU_out, bHexTlv, IDTechSDK.Callbacks.DEFAULT_CMD_WAIT_TIME);
            if (rt != IDTechSDK.RETURN_CODE.RC_Ok)
                return rt;

            // process results
            if ((IU_out.Length == 2) && (IU_out[1] == 0))
                return IDTechSDK.RETURN_CODE.RC_LCD_NO_Button_Event;

            // process result
            int offset = 0;
            if (IU_out.Length > 1)
            {
                if ((IU_out[0] == 0x02) || (IU_out[0] == 0x04))
                    offset = 3;
            }
            // Here the status is read at IU_out[0 + offset], while the error code passed on still
            // uses IU_out[2 + offset].
            if (IU_out[0 + offset] != 0)
                return (IDTechSDK.RETURN_CODE)IDTechSDK.Common.getIDGError(IU_out[1], IU_out[2 + offset]);

            // process results
            if (IU_out.Length > 5)
            {
                // IDs are read big-endian at fixed indices that ignore offset. For example, bytes
                // 0x01, 0x02 give 258.
                screenID = (ushort)(IU_out[3] * 256  + IU_out[4]);
                objectID = (ushort)(IU_out[5] * 256 + IU_out[6]);

                // The marker 0xFF 0xFF in bytes 7 and 8 means the event carries no names, so both
                // names are set to empty.
                if ((IU_out[7] == 0xFF) && (IU_out[8] == 0xFF))
                {
                    screenName = "";
                    objectName = "";
                }
                else
                {
                    // dataLen is big-endian in bytes 9 and 10. It bounds both name scans at index
                    // dataLen + 11.
                    int dataLen = IU_out[9] * 256 + IU_out[10];
                    // snag screen name
                    int nullIndex = 11;
                    while ((IU_out[nullIndex] != 0) && (nullIndex <= (dataLen + 11)))
                    {
                        nullIndex += 1;
                    }
                    // The screen name runs from index 12 up to the terminator found by the scan.
                    // If the terminator is at 16, bytes 12 to 15 form a 4-character name.
                    byte[] snBuffer = new byte[nullIndex - 12];
                    Array.Copy(IU_out, 12, snBuffer, 0, snBuffer.Length);
                    screenName = Encoding.UTF8.GetString(snBuffer);

                    // snag object name
                    int current_null = nullIndex += 2;
                    // The object name starts two bytes after the screen name's terminator. With
                    // the terminator at 16, it starts at 18 and is scanned with the same bound.
                    while ((IU_out[nullIndex] != 0) && (nullIndex <= (dataLen + 11)))
                    {
                        nullIndex += 1;
                    }
                    // Length is the terminator index minus the start. A terminator at 21 with
                    // start 18 yields 3 bytes.
                    byte[] objBuffer = new byte[nullIndex - current_null];
                    Array.Copy(IU_out, current_null, objBuffer, 0, objBuffer.Length);
                    objectName = Encoding.UTF8.GetString(objBuffer);                    
                }
                // The long-press flag is the second-to-last byte of the reply and is true only
                // when it equals 1. It is set even when the names were blank.
                isLongPress = IU_out[IU_out.Length - 2] == 1;
            }

            // rt is RC_Ok here, since every failing path returned earlier.
            return rt;
        }

        /// <summary>
        /// Uses the same ip and comm routing as the other wrappers.
        /// </summary>
        public static IDTechSDK.RETURN_CODE lcd_storeScreenInfo(string ip)
        {
            if (ip != null)
            {
                if (ip.Length == 0)
                    ip = IDTechSDK.IDT_Device._ip;
            }

            IDTechSDK.IDTechComm comm = IDTechSDK.Profile.getComm(IDTechSDK.IDT_Device.getDeviceType(),
                                                                    IDTechSDK.IDT_Device.getConnectionType(),
                                                                    ip);

            if (comm == null) return IDTechSDK.RETURN_CODE.RC_Unsupported;

            return classDict(ip).lcd_storeScreenInfo(ip, comm);
        }
        /// <summary>
        /// Sends LCD_STORE_INFO with no payload. Success means only that the status byte was zero
        /// after the optional 3-byte prefix.
        /// </summary>
        private IDTechSDK.RETURN_CODE lcd_storeScreenInfo(
            string ip,
            IDTechSDK.IDTechComm comm)
        {
            // initialize output var
            byte[] IU_out = new byte[64];

            // create command
            byte[] command = new byte[7];
            // A null payload gives a shorter command, which is why the check below is against 7
            // rather than 9.
            command = IDTechSDK.Common.grsiP2Command(IDTechSDK.Callbacks.LCD_CMD,
                                                        IDTechSDK.Callbacks.LCD_STORE_INFO, null);

            // verify if command construct was sucessful
            if (command.Length < 7)
                return IDTechSDK.RETURN_CODE.RC_LCD_Invalid_Command;

            // execute command
            IDTechSDK.RETURN_CODE rt = comm.executeCommand(command, ref IU_out, true, IDTechSDK.Callbacks.DEFAULT_CMD_WAIT_TIME);
            if (rt != IDTechSDK.RETURN_CODE.RC_Ok)
                return rt;

            // process result
            int offset = 0;
            if (IU_out.Length > 1)
            {
                if ((IU_out[0] == 0x02) || (IU_out[0] == 0x04))
                    offset = 3;
            }
            if ((IU_out != null) && (IU_out.Length > 0))
            {
                if (IU_out[2 + offset] != 0)
                    return (IDTechSDK.RETURN_CODE)IDTechSDK.Common.getIDGError(IU_out[1], IU_out[2 + offset]);
            }

            rt = IDTechSDK.RETURN_CODE.RC_Ok;

            return rt;
        }

        /// <summary>
        /// Same routing as the store wrapper, but it forwards to the load handler.
        /// </summary>
        public static IDTechSDK.RETURN_CODE lcd_loadScreenInfo(string ip)
        {
            if (ip != null)
            {
                if (ip.Length == 0)
                    ip = IDTechSDK.IDT_Device._ip;
            }

            IDTechSDK.IDTechComm comm = IDTechSDK.Profile.getComm(IDTechSDK.IDT_Device.getDeviceType(),
                                                                    IDTechSDK.IDT_Device.getConnectionType(),
                                                                    ip);

            if (comm == null) return IDTechSDK.RETURN_CODE.RC_Unsupported;

            return classDict(ip).lcd_loadScreenInfo(ip, comm);
        }
        /// <summary>
        /// Sends LCD_LOAD_INFO with no payload and checks the reply exactly as the store handler
        /// does.
        /// </summary>
        private IDTechSDK.RETURN_CODE lcd_loadScreenInfo(
            string ip,
            IDTechSDK.IDTechComm comm)
        {
            // initialize output var
            byte[] IU_out = new byte[64];

            // create command
            byte[] command = new byte[7];
            // Only the subcommand differs from the store request, so the two stay parallel when
            // edited.
            command = IDTechSDK.Common.grsiP2Command(IDTechSDK.Callbacks.LCD_CMD,
                                                        IDTechSDK.Callbacks.LCD_LOAD_INFO, null);

            // verify if command construct was sucessful
            if (command.Length < 7)
                return IDTechSDK.RETURN_CODE.RC_LCD_Invalid_Command;

            // execute command
            IDTechSDK.RETURN_CODE rt = comm.executeCommand(command, ref IU_out, true, IDTechSDK.Callbacks.DEFAULT_CMD_WAIT_TIME);
            if (rt != IDTechSDK.RETURN_CODE.RC_Ok)
                return rt;

            // process result
            int offset = 0;
            if (IU_out.Length > 1)
            {
                if ((IU_out[0] == 0x02) || (IU_out[0] == 0x04))
                    offset = 3;
            }
            if ((IU_out != null) && (IU_out.Length > 0))
            {
                if (IU_out[2 + offset] != 0)
                    return (IDTechSDK.RETURN_CODE)IDTechSDK.Common.getIDGError(IU_out[1], IU_out[2 + offset]);
            }

            rt = IDTechSDK.RETURN_CODE.RC_Ok;

            return rt;
        }

        /// <summary>
        /// Uses the same ip normalisation and comm lookup, then forwards to lcd_clearScreenInfo on
        /// the classDict(ip) instance.
        /// </summary>
        public static IDTechSDK.RETURN_CODE lcd_clearScreenInfo(string ip)
        {
            if (ip != null)
            {
                if (ip.Length == 0)
                    ip = IDTechSDK.IDT_Device._ip;
            }

            IDTechSDK.IDTechComm comm = IDTechSDK.Profile.getComm(IDTechSDK.IDT_Device.getDeviceType(),
                                                                    IDTechSDK.IDT_Device.getConnectionType(),
                                                                    ip);

            // With no comm for the current device and connection type, the call stops here without
            // touching the device.
            if (comm == null) return IDTechSDK.RETURN_CODE.RC_Unsupported;

            return classDict(ip).lcd_clearScreenInfo(ip, comm);
        }
    }
}
