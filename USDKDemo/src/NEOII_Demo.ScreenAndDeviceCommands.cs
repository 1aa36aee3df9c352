/*
 * Holds the screen, file, LED, power, Bluetooth and TransArmor handlers of the demo form. Each
 * handler gathers input from an InputBox prompt or the form's text boxes, checks it locally and
 * makes one SDK call. Most calls go through IDT_NEO2.SharedController and a few through
 * IDT_Device.SharedController. The outcome is written to tbOutput. Every failure branch prints the
 * code in hex with the text from errorCode.getErrorString and then calls
 * checkLastExtendedErrorCode. Most screen and file calls target the address returned by
 * getIPValue.
 */
#pragma warning disable 0219
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IDTechSDK;

namespace USDKDemo
{
	public partial class NEOII_Demo : System.Windows.Forms.Form
	{
      	   /// <summary>
      	   /// Asks for a decimal object ID, then asks the device how many objects carry that ID and
      	   /// on which screens they appear.
      	   /// </summary>
      	   private void queryObjectbyID()
      	   {
      	      string ipVal = getIPValue();
      	      
      	      //Get parameters
      	      string sID = Microsoft.VisualBasic.Interaction.InputBox("Please enter object ID", "Query Object by ID", "", -1, -1);
      	      // InputBox returns an empty string when the user cancels, so this check covers
      	      // Cancel as well as a blank entry.
      	      if (sID.Length == 0)
      	      {
      	          tbOutput.AppendText("No Object ID Specified.  \r\n");
      	          return;
      	      }
      	   
      	      byte objectCount = 0;
      	      List<string> screennames = new List<string>();

			
			  UInt16 objectID = 0;

              try
              {
                 // Convert.ToUInt16 throws on text that is not a number from 0 to 65535, such as
                 // "70000" or "-1", and both cases end in the message below.
                 objectID = Convert.ToUInt16(sID);
			  }
			  catch
			  {			      
      	          tbOutput.AppendText("No Valid Object ID Specified.  \r\n");
      	          return;
			  }
			  
			  
      	      // objectCount and screennames are filled by reference, and they are read only after
      	      // a success code.
      	      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_queryObjectbyID(objectID, ref objectCount, ref screennames, ipVal);
      	      if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {
                   // A success code with a count of zero means the ID exists on no screen.
                   if (objectCount == 0)
                   {
                     tbOutput.AppendText("Object ID: " + sID + " does not exist\r\n");
                     return;
                   }
                   else
                   {
      	               tbOutput.AppendText("Number of Object ID " + sID + " existing: " + objectCount.ToString() + " \r\n");
      	               tbOutput.AppendText("Screens containing Object ID " + sID + ":\r\n");
      	               foreach (string sName in screennames)
      	               {
      	                   tbOutput.AppendText("Screen " + sName + "\r\n");
      	               }
      	           }
      	      }
      	      else
      	      {
      	          // The (ushort) cast keeps only the low 16 bits for the hex, while getErrorString
      	          // decodes the full code. For example, an unnamed code 0x12345 prints as 0x2345,
      	          // followed by "PIN pad asynchronous error, status 0x23, code 0x45".
      	          tbOutput.AppendText("Query Object by ID failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	          checkLastExtendedErrorCode();
      	      }
      	   }



      	   
      	   private void getTracks()
      	   {
      	      int tracks = 0;
      	      string ipVal = getIPValue();      	      
      	      // tracks is filled by reference with the value the SDK returns, and it is printed as
      	      // a plain number.
      	      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.msr_getMSRTrack(ref tracks, ipVal);
    	      if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {   
				 tbOutput.AppendText("Get Track Successful:  " + tracks + "\r\n");
			  }
              else
              {
			     tbOutput.AppendText("Set Track failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	         checkLastExtendedErrorCode();
			  }

               
      	   
      	   }

			private void setBacklight()
		    {
      	      string ipVal = getIPValue();      	      
      	      string sBL = Microsoft.VisualBasic.Interaction.InputBox("Please enter backlight percentage (range 10-100)", "Set Backlight", "", -1, -1);
      	      if (sBL.Length == 0)
      	      {
      	          tbOutput.AppendText("No Value Specified.  \r\n");
      	          return;
      	      }

			  byte bl=0;
              try
              {
                 // Convert.ToByte rejects non-numbers and anything above 255, such as "300". The
                 // range check below then narrows the accepted values to 10 through 100, so "5"
                 // passes here but fails there.
                 bl = Convert.ToByte(sBL);
			  }
			  catch
			  {			      
      	          tbOutput.AppendText("Invalid value specified.  \r\n");
      	          return;
			  }

			  if((bl<10) || (bl>100))
			  {			      
      	          tbOutput.AppendText("Invalid value specified. Must be a value between 10 and 100  \r\n");
      	          return;
			  }

              RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_setBacklight(bl, ipVal);
    	      if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {   
				 tbOutput.AppendText("Set Backlight Successful\r\n");
			  }
              else
              {
			     tbOutput.AppendText("Set Backlight Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	         checkLastExtendedErrorCode();
			  }



            }


			  /// <summary>
			  /// Takes no input beyond the target address. loadScreenInfo and clearScreenInfo below
			  /// follow the same pattern with their own SDK calls.
			  /// </summary>
			  private void storeScreenInfo()
			{
					string ipVal = getIPValue();      	
					RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_storeScreenInfo(ipVal);
				 if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
					{   
					 tbOutput.AppendText("Store Screen Info Successful\r\n");
				  }
				  else
				  {
					 tbOutput.AppendText("Store Screen Info failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
						 checkLastExtendedErrorCode();
				  }



				}

			   private void loadScreenInfo()
				{
				  string ipVal = getIPValue();      	
				  RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_loadScreenInfo(ipVal);
					 if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
				  {   
					 tbOutput.AppendText("Load Screen Info Successful\r\n");
				  }
				  else
				  {
					 tbOutput.AppendText("Load Screen Info failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
						 checkLastExtendedErrorCode();
				  }



				}
				private void clearScreenInfo()
			   {
			      string ipVal = getIPValue();      	
			      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_clearScreenInfo(ipVal);
    	  		  if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {   
					 tbOutput.AppendText("Clear Screen Info Successful\r\n");
				  }
				  else
				  {
					 tbOutput.AppendText("Clear Screen Info failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	         checkLastExtendedErrorCode();
				  }


               
      	   
      	   }
      	   
      	   /// <summary>
      	   /// Lets the user pick a local file, asks for a device directory, and sends the whole
      	   /// file into that directory under its local file name.
      	   /// </summary>
      	   private void TransferFile(object sender, EventArgs e)
		   {
      	      string ipVal = getIPValue();      	      
      	      if (TransferFileDialog.ShowDialog()==DialogResult.OK)
      	      { 
      	          //No checking if file already exists      	            
      	          string name = TransferFileDialog.SafeFileName;
      	          // Cancel returns an empty string, which here means the root directory rather
      	          // than aborting the transfer.
      	          string dirPath = Microsoft.VisualBasic.Interaction.InputBox("Directory (leave blank if root)", "Please Enter Directory Name", "", -1, -1);
      	          if (dirPath == null)
      	          {
                      dirPath = "";
                  }
                  
                  // Joins the directory and the name with one slash. "logs" and "a.bin" give
                  // "logs/a.bin", "logs/" is kept as it is, and a blank directory gives just
                  // "a.bin".
                  if ((dirPath.Length > 0) && (!dirPath.EndsWith("/")))
                  {
      	              dirPath+="/";
      	          }
      	          
      	          // The entire file is read into memory before the call.
      	          byte[] data = System.IO.File.ReadAllBytes(TransferFileDialog.FileName);
      	          RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_transferFile(dirPath + name, data, ipVal);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     // A success code is reported as the transfer having started.
				     tbOutput.AppendText("Starting File Transfer...\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("File Transfer Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }
				  
				  

                   
              }            
      	   }
      	   
      	   
      	   //Delete File or directory
      	   private void btnDeleteFile(object sender, EventArgs e)
		   {
      	      string ipVal = getIPValue();      	      
      	      string delFile = Microsoft.VisualBasic.Interaction.InputBox("Please Enter File To Delete", "Delete File/Directory", "", -1, -1);
      	      // The entered path is passed on unchanged, and a cancelled or empty prompt returns
      	      // without writing any output.
      	      if (delFile == null || delFile.Length==0)
      	      {
      	          return;
      	      }
      	      
      	      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_deleteFile(delFile, ipVal);
    	      if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {   
				     tbOutput.AppendText("Delete File/Directory successful\r\n");
			  }
              else
              {
			     tbOutput.AppendText("Delete File/Directory failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	         checkLastExtendedErrorCode();
			  }

		   }




	   
      	   private void btnUpdateFirmwareIDG_Click(object sender, EventArgs e)
		   {
      	      openFW.Filter = "NEO FW Text Files|*.txt";

			  // Chooses the file filter by device: .txt files by default, and .fm files when the
			  // protocol is the encrypted one or the device is an Augusta EVO.
			  if ((IDT_Device._protocolType == DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_Type_Encrypted) ||  (IDT_Device._deviceType == IDT_DEVICE_Types.IDT_DEVICE_AUGUSTA_EVO))
              {
      	         //FW filer for ENC 
      	         openFW.Filter = "FW Files|*.fm";
			  }
              
      	    
      	      
      	      if (openFW.ShowDialog()==DialogResult.OK)
      	      { 
      	          byte[] firmware = System.IO.File.ReadAllBytes(openFW.FileName);      	    
      	          // The whole image is read into memory and sent through
      	          // IDT_Device.SharedController with an empty address string, not the value of
      	          // getIPValue.
      	          RETURN_CODE rt = IDT_Device.SharedController.device_updateDeviceFirmware(firmware, "");
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Firmware Update Started...\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Firmware Update Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }

        	   }


			  
			  
		   }
      
      	   
      	   
      	   private void btnEnablePassthrough_Click(object sender, EventArgs e)
		   {
			      // The enable and disable handlers differ only in the flag passed to
			      // device_enablePassThrough.
			      bool passThrough = true;

			      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_enablePassThrough(passThrough);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Enable Passthrough Successful\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Enable Passthrough failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }


		   }

		   private void btnDisablePassthrough_Click(object sender, EventArgs e)
		   {
			      bool passThrough = false;

			      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_enablePassThrough(passThrough);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Disable Passthrough Successful\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Disable Passthrough failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }


		   }
      	   /// <summary>
      	   /// The LED and buzzer handlers from here through buzzerOnOff pass no address to the SDK.
      	   /// </summary>
      	   private void disBlueLED()
		   {
			      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_disBlueLED();
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Disable Blue LED Sequence Successful\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Disable Blue LED Sequence Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }


		   }

      	   private void enaBlueLED()
		   {
				  // The sample sequence is passed as the dialog title, and the default answer is
				  // empty. Cancel therefore gives a zero-length string, which fails the check
				  // below.
				  string ledValue = Microsoft.VisualBasic.Interaction.InputBox("Please input Blue LED sequence", "000000000150", "", -1, -1);
				  // Only the character count is checked, and it must be 6 to 42. Odd lengths and
				  // non-hex characters are left to Common.getByteArray.
				  if ((ledValue.Length< 6) || (ledValue.Length > 42))
				  {
			      tbOutput.AppendText("Input Is Not valid(Input length should be between 4 to 25 bytes length).  \r\n");
      	          return;
      	      
				  }

    	
		       // Convert Hex string value into Byte
			   byte[] blueSeq = IDTechSDK.Common.getByteArray(ledValue);
			   RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_enaBlueLED(blueSeq);

    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Enable Blue LED Sequence Successful  \r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Enable Blue LED Sequence Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }


		   }

      	   private void onYellowLED()
		   {
			      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_onYellowLED();
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Turn On Yellow LED Successful\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Turn On Yellow LED Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }


		   }
      	   
      	   private void offYellowLED()
		   {
			      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_offYellowLED();
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Turn Off Yellow LED Successful\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Turn Off Yellow LED Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }


		   }
      	   


