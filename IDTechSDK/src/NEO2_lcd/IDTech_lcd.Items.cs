using System;
using System.Linq;
using System.Text;
using IDTechSDK;

namespace NEO2_lcd
{
    partial class IDTech_lcd
    {
        /// <summary>
        /// Returns the name of the active screen.
        /// </summary>
        /// <param name="screenName">
        /// EVO/NEO2
        /// Output: The name of the active screen.
        /// </param>
        /// <param name="ip">IP to use during IP communications</param>
        /// <returns>
        /// The operation status
        /// </returns>
        public static RETURN_CODE lcd_getActiveScreen(ref string screenName, string ip)
        {
            // An empty ip means the device's stored address, IDT_Device._ip. A null ip is left as
            // null and is passed on unchanged. The value after this step is used both to pick the
            // connection and as the key for classDict, so the two always agree.
            if (ip != null)
            {
                if (ip.Length == 0)
                {
                    ip = IDT_Device._ip;
                }
            }
            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                // If no connection exists for this device type, connection type and address,
                // nothing is sent and screenName keeps the caller's value.
                return RETURN_CODE.IDG_LOCATION_OUT_OF_RANGE;
            }
            // Each address has its own instance, and the private overload does the work with the
            // connection resolved here.
            return classDict(ip).lcd_getActiveScreen(ref screenName, ip, comm);
        }

        /// <summary>
        /// Sends the request, checks the device status in the reply and decodes the screen name.
        /// The caller's screenName changes only when the reply is long enough to hold a name.
        /// </summary>
        private RETURN_CODE lcd_getActiveScreen(ref string screenName, string ip, IDTechComm comm )
        {
            byte[] rBuffer = new byte[Common.IDGP2S_BUFFER_SIZE];
            byte[] sBuffer = new byte[Common.IDGP2S_BUFFER_SIZE];
            // The command is built from 0x17 and 0x01 with no data. lcd_showScreen uses 0x17 and
            // 0x02 and adds the name.
            sBuffer = Common.grsiP2Command(0x17, 0x01, null);
            // A built command shorter than 5 bytes is never sent.
            if (sBuffer.Length < 5)
            {
                //should never happen, but just in case
                return RETURN_CODE.IDG_BUFFER_OVERFLOW;
            }
            // The wait flag is true only when the CONNECTION_OPTION_WAIT_FOR bit is set in the
            // profile's connectionMethod. The timeout is the profile's commTimeout.
            RETURN_CODE rtn = comm.executeCommand(sBuffer, ref rBuffer, ((Profile._profile.connectionMethod & Profile.CONNECTION_OPTION_WAIT_FOR) != 0), Profile._profile.commTimeout);
            // A transport failure is returned as is, and screenName is left untouched.
            if (rtn != RETURN_CODE.DO_SUCCESS)
                return rtn;

            int shiftForOldDevices = 0;
            // The marker bytes at header+2 and header+3 are read only when the reply is longer
            // than header+19 bytes. shiftForOldDevices is still 0 here, so the guard is always
            // header+19.
            if (rBuffer.Length > (Common.IDGP2R_HEADER_LEGNTH + (19 + shiftForOldDevices)))
            {
                // A 0x18 at either position moves the status and error offsets used below 4 bytes
                // further into the reply.
                if (rBuffer[Common.IDGP2R_HEADER_LEGNTH + 2] == 0x18 || rBuffer[Common.IDGP2R_HEADER_LEGNTH + 3] == 0x18)
                {
                    shiftForOldDevices = 4;
                }
            }


            // With no shift the status byte is at header+2. With the shift it is at header+6.
            // Any non-zero status ends the call with a device error.
            if ((rBuffer != null) && (rBuffer.Length > 4) && (rBuffer[Common.IDGP2R_HEADER_LEGNTH + 2 + shiftForOldDevices] != 0))
            {
                // The error code is built from the byte at the header and the byte at
                // IDGP2R_RESULT_BYTE_2 plus the shift. With the shift, the second byte is read
                // from IDGP2R_RESULT_BYTE_2+4.
                return Common.getIDGError(rBuffer[Common.IDGP2R_HEADER_LEGNTH], rBuffer[Common.IDGP2R_RESULT_BYTE_2 + shiftForOldDevices]);
            }

            // The name is taken only when the reply is longer than IDGP2R_RESULT_BYTE_2.
            if (rBuffer.Length > Common.IDGP2R_RESULT_BYTE_2)
            {
                // For a reply of L bytes, the name takes L - IDGP2R_RESULT_BYTE_2 - 2 bytes. The
                // copy starts at IDGP2R_HEADER_LEGNTH + 4 and does not depend on
                // shiftForOldDevices.
                byte[] nameBuffer = new byte[rBuffer.Length - Common.IDGP2R_RESULT_BYTE_2 - 2];
                Array.Copy(rBuffer, Common.IDGP2R_HEADER_LEGNTH + 4, nameBuffer, 0, nameBuffer.Length);
                // UTF8.GetString keeps any zero bytes inside the copied range as characters in the
                // result.
                screenName = System.Text.Encoding.UTF8.GetString(nameBuffer);
            }
            // A successful status with a reply too short for a name still returns DO_SUCCESS, and
            // the caller's screenName stays as it was.
            rtn = RETURN_CODE.DO_SUCCESS;
            return rtn;
        }


