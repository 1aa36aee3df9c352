using System;
using System.Collections.Generic;
using IDTechSDK;

[assembly: A.AssemblyInfoAttribute("A11050C81")]
namespace NEO2_lcd
{
    /// <summary>
    /// Static wrappers, one per screen command. Each sends through IDTechComm.sendCommand and hands
    /// back a RETURN_CODE instead of throwing.
    /// </summary>
    partial class IDTech_lcd
    {
    /// <summary> 
    /// Display an alphanumeric string on the device's LCD.
    /// Function Type: (D) Device required
    /// HID and USB support
    /// </summary>
    /// <param name="lineNumber">Line number to send string to. First Line on LCD is line 0. Second line is line 1.</param>
    /// <param name="message">The message to send to the LCD, non-ASCII characters will be dropped.</param>
    /// <returns>IDTechSDK.RETURN_CODE</returns>
    public static RETURN_CODE lcd_displayMessage(int lineNumber, string message)
    {
        byte[] request = new byte[(IDTechComm.PACKET_LENGTH)];
        byte[] dataBody = new byte[] { };

        //Command specific error checking
        if ((lineNumber < 0) || (lineNumber > 1)) return RETURN_CODE.TRANSACTION_PARAM_INVALID;
        // Both lines take 1 to 32 characters. A null or empty message gets LCD_PARAM_INVALID,
        // while a line number outside 0..1 was already rejected above with
        // TRANSACTION_PARAM_INVALID.
        if ((message == null) || (message.Length == 0) || ((message.Length > 32) && (lineNumber == 0))) return RETURN_CODE.LCD_PARAM_INVALID;
        if ((message == null) || (message.Length == 0) || ((message.Length > 32) && (lineNumber == 1))) return RETURN_CODE.LCD_PARAM_INVALID;

        if (lineNumber == 0)
            dataBody = Common.grsiP2Command(0xE9, 0x80, System.Text.Encoding.ASCII.GetBytes(message));

        if (lineNumber == 1)
            dataBody = Common.grsiP2Command(0xE9, 0xA0, System.Text.Encoding.ASCII.GetBytes(message));

        //Check buffer size to avoid overflows
        if ((dataBody).Length < IDTechComm.MIN_COMMAND_BUFF_SIZE)
            return RETURN_CODE.INTERNAL_ERROR;

        // request is passed by ref, so after this call it holds the device reply, which need not
        // be PACKET_LENGTH long.
        RETURN_CODE rtn = IDTechComm.sendCommand(dataBody, ref request, (IDTechComm.IS_HID != 0), "");
        if (rtn != RETURN_CODE.SUCCESS)
            return rtn;


        // A command-status or interface-status reply carries an extra header, so the status and
        // error bytes sit IDG_HEADER_SZ further in.
        int StartOffset = 0;
        if (request.Length > IDTechComm.MIN_IDG_PACKET_SIZE)
        {
            if ((request[IDTechComm.CTYPE] == IDTechComm.CTYPE_COMMAND_STATUS) || (request[IDTechComm.CTYPE] == IDTechComm.CTYPE_INTERFACE_STATUS))
            {
                StartOffset = IDTechComm.IDG_HEADER_SZ;
            }
        }

        // A reply no longer than MIN_IDG_PACKET_SIZE counts as success. Otherwise a nonzero status
        // byte is handed to getIDGError for mapping.
        if (request != null)
            if ((request.Length > IDTechComm.MIN_IDG_PACKET_SIZE)
                && (request[IDTechComm.STX_ETX + StartOffset] != 0x00))
                return Common.getIDGError(request[IDTechComm.IDTECH_HEADER_LENGTH],
                                          request[IDTechComm.MIN_IDG_PACKET_SIZE + StartOffset]);

        // On success this command reports DO_SUCCESS, not the SUCCESS that sendCommand returned.
        rtn = RETURN_CODE.DO_SUCCESS;
        return rtn;
    }


