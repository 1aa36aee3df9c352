/*
 * Sends camera, QR-scan, audio-stop and screen create/destroy commands to a device and turns its
 * replies into return codes. Each public static method resolves the target address, looks up a
 * communication object for the current device type and connection type, and hands the call to the
 * instance that classDict returns for that address. The instance method builds a command with
 * Common.grsiP2Command, runs it through executeCommand, finds the status byte in the reply, and
 * maps a nonzero status through Common.getIDGError. The start methods set cameraEvent on the comm
 * object after a successful reply, and the stop methods call resetStatus on it.
 */
using System;
using System.Text;
using IDTechSDK;

namespace NEO2_lcd 
{
	partial class IDTech_lcd
	{
		/// <summary>
		/// Sends command 0x02, subcommand 0x02, with no data, and returns the transport result
		/// unless the reply carries a nonzero status.
		/// </summary>
		private RETURN_CODE lcd_stopAudio(string ip, IDTechComm comm)
		{
            byte[] response = new byte[0];

            byte[] command = new byte[0];
            command = Common.grsiP2Command(0x02, 0x02);
            // A built command shorter than four bytes counts as a build failure, and nothing is
            // sent.
            if (command.Length < 4)
                return RETURN_CODE.RETURN_CODE_NG;
            // executeCommand fills response through the ref argument; any result other than
            // DO_SUCCESS is passed straight back to the caller.
            RETURN_CODE rt = comm.executeCommand(command, ref response, false);
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
                return rt;

            // The status byte sits at offset 4 plus this value: 7 by default, or 8 when byte 3 of
            // the reply is 0x00 or 0x02.
            int responsePtr_ = 3;
			if(response.Length >= 4)
			{
				if(response[3] == 0x00 || response[3] == 0x02)	responsePtr_ = 4;
			}

			// A nonzero status becomes a device error code built from reply byte 4 and the byte
			// that follows the status.
			if(response != null && response.Length > 5 && response[4+responsePtr_]!=0x00)
				return Common.getIDGError(response[4], response[5+responsePtr_]);
			return rt;
		}
		public static RETURN_CODE lcd_startScanQR(UInt16 timeout, string ip)
		{
		    // A null address passes through unchanged; only an empty string is replaced by the
		    // current device address in IDT_Device._ip.
		    if(ip != null)
			{
		        if(ip.Length == 0)
		            ip = IDT_Device._ip;
	        }
	        IDT_DEVICE_Types type = IDT_Device.getDeviceType();
	        DEVICE_INTERFACE_Types connType = IDT_Device.getConnectionType();
			IDTechComm comm = Profile.getComm(type, connType, ip);
			// If there is no communication object for this device and connection, no command is
			// sent.
			if(comm == null)
				return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;
			return classDict(ip).lcd_startScanQR(timeout, ip, comm);
		}
		/// <summary>
		/// Starts QR scanning with command 0x0F, subcommand 0x05.
		/// </summary>
		private RETURN_CODE lcd_startScanQR(UInt16 timeout, string ip, IDTechComm comm)
		{
			byte[] parm = new byte[2];
			// The timeout is split high byte first, so 1200 (0x04B0) gives 0x04 then 0xB0.
			parm[0] = (byte)((timeout>>8) & 0xFF);
			parm[1] = (byte)((timeout) & 0xFF);
			byte[] response = parm;

			byte[] command = new byte[0];
			// Below 600 the command goes out with no timeout bytes; from 600 upward, the two bytes
			// are appended as data.
			if(timeout < 600)
			{
				command = Common.grsiP2Command(0x0F, 0x05);
			}
			else
			{
				command = Common.grsiP2Command(0x0F, 0x05, parm);
			}
			if(command.Length < 4)
				return RETURN_CODE.RETURN_CODE_NG;
			RETURN_CODE rt = comm.executeCommand(command, ref response, false);
			if(rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
				return rt;

			int responsePtr_ = 3;
			if(response.Length >= 4)
			{
				if(response[3] == 0x00 || response[3] == 0x02)	responsePtr_ = 4;
			}

			// Status 0x0A is accepted here as well as 0x00, so either one lets the start succeed.
			if(response != null && response.Length > 5 && response[4+responsePtr_]!=0x00 && response[4+responsePtr_]!=0x0A)
				return Common.getIDGError(response[4], response[5+responsePtr_]);
			// This flag is set on the comm object once the device accepts the start; the matching
			// stop method calls resetStatus on the same object.
			comm.cameraEvent = true;
			return rt;
		}
		public static RETURN_CODE lcd_stopScanQR(string ip)
		{
	        if(ip != null)
			{
		        if(ip.Length == 0)
		            ip = IDT_Device._ip;
	        }
	        IDT_DEVICE_Types type = IDT_Device.getDeviceType();
	        DEVICE_INTERFACE_Types connType = IDT_Device.getConnectionType();
			IDTechComm comm = Profile.getComm(type, connType, ip);
			if(comm == null)
				return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;
			return classDict(ip).lcd_stopScanQR(ip, comm);
		}
		/// <summary>
		/// Stops QR scanning with command 0x0F, subcommand 0x06.
		/// </summary>
		private RETURN_CODE lcd_stopScanQR(string ip, IDTechComm comm)
		{
			byte[] response = new byte[0];

			byte[] command = new byte[0];
			command = Common.grsiP2Command(0x0F, 0x06);

			if(command.Length < 4)
				return RETURN_CODE.RETURN_CODE_NG;
			RETURN_CODE rt = comm.executeCommand(command, ref response, false);
			if(rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
				return rt;

			int responsePtr_ = 3;
			if(response.Length >= 4)
			{
				if(response[3] == 0x00 || response[3] == 0x02)	responsePtr_ = 4;
			}

			if(response != null && response.Length > 5 && response[4+responsePtr_]!=0x00)
				return Common.getIDGError(response[4], response[5+responsePtr_]);

			// This runs only when the status byte is zero or the reply is too short to check.
			comm.resetStatus();
			return rt;
		}
		public static RETURN_CODE lcd_startCameraCapture(UInt16 timeout, string ip)
		{
		    if(ip != null)
			{
		        if(ip.Length == 0)
		            ip = IDT_Device._ip;
	        }
	        IDT_DEVICE_Types type = IDT_Device.getDeviceType();
	        DEVICE_INTERFACE_Types connType = IDT_Device.getConnectionType();
			IDTechComm comm = Profile.getComm(type, connType, ip);
			if(comm == null)
				return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;
			return classDict(ip).lcd_startCameraCapture(timeout, ip, comm);
		}
		/// <summary>
		/// Follows the same flow as the QR start, using command 0x10, subcommand 0x0A, and the same
		/// 600 threshold for sending the timeout.
		/// </summary>
		private RETURN_CODE lcd_startCameraCapture(UInt16 timeout, string ip, IDTechComm comm)
		{
			byte[] parm = new byte[2];
			parm[0] = (byte)((timeout>>8) & 0xFF);
			parm[1] = (byte)((timeout) & 0xFF);
			byte[] response = parm;

			byte[] command = new byte[0];
			if(timeout < 600)
			{
				command = Common.grsiP2Command(0x10, 0x0A);
			}
			else
			{
				command = Common.grsiP2Command(0x10, 0x0A, parm);
			}
			if(command.Length < 4)
				return RETURN_CODE.RETURN_CODE_NG;
			RETURN_CODE rt = comm.executeCommand(command, ref response, false);
			if(rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
				return rt;

			int responsePtr_ = 3;
			if(response.Length >= 4)
			{
				if(response[3] == 0x00 || response[3] == 0x02)	responsePtr_ = 4;
			}

			if(response != null && response.Length > 5 && response[4+responsePtr_]!=0x00 && response[4+responsePtr_]!=0x0A)
				return Common.getIDGError(response[4], response[5+responsePtr_]);
			comm.cameraEvent = true;
			return rt;
		}
		public static RETURN_CODE lcd_stopCameraCapture(string ip)
		{
	        if(ip != null)
			{
		        if(ip.Length == 0)
		            ip = IDT_Device._ip;
	        }
	        IDT_DEVICE_Types type = IDT_Device.getDeviceType();
	        DEVICE_INTERFACE_Types connType = IDT_Device.getConnectionType();
			IDTechComm comm = Profile.getComm(type, connType, ip);
			if(comm == null)
				return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;
			return classDict(ip).lcd_stopCameraCapture(ip, comm);
		}
		/// <summary>
		/// Stops camera capture with command 0x10, subcommand 0x0B, then resets the comm status
		/// after a reply with no error status.
		/// </summary>
		private RETURN_CODE lcd_stopCameraCapture(string ip, IDTechComm comm)
		{
			byte[] response = new byte[0];

			byte[] command = new byte[0];
			command = Common.grsiP2Command(0x10, 0x0B);

			if(command.Length < 4)
				return RETURN_CODE.RETURN_CODE_NG;
			RETURN_CODE rt = comm.executeCommand(command, ref response, false);
			if(rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
				return rt;

			int responsePtr_ = 3;
			if(response.Length >= 4)
			{
				if(response[3] == 0x00 || response[3] == 0x02)	responsePtr_ = 4;
			}

			if(response != null && response.Length > 5 && response[4+responsePtr_]!=0x00)
				return Common.getIDGError(response[4], response[5+responsePtr_]);

			comm.resetStatus();
			return rt;
		}
		/// <summary>
		/// Builds a zero-terminated ASCII byte array: "Main" gives its four character bytes
		/// followed by 0x00, five bytes in all. Encoding.ASCII writes characters outside ASCII as
		/// '?'.
		/// </summary>
		private static byte[] convertCString(string str)
		{
			byte[] tmp = Encoding.ASCII.GetBytes(str);
			byte[] ret = new byte[tmp.Length+1];
			Array.Copy(tmp, ret, tmp.Length);
			ret[ret.Length-1] = 0x00;
			return ret;
		}
		public static RETURN_CODE lcd_createScreen(String screenName, ref UInt16 screenID, string ip)
		{
		    if(ip != null)
			{
		        if(ip.Length == 0)
		            ip = IDT_Device._ip;
	        }
	        IDT_DEVICE_Types type = IDT_Device.getDeviceType();
	        DEVICE_INTERFACE_Types connType = IDT_Device.getConnectionType();
			IDTechComm comm = Profile.getComm(type, connType, ip);
			if(comm == null)
				return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;
			return classDict(ip).lcd_createScreen(screenName, ref screenID, ip, comm);
		}
		/// <summary>
		/// Sends command 0x10, subcommand 0x00, with the zero-terminated screen name and reads the
		/// new screen ID from the reply.
		/// </summary>
		private RETURN_CODE lcd_createScreen(String screenName, ref UInt16 screenID, string ip, IDTechComm comm)
		{
			byte[] response = new byte[0];

			byte[] command = new byte[0];
			command = Common.grsiP2Command(0x10, 0x00, convertCString(screenName));

			if(command.Length < 4)
				return RETURN_CODE.RETURN_CODE_NG;
			RETURN_CODE rt = comm.executeCommand(command, ref response, false);
			if(rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
				return rt;

			int responsePtr_ = 3;
			if(response.Length >= 4)
			{
				if(response[3] == 0x00 || response[3] == 0x02)	responsePtr_ = 4;
			}

			if(response != null && response.Length > 5 && response[4+responsePtr_]!=0x00)
				return Common.getIDGError(response[4], response[5+responsePtr_]);

			// Bytes 4 and 5 form the ID high byte first, so 0x01 and 0x02 give 258. A reply of six
			// bytes or fewer leaves screenID as the caller passed it.
			if(response.Length > 5)
			{
				screenID = (UInt16)(response[4]*256 + response[5]);
			}
			// The result is set to success once the status check passes, whether or not an ID was
			// read.
			rt = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
			return rt;
		}
		public static RETURN_CODE lcd_destroyScreen(String screenName, string ip)
		{
		    if(ip != null)
			{
		        if(ip.Length == 0)
		            ip = IDT_Device._ip;
	        }
	        IDT_DEVICE_Types type = IDT_Device.getDeviceType();
	        DEVICE_INTERFACE_Types connType = IDT_Device.getConnectionType();
			IDTechComm comm = Profile.getComm(type, connType, ip);
			if(comm == null)
				return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;
			return classDict(ip).lcd_destroyScreen(screenName, ip, comm);
		}
		/// <summary>
		/// Removes a screen by name with command 0x10, subcommand 0x02, using the same
		/// zero-terminated encoding as creation.
		/// </summary>
		private RETURN_CODE lcd_destroyScreen(String screenName, string ip, IDTechComm comm)
		{
			byte[] response = new byte[0];

			byte[] command = new byte[0];
			byte[] cStr = convertCString(screenName);

			command = Common.grsiP2Command(0x10, 0x02, cStr);
			if(command.Length < 4)
				return RETURN_CODE.RETURN_CODE_NG;
			RETURN_CODE rt = comm.executeCommand(command, ref response, false);
			if(rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
				return rt;

			int responsePtr_ = 3;
			if(response.Length >= 4)
			{
				if(response[3] == 0x00 || response[3] == 0x02)	responsePtr_ = 4;
			}

			if(response != null && response.Length > 5 && response[4+responsePtr_]!=0x00)
				return Common.getIDGError(response[4], response[5+responsePtr_]);

			rt = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
			return rt;
		}
    }
}