      	   private void buzzerOnOff()
		   {
			      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_buzzerOnOff();
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Buzzer On/Off Successful\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Buzzer On/Off Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }


		   }
	   private void getLightSensorVal()
		   {
		      UInt16 SensorVal=0;
			      // Passes an empty address string; the sensor reading comes back by reference as
			      // an unsigned 16-bit number.
			      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_getLightSensorVal(ref SensorVal, "");
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Get Light Sensor Value: " + SensorVal +"\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Get Light Sensor Value Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }


		   }

		   /// <summary>
		   /// Asks for the hour and then the minute of the daily self-check, with defaults of 23
		   /// and 59.
		   /// </summary>
		   private void setSelfCheckTime()
		   {
      	      		string ipVal = getIPValue();
					
					//Hours
					string sHrsCheckTime = Microsoft.VisualBasic.Interaction.InputBox("Please set a specific hours for 24hrs self-check", "hours", "23", -1, -1);					
					
					// Cancel or a blank entry at either prompt returns silently, with nothing
					// written to tbOutput.
					if(sHrsCheckTime.Length == 0)
				    {
      					return;
      	      		}

					//Minutes
					string sMinCheckTime = Microsoft.VisualBasic.Interaction.InputBox("Please set a specific minutes for 24hrs self-check", "minutes", "59", -1, -1);					
					if(sMinCheckTime.Length == 0)
				    {
      					return;
      	      		}
			
					// These try blocks only test that each text converts to a byte, and the values
					// are converted again for the call. Any number from 0 to 255 passes, such as
					// an hour of "25", while "256" or "ab" makes the method return silently.
					try
					{
					   Convert.ToByte(sHrsCheckTime);
					}
					catch
					{			      
						
      					return;
					}
					try
					{
						Convert.ToByte(sMinCheckTime);
					}
					catch
					{			      
      					return;
					}

			      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_setSelfCheckTime(Convert.ToByte(sHrsCheckTime),
																								   Convert.ToByte(sMinCheckTime),
																								   ipVal);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Set Self-Check Time Successful\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Set Self-Check Time Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }


		   }

      	   
      	   
      	   
      	   private void lowPowerMode()
		   {
      	      // Both prompts default to YES, and an empty answer, including Cancel, stops with a
      	      // message.
      	      string StopMode = Microsoft.VisualBasic.Interaction.InputBox("Stop Mode?  Enter YES for Stop Mode, or NO for Sleep Mode", "Low Power Mode", "YES", -1, -1);
      	      if (StopMode.Length == 0)
      	      {
      	          tbOutput.AppendText("No response specified.  \r\n");
      	          return;
      	      }
      	      string swipeWake = Microsoft.VisualBasic.Interaction.InputBox("Wake On Transaction?  Enter YES to wake from swipe/tap, or NO to ignore swipe/tap", "Wake Mode", "YES", -1, -1);
      	      if (swipeWake.Length == 0)
      	      {
      	          tbOutput.AppendText("No response specified.  \r\n");
      	          return;
      	      }

      	      bool bStopMode=false;
			      // Any letter case of YES counts, such as "yes". Every other answer, including
			      // "Y", leaves the flag false, which is the sleep-mode and no-wake choice in the
			      // prompts.
			      if(StopMode.ToUpper().Equals("YES"))
			      {
			  bStopMode=true;
					}

			     bool bswipeWake=false;
			     if(swipeWake.ToUpper().Equals("YES"))
			     {
			  bswipeWake=true;
					}

      	      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_lowPowerMode(bStopMode, bswipeWake);
    	          
				  if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Low Power Mode Successful.\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Low Power Mode failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }
      	   }
      	   
      	   private void resetBLEPassword()
		   {
      	       string response = Microsoft.VisualBasic.Interaction.InputBox("Reset BLE Password to 123456?", "Please Confirm with YES", "YES", -1, -1);
      	       // Unlike in lowPowerMode, this comparison is case-sensitive. Only an exact "YES"
      	       // proceeds, so "yes" or Cancel prints the cancel message.
      	       if (!response.Equals("YES"))
      	       {
      	           tbOutput.AppendText("PW Reset Cancelled.  \r\n");
      	           return;
      	       }

      	   
      	      // Null is passed for the name, the current password and the new password, the three
      	      // slots that setBLEParameters fills. The prompt above presents this as a reset to
      	      // 123456.
      	      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.config_setBluetoothParameters(null,null,null);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("PW Reset Successful\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("PW Reset failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }


		   }
		   
		   
		   private void addEthernet()
		   {
      	      // Requires non-empty screen, alignment, x and y boxes. In the call below, alignment
      	      // must convert to a byte, and x and y must each convert to a UInt16.
      	      if ((screenIDT.Text.Length == 0 || (alignmentT.Text.Length == 0) || (xt.Text.Length == 0) || (yt.Text.Length == 0)))
      	      {
      	          tbOutput.AppendText("Parameters not valid.\r\n");
      	          return;
      	      }

      	      
      	      IDTechSDK.lcdItem item=null;
      	      string ipVal = getIPValue();
      	      // This call goes through IDT_Device.SharedController, while addLED uses
      	      // IDT_NEO2.SharedController.
      	      RETURN_CODE rt = IDTechSDK.IDT_Device.SharedController.lcd_addEthernet(screenIDT.Text, objectIDt.Text, Convert.ToByte(alignmentT.Text), 
										Convert.ToUInt16(xt.Text), Convert.ToUInt16(yt.Text), ref item, ipVal);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Add Ethernet successful. \r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Add Ethernet  10-Key failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }
      	   }	   

      	   
      	   private void cloneScreen()
      	   {
      	      string ipVal = getIPValue();

      	      // Both prompts default to "0", and an empty answer, including Cancel, stops with a
      	      // message.
      	      string existingScreen = Microsoft.VisualBasic.Interaction.InputBox("Please enter existing screen name to clone.", "Clone Screen", "0", -1, -1);
      	      if (existingScreen.Length == 0)
      	      {
      	          tbOutput.AppendText("No Screen Name Specified.  \r\n");
      	          return;
      	      }

      	      string newScreen = Microsoft.VisualBasic.Interaction.InputBox("Please enter name of clone screen.", "Clone Screen", "0", -1, -1);
      	      if (newScreen.Length == 0)
      	      {
      	          tbOutput.AppendText("No Clone Name Specified.  \r\n");
      	          return;
      	      }
      	      
              UInt16 screenID = 0;
              // screenID receives by reference the ID that the device gives the clone, and it is
              // printed on success.
              RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_cloneScreen(existingScreen, newScreen, ref screenID, ipVal);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {   
				     tbOutput.AppendText("Clone Screen Successful.  Screen ID: " + screenID + "\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Clone Screen failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }
      	   
      	   }
      	   


		   private void addLED()
		   {
      	      // The LED box must hold exactly 8 characters. The other boxes only need to be
      	      // non-empty, and their numeric text is converted in the call.
      	      if ((screenIDT.Text.Length == 0) || (objectIDt.Text.Length == 0) || (alignmentT.Text.Length == 0) || xt.Text.Length == 0 || (yt.Text.Length == 0) || (ledt.Text.Length != 8))
      	      {
      	          tbOutput.AppendText("Parameters not valid.\r\n");
      	          return;
      	      }

      	      string ipVal = getIPValue();
      	      
      	      // Created here because its screenID and objectID are read after a successful call.
      	      IDTechSDK.lcdItem item = new IDTechSDK.lcdItem();
      	      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_addLED(screenIDT.Text, objectIDt.Text, Convert.ToByte(alignmentT.Text), 
										Convert.ToUInt16(xt.Text), Convert.ToUInt16(yt.Text), ref item, IDTechSDK.Common.getByteArray(ledt.Text), ipVal);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Create LED successful.  Assigned Screen: " + item.screenID + " / ID: " + item.objectID + "\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Create  LED failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }
      	   
      	    	   
      	   }
      	   
      	   	   
      	   private void setEncryption()
      	   {
      	      string certificate = Microsoft.VisualBasic.Interaction.InputBox("Please enter TransArmor PEM certificate.", 
					"Set TransArmor Encryption", "", -1, -1);
      	      if (certificate.Length == 0)
      	      {
      	          tbOutput.AppendText("No certificate entered.  \r\n");
      	          return;
      	      }
      	      
      	      // A PEM block begins with dashes, as in "-----BEGIN CERTIFICATE-----". Anything else
      	      // is refused before it reaches the device.
      	      if (!certificate.StartsWith("-"))
      	      {
      	           tbOutput.AppendText("Certificate data must start with dash character \"-\".  \r\n");
      	          return;
      	      }
      	      
      	      // ASCII encoding turns any non-ASCII character into '?', so the certificate must be
      	      // plain ASCII text.
      	      byte[] cert = System.Text.Encoding.ASCII.GetBytes(certificate);
      	      
			  // Sent through IDT_Device.SharedController with no address argument.
			  RETURN_CODE rt = IDT_Device.SharedController.device_setTransArmorEncryption(cert);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {   
				     tbOutput.AppendText("Set TransArmor Encryption Successful.\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Set TransArmor Encryption failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }	      	   
      	   }


      	   private void setTID()
      	   {
      	      string sTID = Microsoft.VisualBasic.Interaction.InputBox("Please enter TransArmor ID to set.", 
					"Set TransArmor ID", "00000000", -1, -1);
      	      // Only the length is checked: "1234567A" passes, while "1234" or a cancelled, empty
      	      // prompt does not.
      	      if (sTID.Length != 8)
      	      {
      	          tbOutput.AppendText("TID must be 8 digits.  \r\n");
      	          return;
      	      }
      	      
			  RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_setTransArmorID(sTID);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {   
				     tbOutput.AppendText("Set TransArmor ID Successful.\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Set TransArmor ID failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }	      	   

      	   }


      	   private void getTID()
      	   {	      	      
      	      // Starts as null and is set by reference, and it is printed only on success.
      	      string sTID = null;
			  RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.device_getTransArmorID(ref sTID);
    	      if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {   
				     tbOutput.AppendText("Get TransArmor ID Successful. ID: " + sTID + "\r\n");
			  }
              else
              {
			     tbOutput.AppendText("Get TransArmor ID failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	         checkLastExtendedErrorCode();
			  }	      	   

      	   }
      	   
      	   private void getActiveScreen()
      	   {
      	      string ipVal = getIPValue();      	      
      	      string scrName = "";
			  // scrName starts empty and is replaced by reference with the name the device
			  // reports.
			  RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_getActiveScreen(ref scrName, ipVal);
    	      if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {   
				     tbOutput.AppendText("Get Active Screen Successful.  Screen Name: " + scrName + "\r\n");
			  }
              else
              {
			     tbOutput.AppendText("Get Active Screen failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	         checkLastExtendedErrorCode();
			  }
      	   }
      	   
      	   private void destroyScreen()
      	   {
      	      string ipVal = getIPValue();      	      
      	      
      	      string scrName = Microsoft.VisualBasic.Interaction.InputBox("Please enter Screen name to Destroy.", "Destroy Screen", "0", -1, -1);
      	      if (scrName.Length == 0)
      	      {
      	          tbOutput.AppendText("No screen specified.  \r\n");
      	          return;
      	      }

			  // The name is passed unchanged through IDT_Device.SharedController. The prompt's
			  // default of "0" is sent as a name if the user accepts it.
			  RETURN_CODE rt = IDT_Device.SharedController.lcd_destroyScreen(scrName, ipVal);
    	      if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {   
				     tbOutput.AppendText("Destroy Screen Successful.\r\n");
			  }
              else
              {
			     tbOutput.AppendText("Destroy Screen failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	         checkLastExtendedErrorCode();
			  }
      	   }
      	   
      	   private void createScreen()
      	   {
      	      string ipVal = getIPValue();      	      
      	      // Receives by reference the ID that the device assigns to the new screen.
      	      UInt16 screenID = 0;
      	      string scrName = Microsoft.VisualBasic.Interaction.InputBox("Please enter screen name for screen.", "Create Screen", "", -1, -1);
      	      if (scrName.Length == 0)
      	      {
      	          tbOutput.AppendText("No screen name specified.  \r\n");
      	          return;
      	      }

			  RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_createScreen(scrName, ref screenID, ipVal);
    	      if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	      {   
				     tbOutput.AppendText("Create Screen Successful.  Screen ID: " + screenID + "\r\n");
			  }
              else
              {
			     tbOutput.AppendText("Create Screen failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	         checkLastExtendedErrorCode();
			  }
      	   }
      	   
      	   
      	   
      
			private void setBLEParameters()
			{

				// ledValue holds the discoverable name here, and it only has to be non-empty.
				string ledValue = Microsoft.VisualBasic.Interaction.InputBox("Please enter name for BLE to discover.", "Enter name", "", -1, -1);
				if (ledValue.Length== 0)
				{
					tbOutput.AppendText("No name specified.  \r\n");
					return;
      	      
				}

				string password = Microsoft.VisualBasic.Interaction.InputBox("Please enter the current BLE password (6 digits).", "Enter Current Password", "", -1, -1);
				// Both passwords must be exactly 6 characters. Digits are not checked, so "abcdef"
				// passes.
				if (password.Length!= 6)
				{
					tbOutput.AppendText("No 6 digit Password specified.  \r\n");
					return;
      	      
				}

				string newPassword = Microsoft.VisualBasic.Interaction.InputBox("Please enter the new BLE password (6 digits).", "Enter new Password", "", -1, -1);
				if (newPassword.Length!= 6)
				{
					tbOutput.AppendText("No 6 digit Password specified.  \r\n");
					return;
      	      
				}

				
				// The arguments go in the order name, current password, new password, the same
				// slots that resetBLEPassword fills with null.
				RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.config_setBluetoothParameters(ledValue, password, newPassword);
				if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
				{   
					tbOutput.AppendText("Set BLE Name Successful\r\n");
				}
				else
				{
					tbOutput.AppendText("Set BLE Name failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
					checkLastExtendedErrorCode();
				}


			}
   
     	   	   
      	   private void updateTextPosition()
      	   {
      	      // The new coordinates come from newxt and newyt, not from the xt and yt boxes that
      	      // addLED and addEthernet read.
      	      if ((screenIDT.Text.Length == 0) || (objectIDt.Text.Length == 0) || (alignmentT.Text.Length == 0) || (newxt.Text.Length == 0) || (newyt.Text.Length == 0))
      	      {
      	          tbOutput.AppendText("Parameters not valid.\r\n");
      	          return;
      	      }

      	      string ipVal = getIPValue();
      	   

			  RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_updatePosition(screenIDT.Text, objectIDt.Text, Convert.ToByte(alignmentT.Text), 
										Convert.ToUInt16(newxt.Text), Convert.ToUInt16(newyt.Text), ipVal);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Update Position Successful.\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Update Position Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }
      	   }
      	   
      	   
      	   private void updateTextColor()
      	   {
      	      if ((screenIDT.Text.Length == 0) || (objectIDt.Text.Length == 0) || (colort.Text.Length == 0))
      	      {
      	          tbOutput.AppendText("Parameters not valid.\r\n");
      	          return;
      	      }
      	   
      	      string ipVal = getIPValue();
      	      // The color box text is converted with Common.getByteArray and passed on without a
      	      // length check, unlike the 8-character LED box in addLED.
      	      RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_updateColor(screenIDT.Text, objectIDt.Text, IDTechSDK.Common.getByteArray(colort.Text), ipVal);
    	    if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	    {   
				     tbOutput.AppendText("Update Color Successful.\r\n");
			   }
               else
               {
			         tbOutput.AppendText("Update Color Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	         checkLastExtendedErrorCode();
				}
      	   }
      	   
      	   private void updateTextLabel()
      	   {
      	      // The label text is sent as typed, and only emptiness is checked.
      	      if ((screenIDT.Text.Length == 0) || (objectIDt.Text.Length == 0) || (labelt.Text.Length == 0))
      	      {
      	          tbOutput.AppendText("Parameters not valid.\r\n");
      	          return;
      	      }

      	      string ipVal = getIPValue();
      	   

			  RETURN_CODE rt = IDTechSDK.IDT_NEO2.SharedController.lcd_updateLabel(screenIDT.Text, objectIDt.Text, labelt.Text, ipVal);
    	          if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
      	          {   
				     tbOutput.AppendText("Update Label successful.\r\n");
			      }
                  else
                  {
			         tbOutput.AppendText("Update Label failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
      	             checkLastExtendedErrorCode();
				  }

      	   }
		}
		
	}