     /// <summary> 
    ///  Enable/Disable Back light on LCD.
    /// Function Type: (D) Device required
	/// HID and USB support
    /// </summary>
    /// <param name="enable">True to enable back light, False to disable back light.</param>
    /// <returns>IDTechSDK.RETURN_CODE</returns>
    public static RETURN_CODE lcd_enableBacklight(bool enable)
    {
        byte[] request = new byte[(IDTechComm.PACKET_LENGTH)];
        byte[] dataBody = new byte[] { };

        //Command specific error checking
        //no additional error checking needed

        String data = "E9 77";


        dataBody = Common.HexStringToBytes(data);

        // Enabling sends 00 and disabling sends 01.
        if (enable == true) {
            data += " 00";
        } else {
            data += " 01";
        }
        dataBody = Common.HexStringToBytes(data);
        
        //Check buffer size to avoid overflows
        if ((dataBody).Length < IDTechComm.MIN_COMMAND_BUFF_SIZE)
            return RETURN_CODE.INTERNAL_ERROR;

        RETURN_CODE rtn = IDTechComm.sendCommand(dataBody, ref request, (IDTechComm.IS_HID != 0), "");
        if (rtn != RETURN_CODE.SUCCESS)
            return rtn;

        // A nonzero status byte means failure. If the reply is STATUS+4 or STATUS+6 bytes long and
        // echoes 0xE9, the next two bytes form the code high byte first, so 0x12 0x34 gives
        // RETURN_CODE 0x1234. Anything else becomes UNKNOWN_ERROR.
        if (request[IDTECH.STATUS] != 0x00)
        {
            if ((request.Length == (IDTECH.STATUS + 2 + 2))
                  || (request.Length == (IDTECH.STATUS + 2 + 2 + 2)))
            {
                if (request[IDTECH.CODE] == 0xE9)
                    return (RETURN_CODE)((request[IDTECH.CODE + 1] << 8) + request[IDTECH.CODE + 2]);
            }
            return RETURN_CODE.UNKNOWN_ERROR;
        }

        // This returns plain SUCCESS, unlike the DO_SUCCESS of the IDG-style commands.
        return rtn;
    }


         /// <summary> 
    ///  Get backlight status.
    /// Function Type: (D) Device required
	/// HID and USB support
    /// </summary>
    /// <param name="enabled">Will be set to true if back light is enabled and false if disabled. Only valid on RETURN_CODE.DO_SUCCESS</param>
    /// <returns>IDTechSDK.RETURN_CODE</returns>
    public static RETURN_CODE lcd_getBacklightStatus(ref bool enabled)
    {
        byte[] request = new byte[(IDTechComm.PACKET_LENGTH)];
        byte[] dataBody = new byte[] { };

        //Command specific error checking
        //no additional error checking needed

        String data = "E9 78";


        dataBody = Common.HexStringToBytes(data);
        
        //Check buffer size to avoid overflows
        if ((dataBody).Length < IDTechComm.MIN_COMMAND_BUFF_SIZE)
            return RETURN_CODE.INTERNAL_ERROR;

        RETURN_CODE rtn = IDTechComm.sendCommand(dataBody, ref request, (IDTechComm.IS_HID != 0), "");
        if (rtn != RETURN_CODE.SUCCESS)
            return rtn;

        // Same error decoding as lcd_enableBacklight. On any error return, enabled is left as the
        // caller passed it.
        if (request[IDTECH.STATUS] != 0x00)
        {
            if ((request.Length == (IDTECH.STATUS + 2 + 2))
                  || (request.Length == (IDTECH.STATUS + 2 + 2 + 2)))
            {
                if (request[IDTECH.CODE] == 0xE9)
                    return (RETURN_CODE)((request[IDTECH.CODE + 1] << 8) + request[IDTECH.CODE + 2]);
            }
            return RETURN_CODE.UNKNOWN_ERROR;
        }

        // Any nonzero byte at offset 4 reads as backlight on.
        enabled = (request[4] == 0x00 ? false : true);

        return rtn;
    }

