/*
 * Builds LCD object commands for a device and sends them over an IDTechComm link: adding an item,
 * changing an item's label or color, and a static entry point for moving it. Each private worker
 * packs the screen name, the object name and a type or subcommand byte into a payload, wraps it
 * with Common.grsiP2Command, and runs it with a 5000 timeout. The status byte is then read from
 * the reply, at a position shifted by three when byte 2 or 3 matches a marker. The public static
 * methods pick an ip, fetch a comm from Profile.getComm and forward to the instance that
 * classDict(ip) returns.
 */
using System;
using IDTechSDK;

namespace NEO2_lcd
{
    internal partial class IDTech_lcd
    {
        /// <summary>
        /// The payload layout depends on type. Example: a button with screen "S1", object "B" and
        /// label "OK" needs 3 + 2 + 1 = 6 bytes, plus 3 for the label and 14 for the button block,
        /// giving 23.
        /// </summary>
        private RETURN_CODE lcd_addItem(string screenName, string objectName, byte type, byte alignment, ushort xCord, ushort yCord, ushort width, ushort height, byte fontID, byte[] color, string label, ref lcdItem returnItem, buttonCallback callback = null, string ip = "", tenKeyCallback callback2 = null, byte[] LED = null, IDTechComm comm = null)
        {
            if (comm == null)
                return RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;

            // The reply comes back in dataOut through the ref parameter of executeCommand, and
            // later length checks decide which reply fields can be read.
            byte[] dataOut = new byte[4];
            byte[] commandData = new byte[2];

            // Each string is given its character count plus one byte, which is the room the
            // convertCString copies below must fit in.
            int length = screenName.Length + 1
                + objectName.Length + 1
                + 1;    // type

            // The six bytes reserved here are filled from LED near the end, so LED must hold at
            // least six bytes for this type.
            if (type == (byte)LCD_TYPES.LCD_TYPE_LED_BUTTON)
                length += 6;    // LED

            // Only these four types carry a label, and for any other type the label argument is
            // ignored.
            if (type == (byte)LCD_TYPES.LCD_TYPE_BUTTON
                || type == (byte)LCD_TYPES.LCD_TYPE_TENKEY
                || type == (byte)LCD_TYPES.LCD_TYPE_SELECT_FROM_LIST
                || type == (byte)LCD_TYPES.LCD_TYPE_LED_BUTTON)
            {
                length += label.Length + 1;
            }

            // Only a plain button carries alignment, coordinates, reserved space, font and color;
            // width and height are not part of the payload for any type.
            if (type == (byte)LCD_TYPES.LCD_TYPE_BUTTON)
            {
                length +=
                    1 +     // alignment
                    2 +     // xCord
                    2 +     // yCord
                    4 +     // reserved
                    1 +     // fontID
                    4;      // color
            }


            byte[] data = new byte[length];
            int index = 0;

            byte[] sn = convertCString(screenName);
            Array.Copy(sn, data, sn.Length);
            index += sn.Length;

            byte[] on = convertCString(objectName);
            Array.Copy(on, 0, data, index, on.Length);
            index += on.Length;

            data[index++] = type;

            // Fields are written in the order the length was summed: button block, then label,
            // then LED bytes, so any new field must be added to both places.
            if (type == (byte)LCD_TYPES.LCD_TYPE_BUTTON)
            {
                data[index++] = alignment;

                // Coordinates go out low byte first; for example xCord 300 (0x012C) becomes 0x2C,
                // 0x01.
                data[index++] = (byte)(xCord & 0xFF);
                data[index++] = (byte)(xCord >> 8 & 0xFF);

                data[index++] = (byte)(yCord & 0xFF);
                data[index++] = (byte)(yCord >> 8 & 0xFF);

                // These four zero bytes fill the reserved slot counted in the length.
                data[index++] = (byte)0x00;
                data[index++] = (byte)0x00;
                data[index++] = (byte)0x00;
                data[index++] = (byte)0x00;

                data[index++] = fontID;

                // A button's color must have at least four elements.
                data[index++] = color[0];
                data[index++] = color[1];
                data[index++] = color[2];
                data[index++] = color[3];
            }

            if (type == (byte)LCD_TYPES.LCD_TYPE_BUTTON
                || type == (byte)LCD_TYPES.LCD_TYPE_TENKEY
                || type == (byte)LCD_TYPES.LCD_TYPE_SELECT_FROM_LIST
                || type == (byte)LCD_TYPES.LCD_TYPE_LED_BUTTON)
            {
                byte[] lbl = convertCString(label);
                Array.Copy(lbl, 0, data, index, lbl.Length);
                index += lbl.Length;
            }

            if (type == (byte)LCD_TYPES.LCD_TYPE_LED_BUTTON)
            {
                Array.Copy(LED, 0, data, index, 6);
                index += 6;
            }

            commandData = Common.grsiP2Command(
                (byte)P2_COMMANDS.LCD_OBJECT_ADD, 
                0xA1,   // IDG command #
                data);

            // A wrapped command shorter than six bytes is treated as a failure before anything is
            // sent.
            if (commandData.Length < 6)
                return RETURN_CODE.RETURN_CODE_FAIL;

            var rc = comm.executeCommand(commandData, ref dataOut, false, 5000);
            if (rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
                return rc;


            // When reply byte 2 equals 0x53 or byte 3 equals 0x68, the status is read at index 5
            // instead of index 2.
            int responseOffset = 0;

            if (dataOut.Length > 2)
            {
                if (dataOut[2] == 0x53 ||
                    dataOut[3] == 0x68)
                {
                    responseOffset = 3;
                }
            }

            if (dataOut != null)
            {
                // A nonzero status byte is turned into an error code from byte 2 and that status
                // byte, and no item is returned.
                if ( dataOut.Length > 2 &&
                    dataOut[2 + responseOffset] != 0x00 )
                {
                    return Common.getIDGError(dataOut[2], dataOut[2 + responseOffset]);
                }
            }

            // returnItem is only replaced after a zero status, so a failed call leaves the
            // caller's item untouched.
            returnItem = new lcdItem();
            returnItem.screenName = screenName;
            returnItem.objectName = objectName;

            if (dataOut.Length > 7)
            {
                // Reply values are read high byte first, unlike the coordinates sent; bytes 0x00,
                // 0x05 give 5.
                returnItem.screenID = (ushort)(dataOut[6] * 256 + dataOut[7]);
            }

            if (dataOut.Length > 9)
            {
                returnItem.objectID = (ushort)(dataOut[8] * 256 + dataOut[9]);
            }

            if (dataOut.Length > 12)
            {
                // Each field is read only if the reply is long enough, and any field left unread
                // keeps whatever the new lcdItem holds.
                returnItem.topLeftX = (ushort)(dataOut[10] * 256 + dataOut[11]);
            }

            if (dataOut.Length > 14)
            {
                returnItem.topLeftY = (ushort)(dataOut[12] * 256 + dataOut[13]);
            }

            if (dataOut.Length > 17)
            {
                // Byte 14 is skipped, so the bottom-right corner comes from bytes 15 to 18.
                returnItem.bottomRightX = (ushort)(dataOut[15] * 256 + dataOut[16]);
            }

            if (dataOut.Length > 19)
            {
                returnItem.bottomRightY = (ushort)(dataOut[17] * 256 + dataOut[18]);
            }


            // Callbacks are stored under the joined names, for example "Main" + "OK" gives
            // "MainOK". Select-from-list items are not registered, and callback2 is not passed on.
            if (type == (byte)LCD_TYPES.LCD_TYPE_BUTTON
                || type == (byte)LCD_TYPES.LCD_TYPE_TENKEY
                || type == (byte)LCD_TYPES.LCD_TYPE_LED_BUTTON)
            {
                IDTechComm.currentComm(ip).addButtonToDict(screenName + objectName, callback);
            }

            rc = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            return rc;
        }

        /// <summary>
        /// A static entry that resolves the comm for ip and hands the work to the per-ip instance.
        /// </summary>
        public static RETURN_CODE lcd_updateLabel(string screenName, string objectName, string label, string ip)
        {
            // An empty ip falls back to IDT_Device._ip, while a null ip is passed on unchanged.
            if (ip != null)
            {
                if (ip.Length == 0)
                {
                    ip = IDT_Device._ip;
                }
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
                return RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;

            return classDict(ip).lcd_updateLabel(screenName, objectName, label, ip, comm);
        }

        private RETURN_CODE lcd_updateLabel(string screenName, string objectName, string label, string ip, IDTechComm comm)
        {
            // A null or empty label returns DO_NOTHING without contacting the device.
            if (label == null || label.Length == 0)
                return RETURN_CODE.RETURN_CODE_DO_NOTHING;

            byte[] dataOut = new byte[4];
            byte[] commandData = new byte[2];

            // The payload holds both names, one subcommand byte and the label, each string counted
            // with one extra byte.
            byte[] data = new byte[screenName.Length + 1
                + objectName.Length + 1
                + 1
                + label.Length + 1];

            int index = 0;

            byte[] sn = convertCString(screenName);
            Array.Copy(sn, data, sn.Length);
            index += sn.Length;

            byte[] on = convertCString(objectName);
            Array.Copy(on, 0, data, index, on.Length);
            index += on.Length;

            // Byte 0x01 comes before the label, where the color update writes 0x02.
            data[index++] = 0x01;

            byte[] lbl = convertCString(label);
            Array.Copy(lbl, 0, data, index, lbl.Length);
            index += lbl.Length;

            commandData = Common.grsiP2Command(
                (byte)P2_COMMANDS.LCD_OBJECT_UPDATE,
                0xA1,   // IDG command #
                data);

            if (commandData.Length < 6)
                return RETURN_CODE.RETURN_CODE_FAIL;

            var rc = comm.executeCommand(commandData, ref dataOut, false, 5000);
            if (rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
                return rc;

            
            // The reply is checked the same way as in lcd_addItem, but no fields are read from it.
            int responseOffset = 0;

            if (dataOut.Length > 2)
            {
                if (dataOut[2] == 0x53 ||
                    dataOut[3] == 0x68)
                {
                    responseOffset = 3;
                }
            }

            if (dataOut != null)
            {
                if (dataOut.Length > 2 &&
                    dataOut[2 + responseOffset] != 0x00)
                {
                    return Common.getIDGError(dataOut[2], dataOut[2 + responseOffset]);
                }
            }


            rc = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            return rc;
        }

        /// <summary>
        /// Same ip fallback and comm lookup as lcd_updateLabel, forwarding the color instead.
        /// </summary>
        public static RETURN_CODE lcd_updateColor(string screenName, string objectName, byte[] color, string ip)
        {
            if (ip != null)
            {
                if (ip.Length == 0)
                {
                    ip = IDT_Device._ip;
                }
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
                return RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;

            return classDict(ip).lcd_updateColor(screenName, objectName, color, ip, comm);
        }

        private RETURN_CODE lcd_updateColor(string screenName, string objectName, byte[] color, string ip, IDTechComm comm)
        {
            // The color must be exactly four bytes, or nothing is sent.
            if (color == null || color.Length != 4)
                return RETURN_CODE.RETURN_CODE_DO_NOTHING;

            byte[] dataOut = new byte[4];
            byte[] commandData = new byte[2];

            // Five bytes are reserved after the 0x02 byte but only four color bytes are written,
            // so the final byte of data stays zero.
            byte[] data = new byte[screenName.Length + 1
                + objectName.Length + 1
                + 1
                + 1 + 4];

            int index = 0;

            byte[] sn = convertCString(screenName);
            Array.Copy(sn, data, sn.Length);
            index += sn.Length;

            byte[] on = convertCString(objectName);
            Array.Copy(on, 0, data, index, on.Length);
            index += on.Length;

            data[index++] = 0x02;

            data[index++] = color[0];
            data[index++] = color[1];
            data[index++] = color[2];
            data[index++] = color[3];

            commandData = Common.grsiP2Command(
                (byte)P2_COMMANDS.LCD_OBJECT_UPDATE,
                0xA1,   // IDG command #
                data);

            if (commandData.Length < 6)
                return RETURN_CODE.RETURN_CODE_FAIL;

            var rc = comm.executeCommand(commandData, ref dataOut, false, 5000);
            if (rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
                return rc;


            int responseOffset = 0;

            if (dataOut.Length > 2)
            {
                if (dataOut[2] == 0x53 ||
                    dataOut[3] == 0x68)
                {
                    responseOffset = 3;
                }
            }

            if (dataOut != null)
            {
                if (dataOut.Length > 2 &&
                    dataOut[2 + responseOffset] != 0x00)
                {
                    return Common.getIDGError(dataOut[2], dataOut[2 + responseOffset]);
                }
            }


            rc = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            return rc;
        }

        /// <summary>
        /// Resolves ip and comm like the other entry points, then forwards alignment and the new
        /// coordinates to the per-ip instance.
        /// </summary>
        public static RETURN_CODE lcd_updatePosition(string screenName, string objectName, byte alignment, ushort new_xCord, ushort new_yCord, string ip)
        {
            if (ip != null)
            {
                if (ip.Length == 0)
                {
                    ip = IDT_Device._ip;
                }
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
                return RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;

            return classDict(ip).lcd_updatePosition(screenName, objectName, alignment, new_xCord, new_yCord, ip, comm);
        }
    }
}
