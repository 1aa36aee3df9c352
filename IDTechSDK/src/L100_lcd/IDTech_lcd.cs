namespace L100_lcd
{
    partial class IDTech_lcd
    {
        /// <summary>
        /// Checks the arguments, sends one command with a 3000 timeout and reads the status from
        /// the response that sendCommand writes back into respBuffer. A nonzero status byte is
        /// turned into an error by getIDGError. Otherwise the result is OK, and identifier is
        /// replaced only when response byte 4 is 0x04.
        /// </summary>
        public static IDTechSDK.RETURN_CODE lcd_displayText(int xCord, int yCord, int xWidth, int yWidth, int font, int style, int displayProp, string text, ref byte[] identifier)
        {
			if(text == null || text.Length<1)
            {
                return IDTechSDK.RETURN_CODE.INVALID;
            }
            if(xCord<0 || yCord < 0 || xWidth <0 || yWidth <0 || font <0 || style <0 || displayProp <0)
            {
                return IDTechSDK.RETURN_CODE.INVALID;
            }
            // Coordinates and sizes must fit in 0x7ff (2047), while font, style and displayProp
            // must fit in one byte (255); for example, an xCord of 2048 returns INVALID before
            // anything is sent.
            if(xCord>0x7ff || yCord >0x7ff || xWidth > 0x7ff || yWidth > 0x7ff || font >0xff || style > 0xff || displayProp >0xff || text.Length >0xffff)
            {
                return IDTechSDK.RETURN_CODE.INVALID;
            }
			
			byte[] respBuffer = new byte[256];
			byte[] sendBuffer;

			sendBuffer = new byte[11];
			if(sendBuffer.Length<1)
				return IDTechSDK.RETURN_CODE.FAILED;
			// Any transport result other than OK is returned to the caller unchanged.
			IDTechSDK.RETURN_CODE err = IDTechSDK.IDTechComm.sendCommand(sendBuffer, ref respBuffer, false, 3000, "");
			if (err != IDTechSDK.RETURN_CODE.OK)
			{
				return err;
			}
			// When respBuffer[1] is 0x00 or 0x01, the status byte is read at index 4 instead of
			// index 2; for example, with respBuffer[1] = 0x01 and respBuffer[4] = 0x04, the method
			// returns getIDGError(0x01, 0x04).
			int statusOffset = 0;
			if (respBuffer.Length > 1)
			{
				if (respBuffer[1] == 0x01 || respBuffer[1] == 0x00)
				{
					statusOffset += 2;
				}
			}			
			if (respBuffer != null && respBuffer.Length > (2+statusOffset) && respBuffer[2 + statusOffset] != 0x00)
				return IDTechSDK.Common.getIDGError(respBuffer[1],respBuffer[2 + statusOffset]);
			err = IDTechSDK.RETURN_CODE.OK;
			// This branch can fill identifier only when statusOffset is 0 and byte 2 is zero,
			// because with statusOffset 2 a 0x04 at index 4 has already returned an error; when it
			// is not taken, the caller's array is left as it was.
			if(respBuffer.Length>4 && respBuffer[4]==0x04)
			{
				identifier = new byte[4] { respBuffer[5], respBuffer[6], respBuffer[7], respBuffer[8] };
			}			
			return err;			
		}		        

        /// <summary>
        /// Evens out the colour arrays, then validates, sends and parses the response in the same
        /// way as lcd_displayText.
        /// </summary>
        public static IDTechSDK.RETURN_CODE lcd_displayButton(int xCord, int yCord, int xWidth, int yWidth, int font, int style, int displayProp, string text, ref byte[] identifier, byte[] foreRGB, byte[] backRGB)
        {
            // A foreRGB that is not exactly 3 bytes is dropped.
            if(foreRGB !=null)
            {
                if(foreRGB.Length!=3)
                {
                    foreRGB = null;
                }
            }
            // A backRGB that is not 3 bytes clears foreRGB, and the pairing step below then clears
            // backRGB as well.
            if (backRGB != null)
            {
                if (backRGB.Length != 3)
                {
                    foreRGB = null;
                }
            }
            // These two checks keep the colours only as a pair: either both arrays stay non-null
            // or both become null.
            if (foreRGB!=null && backRGB==null)
            {
                foreRGB = null;
            }
            if (foreRGB==null && backRGB!=null)
            {
                backRGB=null;
            }
			if(text == null || text.Length<1)
            {
                return IDTechSDK.RETURN_CODE.INVALID;
            }
            if(xCord<0 || yCord < 0 || xWidth <0 || yWidth <0 || font <0 || style <0 || displayProp <0)
            {
                return IDTechSDK.RETURN_CODE.INVALID;
            }
            if (xCord > 0x7ff || yCord > 0x7ff || xWidth > 0x7ff || yWidth > 0x7ff || font > 0xff || style > 0xff || displayProp > 0xff || text.Length > 0xffff)
            {
                return IDTechSDK.RETURN_CODE.INVALID;
            }	
			byte[] respBuffer = new byte[256];
			byte[] sendBuffer;
			sendBuffer = new byte[11];
			if(sendBuffer.Length<1)
				return IDTechSDK.RETURN_CODE.FAILED;
			IDTechSDK.RETURN_CODE err = IDTechSDK.IDTechComm.sendCommand(sendBuffer, ref respBuffer, false, 3000, "");
			if (err != IDTechSDK.RETURN_CODE.OK)
			{
				return err;
			}
			int statusOffset = 0;
			if (respBuffer.Length > 1)
			{
				if (respBuffer[1] == 0x01 || respBuffer[1] == 0x00)
				{
					statusOffset += 2;
				}
			}			
			// The status check matches lcd_displayText, including the offset chosen from
			// respBuffer[1].
			if (respBuffer != null && respBuffer.Length > (2+statusOffset) && respBuffer[2 + statusOffset] != 0x00)
				return IDTechSDK.Common.getIDGError(respBuffer[1],respBuffer[2 + statusOffset]);
			err = IDTechSDK.RETURN_CODE.OK;
			if(respBuffer.Length>4 && respBuffer[4]==0x04)
			{
				identifier = new byte[4] { respBuffer[5], respBuffer[6], respBuffer[7], respBuffer[8] };
			}
			return err;			
		}
        /// <summary>
        /// Sends a 5-byte command and checks its status in the same way as the display methods.
        /// </summary>
        public static IDTechSDK.RETURN_CODE lcd_setForeBackColor(byte[] foreRGB, byte[] backRGB)
        {
            byte[] respBuffer = new byte[256];
			byte[] sendBuffer ;			
			sendBuffer =  new byte[5];
			if(sendBuffer.Length<1)
				return IDTechSDK.RETURN_CODE.FAILED;
			IDTechSDK.RETURN_CODE err = IDTechSDK.IDTechComm.sendCommand(sendBuffer, ref respBuffer, false, 3000, "");
			if (err != IDTechSDK.RETURN_CODE.OK)
			{
				return err;
			}
			int statusOffset = 0;
			if (respBuffer.Length > 1)
			{
				if (respBuffer[1] == 0x01 || respBuffer[1] == 0x00)
				{
					statusOffset += 2;
				}
			}			
			if (respBuffer != null && respBuffer.Length > (2+statusOffset) && respBuffer[2 + statusOffset] != 0x00)
				return IDTechSDK.Common.getIDGError(respBuffer[1],respBuffer[2 + statusOffset]);
			err = IDTechSDK.RETURN_CODE.OK;
			// The return value of lcd_clearDisplay is discarded, so a successful status check
			// above is enough for OK.
			lcd_clearDisplay(0);			
			return err;
		}
		/// <summary>
		/// Returns OK unless the transport fails or the response carries a nonzero status byte.
		/// </summary>
		public static IDTechSDK.RETURN_CODE lcd_resetInitialState()
        {
			byte[] respBuffer = new byte[256];
			byte[] sendBuffer ;			
			sendBuffer =  new byte[3];
			if(sendBuffer.Length<1)
				return IDTechSDK.RETURN_CODE.FAILED;
			IDTechSDK.RETURN_CODE err = IDTechSDK.IDTechComm.sendCommand(sendBuffer, ref respBuffer, false, 3000, "");
			if (err != IDTechSDK.RETURN_CODE.OK)
			{
				return err;
			}
			int statusOffset = 0;
			if (respBuffer.Length > 1)
			{
				if (respBuffer[1] == 0x01 || respBuffer[1] == 0x00)
				{
					statusOffset += 2;
				}
			}			
			if (respBuffer != null && respBuffer.Length > (2+statusOffset) && respBuffer[2 + statusOffset] != 0x00)
				return IDTechSDK.Common.getIDGError(respBuffer[1],respBuffer[2 + statusOffset]);
			err = IDTechSDK.RETURN_CODE.OK;			
			return err;
		}
        public static IDTechSDK.RETURN_CODE lcd_clearDisplay(int lineNumber)
        {
			byte[] respBuffer = new byte[256];
			byte[] sendBuffer ;
			// The static clearFlag is set false before the send, so the retries below run only if
			// it is true after this call's send; it is set false again afterwards.
			clearFlag = false;
			if(lineNumber<0 || lineNumber>4)
			{				
				return IDTechSDK.RETURN_CODE.FAILED;
			}
			lineNumber = lineNumber-1;
			sendBuffer = IDTechSDK.Common.getByteArray("700001"+lineNumber.ToString("D2"));
			if(sendBuffer.Length<1)
				return IDTechSDK.RETURN_CODE.FAILED;
			IDTechSDK.RETURN_CODE err = IDTechSDK.IDTechComm.sendCommand(sendBuffer, ref respBuffer, false, "");
			// Up to three more sendCommand calls with a null command follow, each one only while
			// the previous call failed and clearFlag is true.
			if(err != IDTechSDK.RETURN_CODE.OK && clearFlag)
			{
				err = IDTechSDK.IDTechComm.sendCommand((byte[])null, ref respBuffer, false, "");
			}
			if (err != IDTechSDK.RETURN_CODE.OK && clearFlag)
			{
				err = IDTechSDK.IDTechComm.sendCommand((byte[])null, ref respBuffer, false, "");
			}
			if (err != IDTechSDK.RETURN_CODE.OK && clearFlag)
			{
				err = IDTechSDK.IDTechComm.sendCommand((byte[])null, ref respBuffer, false, "");
			}
			// One more null-command call is made when the result is OK but respBuffer[1] is
			// nonzero and clearFlag is still set.
			if(err == IDTechSDK.RETURN_CODE.OK && respBuffer[1]!=0x00 && clearFlag)
			{
				err = IDTechSDK.IDTechComm.sendCommand((byte[])null, ref respBuffer, false, "");
			}
			clearFlag = false;
			if (err != IDTechSDK.RETURN_CODE.OK)
			{
				return err;
			}
			// For a nonzero respBuffer[1], a 5- or 6-byte response with 0x7F at index 2 gives a
			// code built from bytes 3 and 4 (high byte first, so 0x01, 0x02 gives 258). Any other
			// response gives FAILED.
			if (respBuffer[1] != 0x00)
			{
				if (respBuffer.Length == 5 || respBuffer.Length == 6)
				{
					if (respBuffer[2] == 0x7F)
					{
						return (IDTechSDK.RETURN_CODE)((respBuffer[3]<<8) + (respBuffer[4]));
					}
					
				}
				return IDTechSDK.RETURN_CODE.FAILED;
			}
			return err;
		}
        public static IDTechSDK.RETURN_CODE lcd_clearAllLines()
        {
			byte[] respBuffer = new byte[256];
			byte[] sendBuffer ;            
			sendBuffer = IDTechSDK.Common.getByteArray("70000105");
			if(sendBuffer.Length<1)
				return IDTechSDK.RETURN_CODE.FAILED;
			IDTechSDK.RETURN_CODE err = IDTechSDK.IDTechComm.sendCommand(sendBuffer, ref respBuffer, false, "");
			if (err != IDTechSDK.RETURN_CODE.OK)
			{
				return err;
			}
			if (respBuffer[1] != 0x00)
			{
				if (respBuffer.Length == 5 || respBuffer.Length == 6)
				{
					if (respBuffer[2] == 0x7F)
					{
						return (IDTechSDK.RETURN_CODE)((respBuffer[3]<<8) + (respBuffer[4]));
					}
				}
				return IDTechSDK.RETURN_CODE.FAILED;
			}
			return err;
		}
	}
}