    /// <summary> 
    /// Set the background image to an image file stored on the device. Only valid on 
    /// devices with touch overlays and Bitmap support.
    /// Function Type: (D) Device required
	/// HID and USB support
    /// </summary>
    /// <param name="file">Name of the image file to use for defauly background image.</param>
    /// <param name="enable">enable - True to enable background or false to disable back ground.</param>
    /// <returns>IDTechSDK.RETURN_CODE</returns>
    public static RETURN_CODE lcd_setBackgroundImage(string file, bool enable)
    {
        byte[] request = new byte[(IDTechComm.PACKET_LENGTH)];
        byte[] dataBody = new byte[] { };

        //Command specific error checking
        if(enable)
        {
            // The file name is checked only when enabling. It must have 1 to 14 characters.
            if(file == null) return RETURN_CODE.LCD_FILE_NAME_INVALID ;
            if((file.Length == 0) || (file.Length > 14) ) return RETURN_CODE.LCD_FILE_NAME_INVALID ;

            // The name sits as text between the hex tokens, and the ' ' argument tells the encoder
            // how the fields are split.
            dataBody = Common.EncodeStringToBytes("E9 7F " + file + " 01",' ');
        }
        else
        {
            // Disabling sends no file name.
            dataBody = Common.EncodeStringToBytes("E9 7F 01");
        }


        //Check buffer size to avoid overflows
        if ((dataBody).Length < IDTechComm.MIN_COMMAND_BUFF_SIZE)
            return RETURN_CODE.INTERNAL_ERROR;

        RETURN_CODE rtn = IDTechComm.sendCommand(dataBody, ref request, (IDTechComm.IS_HID != 0), "");
        if (rtn != RETURN_CODE.SUCCESS)
            return rtn;


        int StartOffset = 0;
        if (request.Length > IDTechComm.MIN_IDG_PACKET_SIZE)
        {
            if ((request[IDTechComm.CTYPE] == IDTechComm.CTYPE_COMMAND_STATUS) || (request[IDTechComm.CTYPE] == IDTechComm.CTYPE_INTERFACE_STATUS))
            {
                StartOffset = IDTechComm.IDG_HEADER_SZ;
            }
        }

        if (request != null)
            if ((request.Length > IDTechComm.MIN_IDG_PACKET_SIZE)
                && (request[IDTechComm.STX_ETX + StartOffset] != 0x00))
                return Common.getIDGError(request[IDTechComm.IDTECH_HEADER_LENGTH],
                                          request[IDTechComm.MIN_IDG_PACKET_SIZE + StartOffset]);

        rtn = RETURN_CODE.DO_SUCCESS;
        return rtn;
    }


