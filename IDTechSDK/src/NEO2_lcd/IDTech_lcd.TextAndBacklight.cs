/*
 * Sends LCD requests to the device: query a screen by ID, query objects by ID, set the backlight
 * and show text. The public static wrappers resolve the ip, where an empty string falls back to
 * IDT_Device._ip, and fetch a connection from Profile.getComm, returning fail when none is found.
 * They then dispatch to the per-ip instance from classDict, which builds the request with
 * Common.grsiP2Command from a mode, a code and a 4-byte payload. The reply goes through a shared
 * status check before any fields are read from it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IDTechSDK;

namespace NEO2_lcd
{
    partial class IDTech_lcd
    {

        /// <summary>
        /// Query the Screen Properties by ScreenID. 
        /// </summary>
        /// <param name="screenID">0-29</param>
        /// <param name="result">0：success，1：Fail</param>
        /// <param name="screenName">the screen name if succeed.</param>
        /// <param name="ip">Connect ip if use IDG ethernet to connect</param>
        /// <param name="comm">IDT device communication,support serial port，IDG Ethernet and USB connect etc.</param>
        /// <returns>RETURN_CODE.RETURN_CODE_DO_SUCCESS(success)</returns>
        private RETURN_CODE lcd_queryScreenbyID(UInt16 screenID, ref byte result, ref string screenName, string ip, IDTechComm comm)
        {
            byte[] sResp = new byte[9999];
            byte[] sCmd = new byte[9999];
            int g_mode = (int)Commands.grsiP2.request;
            int code = (int)Commands.grsiP2CODE._78_Query_Screen_Properties_by_ScreenID;
            // The ID goes big-endian into the first two payload bytes and the last two stay zero,
            // so screenID 0x0102 gives 01 02 00 00.
            byte[] data = new byte[4];
            data[0] = (byte)(screenID >> 8 & 0xff);
            data[1] = (byte)(screenID & 0xff);

            sCmd = Common.grsiP2Command((byte)g_mode, (byte)code, data);

            // A built command shorter than 10 bytes is treated as a build failure, and nothing is
            // sent.
            if (sCmd.Length < 10)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            // The bool argument is true whenever the baud choice is nonzero; any non-success code
            // from the transport is passed straight back to the caller.
            RETURN_CODE returnCode = comm.executeCommand(sCmd, ref sResp, IDT_Device.getBaudChoice() != 0, IDT_Device.getRecvTimeout());

            if (returnCode != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return returnCode;
            }
			
            //查看是否有状态码返回，有就记录，后面要用
            int statusLen = 0;
            // When byte 6 is 0x77 or 0x76, the status byte sits two places later, so the next
            // check reads index 8 instead of index 6.
            if (sResp.Length > 5)
            {
                //含0x77和0x76都包含状态码
                if ((sResp[6] == 0x77 || sResp[6] == 0x76))
                {
                    statusLen = 2;
                }
            }
			
            if (sResp != null && sResp.Length > 6)
            {
                // A nonzero status byte becomes an IDG error built from byte 7 and the byte at 8
                // plus statusLen; with statusLen 2 that is byte 10.
                if (sResp[6 + statusLen] != 0)
                {
                    return Common.getIDGError(sResp[7], sResp[8 + statusLen]);
                }
            }

            if (sResp.Length > 10)
            {
                // If the reply has 10 bytes or fewer, result is not touched and keeps whatever the
                // caller passed in.
                result = sResp[10];
            }

            screenName = "";
            if (sResp.Length > 11)
            {
                // Everything from index 11 to the end of the reply is decoded as UTF-8 into the
                // screen name, so a reply of 11 bytes or fewer leaves it empty.
                byte[] tempdata = new byte[sResp.Length - 11];
                Array.Copy(sResp, 11, tempdata, 0, tempdata.Length);
                screenName = Encoding.UTF8.GetString(tempdata);
            }
            returnCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            return returnCode;
        }

        /// <summary>
        /// Query the properties of one or more objects by ObjectID. 
        /// </summary>
        /// <param name="objectID">0 - 99</param>
        /// <param name="objectNumbers">the number of strings that follow in this response.</param>
        /// <param name="returnItems">the objects property</param>
        /// <param name="ip">Connect ip if use IDG ethernet to connect</param>
        /// <returns>RETURN_CODE.RETURN_CODE_DO_SUCCESS(success)</returns>
        public static RETURN_CODE lcd_queryObjectbyID(UInt16 objectID, ref byte objectNumbers, ref List<string> returnItems, string ip)
        {
            // Only an empty string is replaced with the stored device ip; a null ip stays null and
            // is passed on to Profile.getComm as is.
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
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            // The instance for this ip does the work and reuses the connection already resolved
            // here.
            return classDict(ip).lcd_queryObjectbyID(objectID, ref objectNumbers, ref returnItems, ip, comm);
        }


        private RETURN_CODE lcd_queryObjectbyID(UInt16 objectID, ref byte objectNumbers, ref List<string> returnItems, string ip, IDTechComm comm)
        {
            byte[] sResp = new byte[9999];
            byte[] sCmd = new byte[9999];
            int g_mode = (int)Commands.grsiP2.request;
            int code = (int)Commands.grsiP2CODE._79_Query_Objects_by_ObjectID;
            byte[] data = new byte[4];
            data[0] = (byte)(objectID >> 8 & 0xff);
            data[1] = (byte)(objectID & 0xff);

            sCmd = Common.grsiP2Command((byte)g_mode, (byte)code, data);

            if (sCmd.Length < 10)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE returnCode = comm.executeCommand(sCmd, ref sResp, IDT_Device.getBaudChoice() != 0, IDT_Device.getRecvTimeout());

            if (returnCode != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return returnCode;
            }

            //查看是否有状态码返回，有就记录，后面要用
            int statusLen = 0;
            if (sResp.Length > 5)
            {
                //含0x77和0x76都包含状态码
                if ((sResp[6] == 0x77 || sResp[6] == 0x76))
                {
                    statusLen = 2;
                }
            }

            if (sResp != null && sResp.Length > 6)
            {
                if (sResp[6 + statusLen] != 0)
                {
                    return Common.getIDGError(sResp[7], sResp[8 + statusLen]);
                }
            }

            if (sResp.Length > 9)
            {
                // objectNumbers is only written when byte 9 exists; otherwise the caller's value
                // stays.
                objectNumbers = sResp[9];
            }

            int len = 0;
            if (sResp.Length > 10)
            {
                // The payload length is read big-endian from bytes 9 and 10 and clipped to what
                // the reply holds. For example, bytes 0x00 0x14 give 20, and a 25-byte reply clips
                // this to 14.
                len = sResp[9] * 256 + sResp[10];
                if (len > sResp.Length - 11)
                {
                    len = sResp.Length - 11;
                }
            }
            // The caller's list is always replaced with a new one, so an empty list comes back
            // when no strings are present.
            returnItems = new List<string>();

            if (sResp.Length > 10)
            {
                // Each pass, the inner loop moves i to the next zero byte, the end of the array or
                // 12 plus len. The braced block then copies that span as one string, and i += 1
                // steps past the terminator. Bytes 'A','B',0,'C' with len 4 give "AB" and "C". Two
                // zero bytes in a row add an empty string.
                for (int i = 11; i < 11 + len; i += 1)
                {
                    int startIndex = i;
                    for (; i < sResp.Length && sResp[i] != 0 && i < 12 + len; i++) ;
                    {
                        byte[] tempdata = new byte[i - startIndex];
                        Array.Copy(sResp, startIndex, tempdata, 0, tempdata.Length);
                        string tempstr = Encoding.UTF8.GetString(tempdata);
                        returnItems.Add(tempstr);
                    }
                }
            }

            returnCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            return returnCode;
        }

        /// <summary>
        /// Set the backlight brightness for LCD
        /// </summary>
        /// <param name="backlightVal">0-8</param>
        /// <param name="ip">Connect ip if use IDG ethernet to connect</param>
        /// <returns>RETURN_CODE.RETURN_CODE_DO_SUCCESS(success)</returns>
        public static RETURN_CODE lcd_setBacklight(byte backlightVal, string ip)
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
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            // Dispatches to the per-ip instance, passing the connection resolved above.
            return classDict(ip).lcd_setBacklight(backlightVal, ip, comm);
        }

        private RETURN_CODE lcd_setBacklight(byte backlightVal, string ip, IDTechComm comm)
        {
            byte[] sResp = new byte[9999];
            byte[] sCmd = new byte[9999];
            // The accepted range is 10-100, and values above 100 are rejected before any command
            // is built.
            if (backlightVal > 100)
            {
                return RETURN_CODE.RETURN_CODE_BACKLIGHT_PARAMETER_ERROR;
            }
            //小于最低值默认要调到最低值
            if (backlightVal < 10)
            {
                backlightVal = 10;
            }
            int g_mode = (int)Commands.grsiP2.request;
            int code = (int)Commands.grsiP2CODE._1A_Set_Backlight;
            byte[] data = new byte[4];
            // Only the first payload byte carries the brightness and the other three stay zero, so
            // an input of 5 is sent as 10 and 100 is sent unchanged.
            data[0] = backlightVal;
		
            sCmd = Common.grsiP2Command((byte)g_mode, (byte)code, data);

            if (sCmd.Length < 10)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE returnCode = comm.executeCommand(sCmd, ref sResp, IDT_Device.getBaudChoice() != 0, IDT_Device.getRecvTimeout());

            if (returnCode != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return returnCode;
            }
			
            //查看是否有状态码返回，有就记录，后面要用
            int statusLen = 0;
            if (sResp.Length > 5)
            {
                //含0x77和0x76都包含状态码
                if ((sResp[6] == 0x77 || sResp[6] == 0x76))
                {
                    statusLen = 2;
                }
            }
			
            if (sResp != null && sResp.Length > 6)
            {
                if (sResp[6 + statusLen] != 0)
                {
                    return Common.getIDGError(sResp[7], sResp[8 + statusLen]);
                }
            }
            returnCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            return returnCode;
        }




        /// <summary>
        /// Display text on the LCD display.
        /// </summary>
        /// <param name="xCord">two-byte xCord of the pixel</param>
        /// <param name="yCord">two-byte yCord of the pixel</param>
        /// <param name="xWidth">two-byte of xCord width</param>
        /// <param name="yWidth">two-byte of yCord width</param>
        /// <param name="font">see the define specified in grsi specification</param>
        /// <param name="style">see the define specified in grsi specification</param>
        /// <param name="displayProp">see the define specified in grsi specification</param>
        /// <param name="text">no longer than 34bytes</param>
        /// <param name="identifier">the identifier for this object</param>
        /// <returns>RETURN_CODE.RETURN_CODE_DO_SUCCESS(success)</returns>
        public static RETURN_CODE lcd_displayText(int xCord, int yCord, int xWidth, int yWidth, int font, int style, int displayProp, string text, ref byte[] identifier)
        {
            // Null or empty text is rejected before any range check, so it gets its own return
            // code.
            if (text == null || text.Length < 1)
            {
                return RETURN_CODE.RETURN_CODE_TEXT_STRING_IS_NULL;
            }

            if (xCord < 0 || yCord < 0 || xWidth < 0 || yWidth < 0 || font < 0 || style < 0 || displayProp < 0)
            {
                return RETURN_CODE.RETURN_CODE_DISPLAY_PROPERTIES_IS_LESS_THEN_ZERO;
            }

            // Coordinates and widths must fit in two bytes, while font, style and displayProp must
            // fit in one. The text may have at most 255 characters. A value that is too large
            // returns the same code as a negative value.
            if (xCord > 0xFFFF || yCord > 0xFFFF || xWidth > 0xFFFF || yWidth > 0xFFFF || font > 0xFF ||
                style > 0xFF || displayProp > 0xFF || text.Length > 0xFF)
            {
                return RETURN_CODE.RETURN_CODE_DISPLAY_PROPERTIES_IS_LESS_THEN_ZERO;
            }

            byte[] sResp = new byte[9999];
            byte[] sCmd = new byte[9999];



            if (sCmd.Length < 10)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            // This path uses the static IDTechComm.sendCommand with an empty string as the last
            // argument, instead of a connection from Profile.getComm.
            RETURN_CODE returnCode = IDTechComm.sendCommand(sCmd, ref sResp, IDT_Device.getBaudChoice() != 0, IDT_Device.getRecvTimeout(), "");

            if (returnCode != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return returnCode;
            }

            //查看是否有状态码返回，有就记录，后面要用
            int statusLen = 0;
            if (sResp.Length > 5)
            {
                //含0x77和0x76都包含状态码
                if ((sResp[6] == 0x77 || sResp[6] == 0x76))
                {
                    statusLen = 2;
                }
            }

            if (sResp != null && sResp.Length > 6)
            {
                if (sResp[6 + statusLen] != 0)
                {
                    return Common.getIDGError(sResp[7], sResp[8 + statusLen]);
                }
            }

            returnCode = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            // The identifier is filled only when byte 8 matches the time base data response code;
            // it takes the four bytes at indexes 9 to 12, and otherwise the caller's array is left
            // as passed.
            if (sResp.Length > 9 && sResp[8] == (byte)Commands.grsiP2respCODE._16_Send_Time_Base_Data_Response)
            {
                identifier = new byte[] { sResp[9], sResp[10], sResp[11], sResp[12] };
            }


            return returnCode;
        }

    }
}