        /// <summary>
        /// Sets which graphical screen is active.
        /// </summary>
        /// <param name="screenName">
        /// EVO/NEO2
        /// The name of the screen to make active.
        /// </param>
        /// <param name="ip">IP to use during IP communications</param>
        /// <returns>
        /// The operation status
        /// </returns>
        /// <remarks>
        /// If more than one screen has the same name, only the first found will be made active.
        /// </remarks>
        public static RETURN_CODE lcd_showScreen(string screenName, string ip)
        {
            // Same ip defaulting as lcd_getActiveScreen: only an empty string is replaced, and
            // null passes through.
            if (ip != null)
            {
                if (ip.Length == 0)
                {
                    ip = IDT_Device._ip;
                }
            }
            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                // Nothing is sent to the device when no connection can be found.
                return RETURN_CODE.IDG_LOCATION_OUT_OF_RANGE;
            }
            return classDict(ip).lcd_showScreen(screenName, ip, comm);
        }

        /// <summary>
        /// Asks the device to switch to the named screen and maps a non-zero status in the reply to
        /// an error.
        /// </summary>
        private RETURN_CODE lcd_showScreen(string screenName, string ip, IDTechComm comm )
        {
            byte[] rBuffer = new byte[Common.IDGP2S_BUFFER_SIZE];
            byte[] sBuffer = new byte[Common.IDGP2S_BUFFER_SIZE];

            // A null or empty name is rejected before any command is built or sent.
            if ((screenName == null) || (screenName.Length == 0))
            {
                return RETURN_CODE.IDG_OBJECT_NOT_FOUND;
            }

            // The name is converted by convertCString before it becomes the command data.
            sBuffer = Common.grsiP2Command(0x17, 0x02, convertCString(screenName));
            if (sBuffer.Length < 5)
            {
                //should never happen, but just in case
                return RETURN_CODE.IDG_BUFFER_OVERFLOW;
            }

            RETURN_CODE rtn = comm.executeCommand(sBuffer, ref rBuffer, ((Profile._profile.connectionMethod & Profile.CONNECTION_OPTION_WAIT_FOR) != 0), Profile._profile.commTimeout);
            if (rtn != RETURN_CODE.DO_SUCCESS)
                return rtn;

            int shiftForOldDevices = 0;
            // This guard is much shorter than the one in lcd_getActiveScreen because this reply
            // carries no name. It only has to cover the two marker bytes.
            if (rBuffer.Length > (Common.IDGP2R_HEADER_LEGNTH + (4 + shiftForOldDevices)))
            {
                if (rBuffer[Common.IDGP2R_HEADER_LEGNTH + 2] == 0x18 || rBuffer[Common.IDGP2R_HEADER_LEGNTH + 3] == 0x18)
                {
                    shiftForOldDevices = 4;
                }
            }

            // The status byte is at header+2, or at header+6 when the 0x18 marker moved the
            // offsets by 4.
            if ((rBuffer != null) && (rBuffer.Length > 4) && (rBuffer[Common.IDGP2R_HEADER_LEGNTH + 2 + shiftForOldDevices] != 0))
            {
                // Unlike lcd_getActiveScreen, the first error byte here is the one at
                // IDGP2R_HEADER_LEGNTH itself.
                return Common.getIDGError(rBuffer[Common.IDGP2R_HEADER_LEGNTH], rBuffer[Common.IDGP2R_RESULT_BYTE_2 + shiftForOldDevices]);
            }

            rtn = RETURN_CODE.DO_SUCCESS;
            return rtn;
        }

        /// <summary>
        /// Adds an LED image to the display. NEO 1 Rev3 and NEO2 Rev 2 only.
        /// </summary>
        /// <param name="screenName">
        /// EVO/NEO2
        /// The name of the screen to add the item to.
        /// </param>
        /// <param name="objectName">
        /// EVO/NEO2
        /// The name of the item to be loaded. This name can then be used in calls 
        /// lcd_addTemplateItem() and lcd_setItem(). 
        /// </param>
        /// <param name="alignment">
        /// EVO/NEO2
        /// The type of alignment to be used for the image. 
        /// 
        /// Values:
        /// 1 - Standard
        /// 2 - Left Justified
        /// 3 - Right Justified
        /// 4 - Center Line
        /// 5 - 180 degree rotation
        /// </param>
        /// <param name="xCord">
        /// EVO/NEO2
        /// The x coordinate of the item (horizontal; column). 
        /// 
        /// Values: 0-464
        /// </param>
        /// <param name="yCord">
        /// EVO/NEO2
        /// The y coordinate of the item (vertical; row). 
        /// 
        /// Values: 0-92
        /// </param>
        /// <param name="returnItem">
        /// EVO/NEO2
        /// On return, contains details about the item.
        /// </param>
        /// <param name="LED">
        /// EVO/NEO2
        /// An array of 2 bytes that contain the 1 RGG value plus 
        /// the 1bpp LED state
        /// 
        /// Values:
        /// Byte 0: Red/Green 
        /// 
        /// Bits 0-2  are the repeat value, used on values of fn 14 = 1,2
        /// Bits 3-5  are Red
        /// Bits 6-8 are Green
        /// 
        /// 1 0 0 0 0 0 0 0  Bit 7
        /// ^ ^ ^ ^ ^ ^ ^ ^
        /// | | | | | | | |_ Repeat 0
        /// | | | | | | |___ Repeat 1
        /// | | | | | |_____ Repeat 2
        /// | | | | |_______ Red 0 
        /// | | | |_________ Red 1 
        /// | | |___________ Red 2 
        /// | |_____________ Green 0  
        /// |_______________ Green 1 
        /// 
        /// Byte 1: LED State
        /// 
        /// Bits 0-3 are the RGG values 0-4
        /// Bits 4-5 are value 7 
        /// Bits 6-7 are resize correction 
        /// 
        /// ^ ^ ^ ^ ^ ^ ^ ^
        /// | | | | | | | |_ LED 0
        /// | | | | | | |___ LED 1
        /// | | | | | |_____ LED 2
        /// | | | | |_______ LED 3
        /// | | | |_________ Constant 0
        /// | | |___________ Constant 1
        /// | |_____________ Correction 0
        /// |_______________ Correction 1
        /// 
        /// 
        /// These value allow for the blending of the 2 colors to
        /// allow it so represent 23 colors plus off.
        /// </param>
        /// <param name="ip">IP to use during IP communications</param>
        /// <returns>
        /// The operation status
        /// </returns>
        public static RETURN_CODE lcd_addLED(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord,
                                        ref lcdItem returnItem, byte[] LED , string ip)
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
            {
                return RETURN_CODE.IDG_LOCATION_OUT_OF_RANGE;
            }
            return classDict(ip).lcd_addLED(screenName, objectName, alignment, xCord, yCord, ref returnItem, LED,  ip, comm);
        }

        /// <summary>
        /// The checks run in order and the first failure decides the return code. If any check
        /// fails, nothing is sent.
        /// </summary>
        private RETURN_CODE lcd_addLED(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord,
                                        ref lcdItem returnItem, byte[]  LED , string ip , IDTechComm comm )
        {

            // Alignment is accepted only from 1 to 5 inclusive.
            if ((alignment < 1) || (alignment > 5))
            {
                return RETURN_CODE.IDG_INVALID_ALIGN;
            }

            // x is accepted from 0 to 464 inclusive, so 465 is rejected.
            if ((xCord < 0) || (xCord > 464))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }

            // y is accepted from 0 to 92 inclusive.
            if ((yCord < 0) || (yCord > 92))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }

            // The LED data must be exactly two bytes: the colour and repeat byte and the LED state
            // byte described above.
            if ((LED == null) || (LED.Length != 2))
            {
                return RETURN_CODE.IDG_LED_VALUE_INVALID;
            }

            // Item type 19 is used, with width, height and font set to 0 and no colour, label or
            // callback. The two LED bytes are the only payload, passed in the LED slot.
            return classDict(ip).lcd_addItem(screenName, objectName, 19, alignment, xCord, yCord, 0, 0, 0, null, null, ref returnItem, null, ip, null, LED, comm);
        }


        /// <summary>
        /// Adds an Ethernet icon that shows the current status of the ethernet connection. This only needs to be called once, since Tron will
        /// periodically update it. NEO 1 Rev3 and NEO2 Rev 2 only.
        /// </summary>
        /// <param name="screenName">
        /// EVO/NEO2
        /// The name of the screen to add the item to.
        /// </param>
        /// <param name="objectName">
        /// EVO/NEO2
        /// The name of the item to be loaded. This name can then be used in calls 
        /// lcd_addTemplateItem() and lcd_setItem(). 
        /// </param>
        /// <param name="alignment">
        /// EVO/NEO2
        /// The type of alignment to be used for the image. 
        /// 
        /// Values:
        /// 1 - Standard
        /// 2 - Left Justified
        /// 3 - Right Justified
        /// 4 - Center Line
        /// 5 - 180 degree rotation
        /// </param>
        /// <param name="xCord">
        /// EVO/NEO2
        /// The x coordinate of the item (horizontal; column). 
        /// 
        /// Values: 0-464
        /// </param>
        /// <param name="yCord">
        /// EVO/NEO2
        /// The y coordinate of the item (vertical; row). 
        /// 
        /// Values: 0-92
        /// </param>
        /// <param name="returnItem">
        /// EVO/NEO2
        /// On return, contains details about the item.
        /// </param>
        /// <param name="ip">IP to use during IP communications</param>
        /// <returns>
        /// The operation status
        /// </returns>
        public static RETURN_CODE lcd_addEthernet(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord,
                                        ref lcdItem returnItem, string ip )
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
            {
                return RETURN_CODE.IDG_LOCATION_OUT_OF_RANGE;
            }
            // The Ethernet item has no payload of its own, so only position and alignment are
            // checked before forwarding.
            return classDict(ip).lcd_addEthernet(screenName, objectName, alignment, xCord, yCord, ref returnItem, ip, comm);
        }

        private RETURN_CODE lcd_addEthernet(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord,
                                        ref lcdItem returnItem, string ip, IDTechComm comm )
        {

            if ((alignment < 1) || (alignment > 5))
            {
                return RETURN_CODE.IDG_INVALID_ALIGN;
            }

            if ((xCord < 0) || (xCord > 464))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }

            if ((yCord < 0) || (yCord > 92))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }


            // Item type 20 is used with no LED bytes. Apart from that, the arguments are the same
            // as for the LED item.
            return classDict(ip).lcd_addItem(screenName, objectName, 20, alignment, xCord, yCord, 0, 0, 0, null, null, ref returnItem, null, ip, null, null, comm);
        }

    
        /// <summary>
        /// Adds an interactive button to the display. The callback must be provided for buttons of type GENERIC and TEXT_ONLY, 
        /// but cannot be provided for buttons of type CANCEL and ENTER (Common.TYPE_CANCEL =3 and Common.TYPE_ENTER =4).
        /// The buttons CANCEL and ENTER are specialized buttons that already have the necessary call back functionality built-in.
        /// </summary>
        /// <param name="screenName">
        /// EVO/NEO2
        /// The name of the screen to add the item to.
        /// </param>
        /// <param name="buttonName">
        /// EVO/NEO2
        /// The name of the button to be loaded. This name can then be used in calls 
        /// lcd_addTemplateItem() and lcd_setItem(). 
        /// </param>
        /// <param name="type">
        /// EVO/NEO2
        /// The button's type.
        /// 
        /// Values:
        /// 1 - GENERIC button: requires a callback
        /// 2 - TEXT_ONLY button: requires a callback
        /// 3 - CANCEL button: no callback
        /// 4 - ENTER button: no callback
        /// </param>
        /// <param name="alignment">
        /// EVO/NEO2
        /// The type of alignment to be used for the button. 
        /// 
        /// Values:
        /// 1 - Standard
        /// 2 - Left Justified
        /// 3 - Right Justified
        /// 4 - Center Line
        /// 5 - 180 degree rotation
        /// </param>
        /// <param name="xCord">
        /// EVO/NEO2
        /// The x coordinate of the item (horizontal; column). 
        /// 
        /// Values: 0-464
        /// </param>
        /// <param name="yCord">
        /// EVO/NEO2
        /// The y coordinate of the item (vertical; row). 
        /// 
        /// Values: 0-92
        /// </param>
        /// <param name="label">
        /// EVO/NEO2
        /// The label of the button (i.e. the text of the button). 
        /// 
        /// The value of this can be up to 60 characters. 
        /// 
        /// NOTE: This field should be set to null, or an empty string, if
        /// the item is one of the image objects.
        /// </param>
        /// <param name="returnItem">
        /// EVO/NEO2
        /// On return, contains details about the item.
        /// </param>
        /// <param name="callback">
        /// (Required for type GENERIC and TEXT_ONLY; Not allowed for CANCEL and ENTER) 
        /// EVO/NEO2
        /// The callback function name. 
        /// 
        /// Valid values:
        /// NAME() - The callback's name.
        /// NULL or non-existant - Indicates that the button has no function.
        /// </param>
        /// <param name="ip">IP to use during IP communications</param>
        /// <returns>
        /// The operation status
        /// </returns>
        public static RETURN_CODE lcd_addButton(string screenName, string buttonName, byte type, byte alignment, ushort xCord, ushort yCord, string label,
                                        ref lcdItem returnItem, buttonCallback callback, string ip )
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
            {
                return RETURN_CODE.IDG_LOCATION_OUT_OF_RANGE;
            }
            return classDict(ip).lcd_addButton(screenName, buttonName, type, alignment, xCord, yCord, label, ref returnItem, callback, ip, comm);
        }

        /// <summary>
        /// The order of checks is type, alignment, x, y, then label. The first failure is returned
        /// and nothing is sent.
        /// </summary>
        private RETURN_CODE lcd_addButton(string screenName, string buttonName, byte type, byte alignment, ushort xCord, ushort yCord, string label,
                                        ref lcdItem returnItem, buttonCallback callback, string ip, IDTechComm comm )
        {

            // Only types 1 to 4 are accepted here, even though lcd_addItem takes a wider set of
            // types.
            if ((type < 1) || (type > 4))
            {
                return RETURN_CODE.IDG_INVALID_TYPE;
            }

            if ((alignment < 1) || (alignment > 5))
            {
                return RETURN_CODE.IDG_INVALID_ALIGN;
            }

            if ((xCord < 0) || (xCord > 464))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }

            if ((yCord < 0) || (yCord > 92))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }

            // Only emptiness is checked here, so a null or empty label goes through only for type
            // 3 and is forwarded as it is. ENTER (4) still needs a label.
            if ((label == null) || (label.Length == 0))
            {
                if (type != 3) //Type CANCEL is special and does not need a label.
                {
                    return RETURN_CODE.IDG_LABEL_WRONG_LENGTH;
                }
            }

            // The button type goes through unchanged as the item type. Whether a callback is given
            // for the type is not checked before forwarding.
            return classDict(ip).lcd_addItem(screenName, buttonName, type, alignment, xCord, yCord, 0, 0, 0, new byte[4], label, ref returnItem, callback, ip, null, null, comm);
        }

        /// <summary>
        /// Adds a text item to the display.
        /// </summary>
        /// <param name="screenName">
        /// EVO/NEO2
        /// The name of the screen to add the item to.
        /// </param>
        /// <param name="objectName">
        /// EVO/NEO2
        /// The name of the item to be loaded. This name can then be used in calls 
        /// lcd_addTemplateItem() and lcd_setItem(). 
        /// </param>
        /// <param name="alignment">
        /// EVO/NEO2
        /// The type of alignment to be used for the text. 
        /// 
        /// Values:
        /// 1 - Standard
        /// 2 - Left Justified
        /// 3 - Right Justified
        /// 4 - Center Line
        /// 5 - 180 degree rotation
        /// </param>
        /// <param name="xCord">
        /// EVO/NEO2
        /// The x coordinate of the item (horizontal; column). 
        /// 
        /// Values: 0-464
        /// </param>
        /// <param name="yCord">
        /// EVO/NEO2
        /// The y coordinate of the item (vertical; row). 
        /// 
        /// Values: 0-92
        /// </param>
        /// <param name="width">
        /// EVO/NEO2
        /// The maximum x coordinate of the item (horizontal; column). 
        /// 
        /// Values: 0-464
        /// </param>
        /// <param name="height">
        /// EVO/NEO2
        /// The maximum y coordinate of the item (vertical; row). 
        /// 
        /// Values: 0-92
        /// </param>
        /// <param name="fontID">
        /// EVO/NEO2
        /// The ID number of the font to use. The list of available fonts is hardware specific and
        /// can be obtained from lcd_getFonts().
        /// </param>
        /// <param name="color">
        /// EVO/NEO2
        /// Byte array containing the red, green, and blue values of the item color. (8 bit color value, where
        /// 0 - 255 mapped to 0.0  1.0 in RGB)
        /// </param>
        /// <param name="label">
        /// EVO/NEO2
        /// The label of the button (i.e. the text of the button). 
        /// 
        /// The value of this can be up to 60 characters. 
        /// 
        /// NOTE: This field should be set to null, or an empty string, if
        /// the item is one of the image objects.
        /// </param>
        /// <param name="returnItem">
        /// EVO/NEO2
        /// On return, contains details about the item.
        /// </param>
        /// <param name="ip">IP to use during IP communications</param>
        /// <returns>
        /// The operation status
        /// </returns>
        public static RETURN_CODE lcd_addText(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord,
                                        ushort width, ushort height, byte fontID, byte[] color, string label,
                                        ref lcdItem returnItem, string ip)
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
            {
                return RETURN_CODE.IDG_LOCATION_OUT_OF_RANGE;
            }
            return classDict(ip).lcd_addText(screenName, objectName, alignment, xCord, yCord, width, height, fontID,color, label, ref returnItem, ip, comm);
        }

        /// <summary>
        /// Text needs a position and a box inside the screen limits, a three-byte colour and a
        /// non-null label.
        /// </summary>
        private RETURN_CODE lcd_addText(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord,
                                        ushort width, ushort height, byte fontID, byte[] color, string label,
                                        ref lcdItem returnItem, string ip, IDTechComm comm)
        {
            if ((alignment < 1) || (alignment > 5))
            {
                return RETURN_CODE.IDG_INVALID_ALIGN;
            }

            if ((xCord < 0) || (xCord > 464))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }

            if ((yCord < 0) || (yCord > 92))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }

            // Width and height are checked against the same limits as x and y: 0 to 464 and 0 to
            // 92.
            if ((width < 0) || (width > 464))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }

            if ((height < 0) || (height > 92))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }

            if ((fontID < 0) || (fontID > 255))
            {
                return RETURN_CODE.IDG_INVALID_FONT_ID;
            }

            // The colour must have exactly three entries, in red, green, blue order.
            if ((color == null) || (color.Length != 3))
            {
                return RETURN_CODE.IDG_WRONG_COLOR_COUNT;
            }

            // Only null is rejected, so an empty label is still forwarded as a text item.
            if (label == null)
            {
                return RETURN_CODE.IDG_LABEL_WRONG_LENGTH;
            }

            // Item type 0 is used. This is the only wrapper that passes a real width, height, font
            // and colour.
            return classDict(ip).lcd_addItem(screenName, objectName, 0, alignment, xCord, yCord, width, height, fontID, color, label, ref returnItem, null, ip, null, null, comm);
        }

        /// <summary>
        /// Adds an image item to the display. This is only supported on the Tron (Candy) and NEO2 (Rev 2 units only) devices.
        /// </summary>
        /// <param name="screenName">
        /// EVO/NEO2
        /// The name of the screen to add the item to.
        /// </param>
        /// <param name="objectName">
        /// EVO/NEO2
        /// The name of the item to be loaded. This name can then be used in calls 
        /// lcd_addTemplateItem() and lcd_setItem(). 
        /// </param>
        /// <param name="alignment">
        /// EVO/NEO2
        /// The type of alignment to be used for the image. 
        /// 
        /// Values:
        /// 1 - Standard
        /// 2 - Left Justified
        /// 3 - Right Justified
        /// 4 - Center Line
        /// 5 - 180 degree rotation
        /// </param>
        /// <param name="xCord">
        /// EVO/NEO2
        /// The x coordinate of the item (horizontal; column). 
        /// 
        /// Values: 0-464
        /// </param>
        /// <param name="yCord">
        /// EVO/NEO2
        /// The y coordinate of the item (vertical; row). 
        /// 
        /// Values: 0-92
        /// </param>
        /// <param name="filename">
        /// EVO/NEO2
        /// The name of the file containing the image data.
        /// 
        /// This can include the path for the file.
        /// 
        /// 0-63 ASCII characters
        /// </param>
        /// <param name="returnItem">
        /// EVO/NEO2
        /// On return, contains details about the item.
        /// </param>
        /// <param name="ip">IP to use during IP communications</param>
        /// <returns>
        /// The operation status
        /// </returns>
        /// <remarks>
        /// This should not be called with NEO2 Rev 1 units since they do not have graphical
        /// displays.
        /// </remarks>
        public static RETURN_CODE lcd_addImage(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord,
                                        string filename, ref lcdItem returnItem, string ip)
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
            {
                return RETURN_CODE.IDG_LOCATION_OUT_OF_RANGE;
            }
            return classDict(ip).lcd_addImage(screenName, objectName, alignment, xCord, yCord, filename, ref returnItem, ip, comm);
        }

        /// <summary>
        /// An image needs a valid alignment, a position on screen and a file name of 1 to 63
        /// characters.
        /// </summary>
        private RETURN_CODE lcd_addImage(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord,
                                        string filename, ref lcdItem returnItem, string ip, IDTechComm comm )
        {

            if ((alignment < 1) || (alignment > 5))
            {
                return RETURN_CODE.IDG_INVALID_ALIGN;
            }

            if ((xCord < 0) || (xCord > 464))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }

            if ((yCord < 0) || (yCord > 92))
            {
                return RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS;
            }

            // The length is counted in .NET characters, not in encoded bytes. So 63 is the largest
            // accepted name and 64 is rejected.
            if ((filename == null) || (filename.Length == 0) || (filename.Length > 63))
            {
                return RETURN_CODE.IDG_INVALID_FILENAME;
            }

            // The file name travels in the label slot, and item type 1 is used.
            return classDict(ip).lcd_addItem(screenName, objectName, 1, alignment, xCord, yCord, 0, 0, 0, null, filename, ref returnItem, null, ip, null, null, comm);
        }

        /// <summary>
        /// Add an item to the LCD - Use this if you know what you are doing, otherwise use one of the other methods.
        /// </summary>
        /// <param name="screenName">
        /// EVO/NEO2
        /// The name of the screen to add the item to.
        /// </param>
        /// <param name="objectName">
        /// EVO/NEO2
        /// The name of the item to be loaded. This name can then be used in calls 
        /// lcd_addTemplateItem() and lcd_setItem(). 
        /// </param>
        /// <param name="type">
        /// EVO/NEO2
        /// The type of item.
        /// 
        /// Values:
        /// 0 - Text
        /// 1 - Image
        /// 2 - Generic Button
        /// 3 - Cancel Button
        /// 4 - Enter Button
        /// 5 - Text only Button
        /// 6 - Animation
        /// 7 - Translucent text
        /// 8 - Rounded button
        /// 9 - Screen region
        /// 10 - QR Code
        /// 11 - Barcode
        /// 12 - LED
        /// 13 - Reflection
        /// 14 - TRSS tractor
        /// 15 - Progress bar
        /// 16 - Clock
        /// 17 - TRSS Signal Strength
        /// 18 - TRSS Battery level
        /// 19 - Internal LED
        /// 20 - Ethernet Status
        /// </param>
        /// <param name="alignment">
        /// EVO/NEO2
        /// The type of alignment to be used for the item. 
        /// 
        /// Values:
        /// 1 - Standard
        /// 2 - Left Justified
        /// 3 - Right Justified
        /// 4 - Center Line
        /// 5 - 180 degree rotation
        /// </param>
        /// <param name="xCord">
        /// EVO/NEO2
        /// The x coordinate of the item (horizontal; column). 
        /// 
        /// Values: 0-464
        /// </param>
        /// <param name="yCord">
        /// EVO/NEO2
        /// The y coordinate of the item (vertical; row). 
        /// 
        /// Values: 0-92
        /// </param>
        /// <param name="width">
        /// EVO/NEO2
        /// The maximum x coordinate of the item (horizontal; column). 
        /// 
        /// Values: 0-464
        /// </param>
        /// <param name="height">
        /// EVO/NEO2
        /// The maximum y coordinate of the item (vertical; row). 
        /// 
        /// Values: 0-92
        /// </param>
        /// <param name="fontID">
        /// EVO/NEO2
        /// The ID number of the font to use. The list of available fonts is hardware specific and
        /// can be obtained from lcd_getFonts().
        /// </param>
        /// <param name="color">
        /// EVO/NEO2
        /// Byte array containing the red, green, and blue values of the item color. (8 bit color value, where
        /// 0 - 255 mapped to 0.0 1.0 in RGB)
        /// </param>
        /// <param name="label">
        /// EVO/NEO2
        /// The label of the button (i.e. the text of the button). 
        /// 
        /// The value of this can be up to 60 characters. 
        /// 
        /// NOTE: This field should be set to null, or an empty string, if
        /// the item is one of the image objects.
        /// </param>
        /// <param name="returnItem">
        /// EVO/NEO2
        /// On return, contains details about the item.
        /// </param>
        /// <param name="callback">
        /// (Required for type GENERIC and TEXT_ONLY; Not allowed for CANCEL and ENTER) 
        /// EVO/NEO2
        /// The callback function name. 
        /// 
        /// Valid values:
        /// NAME() - The callback's name.
        /// NULL or non-existant - Indicates that the button has no function.
        /// </param>
        /// <param name="ip">(Optional) IP to use during IP communications</param>
        /// <param name="callback2">(Optional) Ten-key callback</param>
        /// <param name="LED">(Optional) LED values</param>
        /// <returns>
        /// The operation status
        /// </returns>
        public static RETURN_CODE lcd_addItem(string screenName, string objectName, byte type, byte alignment, ushort xCord, ushort yCord,
                                        ushort width, ushort height, byte fontID, byte[] color, string label, ref lcdItem returnItem,
                                        buttonCallback callback = null,string ip = "", tenKeyCallback callback2 = null, byte[] LED = null)
        {
            // Because ip defaults to "", leaving it out uses IDT_Device._ip. Passing null
            // explicitly skips that substitution.
            if (ip != null)
            {
                if (ip.Length == 0)
                {
                    ip = IDT_Device._ip;
                }
            }
            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.IDG_LOCATION_OUT_OF_RANGE;
            }
            // This entry does no range checks of its own. The arguments go straight to the private
            // overload.
            return classDict(ip).lcd_addItem(screenName, objectName, type, alignment, xCord, yCord, width, height, fontID, color, label, ref returnItem, callback, ip, callback2, LED, comm);
        }
    }
}