        /// <summary> 
    /// Display an image on the device's LCD. Only valid on devices with Bitmap support.
    /// Function Type: (D) Device required
	/// HID and USB support
    /// </summary>
    /// <param name="file">Name of the image file to display.</param>
    /// <param name="posX">Horizontal position of image to start at.</param>
    /// <param name="posY">Veritcal position of image to start at.</param>
    /// <param name="posMode">Position base: 0x00 Top Left, 0x01 Top Center, 0x02 Top Right, 0x0A Bottom Left, 0x0B Bottom Center, 0x0C Bottom Right, 0x14 Center Left, 0x15 Center Center, 0x16 Center Right, Default 0x00.</param>
    /// <param name="touchEnable">Trigger touch events: true - Enable LCD touch event triggering, false - Disable LCD touch event triggering. Only valid on devices with touch overlays.</param>
    /// <param name="clearScreen">True to clear the screen before drawing the image or false to draw over existing LCD contents.</param>
    /// <returns>IDTechSDK.RETURN_CODE</returns>
    public static RETURN_CODE lcd_setDisplayImage(string file, int posX, int posY, int posMode, bool touchEnable, bool clearScreen)
    {
        byte[] request = new byte[(IDTechComm.PACKET_LENGTH)];
        byte[] dataBody = new byte[] { };

        //Command specific error checking
        if (file == null) return RETURN_CODE.LCD_FILE_NAME_INVALID;
        if (file.Length == 0) return RETURN_CODE.LCD_FILE_NAME_INVALID;

        // Each posMode step adds 0x80. For posMode 0 with clearScreen and touchEnable, option is
        // 0x03. For posMode 1 with neither flag, it is 0x80.
        int option = 0x80 * posMode;
        if (clearScreen) option += 0x02;
        if (touchEnable) option += 0x01;

        string settings = "";
        if (option < 0x10)
        {
            // Written in decimal. Values below 0x10 only come from posMode 0, giving "0" to "3".
            settings = Convert.ToString(option);
        }
        else
        {
            // Only option values 0x10 to 0x15 have a case. Any other value leaves settings empty.
            switch (option - 0x10)
            {
                case (0): settings = "A0"; break;
                case (1): settings = "A1"; break;
                case (2): settings = "A2"; break;
                case (3): settings = "A3"; break;
                case (4): settings = "A4"; break;
                case (5): settings = "A5"; break;
            }
        }

        // Fields are space-separated, with positions in decimal. The trailing space follows the
        // file name in the encoded string.
        dataBody = Common.EncodeStringToBytes("E9 74 " + Convert.ToString(posX)
                   + " " + Convert.ToString(posY)
                   + " " + settings
                   + " " + file + " " ,' ');

        //Check buffer size to avoid overflows
        if ((dataBody).Length < IDTechComm.MIN_COMMAND_BUFF_SIZE)
            return RETURN_CODE.INTERNAL_ERROR;

        RETURN_CODE rtn = IDTechComm.sendCommand(dataBody, ref request, (IDTechComm.IS_HID != 0), "");
        if (rtn != RETURN_CODE.SUCCESS)
            return rtn;


        int StartOffset = 0;
        if (request.Length > IDTechComm.MIN_IDG_PACKET_SIZE)
        {
            if ((request[IDTechComm.CTYPE] == IDTechComm.CTYPE_COMMAND_STATUS) || (request[IDTechComm.CTYPE] == IDTechComm.CTYPE_INTERFACE_STATUS))
            {
                StartOffset = IDTechComm.IDG_HEADER_SZ;
            }
        }

        if (request != null)
            if ((request.Length > IDTechComm.MIN_IDG_PACKET_SIZE)
                && (request[IDTechComm.STX_ETX + StartOffset] != 0x00))
                return Common.getIDGError(request[IDTechComm.IDTECH_HEADER_LENGTH],
                                          request[IDTechComm.MIN_IDG_PACKET_SIZE + StartOffset]);

        rtn = RETURN_CODE.DO_SUCCESS;
        return rtn;
    }


          /// <summary> 
    ///  Start a slideshow of images on the LCD. Function continues until finished unless touchTerminate is set.
    /// Function Type: (D) Device required
	/// HID and USB support
    /// </summary>
    /// <param name="files">List of image files to be displayed separated by semicolon (;).</param>
    /// <param name="posX">Horizontal position of images to start at.</param>
    /// <param name="posY">Veritcal position of images to start at.</param>
    /// <param name="posMode">Position base: 0x00 Top Left, 0x01 Top Center, 0x02 Top Right, 0x0A Bottom Left, 0x0B Bottom Center, 0x0C Bottom Right, 0x14 Center Left, 0x15 Center Center, 0x16 Center Right, Default 0x00.</param>
    /// <param name="touchEnable">Trigger touch events: true - Enable LCD touch event triggering, false - Disable LCD touch event triggering. Only valid on devices with touch overlays.</param>
    /// <param name="recursion">Loop slide show until touchTerminate is true. Only valid on devices with touch overlays.</param>
    /// <param name="touchTerminate">On screen touches terminate the slide show.</param>
    /// <param name="delay">Delay in milli seconds between each image. Minimum delay is 10 millis.</param>
    /// <param name="loops">Number of times to loop slide show. To terminate slideshow the firmware needs to receive either IDG_SYSTEM_TERMINATE_SLIDESHOW or PRT_INT command.</param>
    /// <param name="clearScreen">True to clear the screen before drawing the image or false to draw over existing LCD contents.</param>
    /// <returns>IDTechSDK.RETURN_CODE</returns>
    public static RETURN_CODE lcd_startSlideShow(string files, int posX, int posY, int posMode, bool touchEnable, bool recursion, bool touchTerminate, int delay, int loops, bool clearScreen)
    {
        byte[] request = new byte[(IDTechComm.PACKET_LENGTH)];
        byte[] dataBody = new byte[] { };

        //Command specific error checking
        if (files == null) return RETURN_CODE.LCD_FILE_NAME_INVALID;
        if (files.Length == 0) return RETURN_CODE.LCD_FILE_NAME_INVALID;
        // The accepted range 0x00..0x16 spans every documented position base, including the gaps
        // between them.
        if ((posMode < 0x00) || (posMode > 0x16)) return RETURN_CODE.LCD_PARAM_INVALID;

        // Flag bits are clearScreen 0x04, touchEnable 0x02, recursion 0x08 and touchTerminate
        // 0x10. These differ from lcd_setDisplayImage, which uses 0x02 for clear and 0x01 for
        // touch.
        int option = 0x00;
        if (clearScreen) option += 0x04;
        if (touchEnable) option += 0x02;
        if (recursion) option += 0x08;
        if (touchTerminate) option += 0x10;
        option += 0x80 * posMode;

        // The byte cast keeps only the low 8 bits, so posMode adds 0x80 when odd and nothing when
        // even. For example, posMode 0x15 with clearScreen and touchEnable gives 0xA80 + 0x06 =
        // 0xA86, which is sent as 0x86.
        byte[] hold = new byte[] { (byte)option };
        string settings = Common.getHexStringFromBytes(hold);

        // delay and loops go out in decimal. files is passed unchanged with its ';' separators.
        dataBody = Common.EncodeStringToBytes("E9 75 " + Convert.ToString(posX)
                   + " " + Convert.ToString(posY)
                   + " " + settings
                   + " " + Convert.ToString(delay)
                   + " " + Convert.ToString(loops)
                   + " " + files + " " ,' ');

        //Check buffer size to avoid overflows
        if ((dataBody).Length < IDTechComm.MIN_COMMAND_BUFF_SIZE)
            return RETURN_CODE.INTERNAL_ERROR;

        RETURN_CODE rtn = IDTechComm.sendCommand(dataBody, ref request, (IDTechComm.IS_HID != 0), "");
        if (rtn != RETURN_CODE.SUCCESS)
            return rtn;


        int StartOffset = 0;
        if (request.Length > IDTechComm.MIN_IDG_PACKET_SIZE)
        {
            if ((request[IDTechComm.CTYPE] == IDTechComm.CTYPE_COMMAND_STATUS) || (request[IDTechComm.CTYPE] == IDTechComm.CTYPE_INTERFACE_STATUS))
            {
                StartOffset = IDTechComm.IDG_HEADER_SZ;
            }
        }

        if (request != null)
            if ((request.Length > IDTechComm.MIN_IDG_PACKET_SIZE)
                && (request[IDTechComm.STX_ETX + StartOffset] != 0x00))
                return Common.getIDGError(request[IDTechComm.IDTECH_HEADER_LENGTH],
                                          request[IDTechComm.MIN_IDG_PACKET_SIZE + StartOffset]);

        rtn = RETURN_CODE.DO_SUCCESS;
        return rtn;
    }
    }


}
