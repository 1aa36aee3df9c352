/*
 * Wraps device commands sent through IDTechComm. One reads a version string and one sets a
 * 32-character UID with a session timeout. Both return early on a transport failure or an
 * unexpected reply. The firmware routine splits the loaded firmware file into blocks and stores
 * them in the class fields send, send13, send12 and send15. It then asks the device to enter
 * update mode and starts a background wait of 15 seconds before calling updateFirmwareIDGResume.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using IDTechSDK;

namespace L100_device
{
	internal partial class IDTech_device
	{
		public static RETURN_CODE device_getVersion(byte version, ref string response)
		{
			byte[] reply = new byte[2936];
			byte[] command = new byte[2932];
			if (command.Length < 5)
			{
				return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
			}
			RETURN_CODE returnCode = IDTechComm.sendCommand(command, ref reply, true, "");
			if (returnCode != 0)
			{
				return returnCode;
			}
			if (reply[3] != 1 || reply.Length < 12)
			{
				// Short replies of 7 or 8 bytes carry a status code in their last two bytes, big-endian.
				if (reply.Length == 7 || reply.Length == 8)
				{
					if (reply[reply.Length - 3] == 0)
					{
						return (RETURN_CODE)((reply[reply.Length - 2] << 8) + reply[reply.Length - 1]);
					}
				}
				// A 9-byte reply whose byte 7 is 1 maps its byte 8 into the 2000 range, so 0x05
				// gives code 2005.
				if (reply.Length == 9 && reply[7] == 1)
				{
					return (RETURN_CODE)(2000 + reply[8]);
				}
				return RETURN_CODE.RETURN_CODE_UNKNOWN_ERROR;
			}
			// Everything after the first 10 bytes is the ASCII text, so a 20-byte reply yields a
			// 10-character string.
			byte[] text = new byte[reply.Length - 10];
			for (int i = 0; i < reply.Length - 10; i++)
			{
				text[i] = reply[i + 10];
			}
			response = Encoding.ASCII.GetString(text);
			return returnCode;
		}

		public static RETURN_CODE device_setUID(string UID, int keyType, ref SpectrumInfo info, int sessionTimeout)
		{
			// The UID is taken as it stands and spliced into the hex command, so its length must
			// be exactly 32 characters.
			if (UID.Length != 32)
			{
				return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
			}
			if (keyType < 0 || keyType > 3)
			{
				return RETURN_CODE.RETURN_CODE_DO_NOTHING;
			}
			byte[] reply = new byte[6000];
			byte[] command = new byte[48];
			// The session block is a 3 followed by the timeout, low byte first; a timeout of 300
			// (0x012C) becomes 03 2C 01.
			byte[] session = new byte[3]
			{
				3,
				(byte)(sessionTimeout & 0xFF),
				(byte)((sessionTimeout >> 8) & 0xFF)
			};
			command = Common.getByteArray("[41]" + UID + Common.getHexStringFromBytes(session));
			if (command.Length < 9)
			{
				return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
			}
			RETURN_CODE returnCode = IDTechComm.sendCommand(command, ref reply);
			if (returnCode != 0)
			{
				return returnCode;
			}
			if (reply[3] != 1 || reply.Length < 12)
			{
				if (reply.Length == 7 || reply.Length == 8)
				{
					if (reply[reply.Length - 3] == 0)
					{
						return (RETURN_CODE)((reply[reply.Length - 2] << 8) + reply[reply.Length - 1]);
					}
				}
				return RETURN_CODE.RETURN_CODE_UNKNOWN_ERROR;
			}
			// Only a successful reply fills info and records the UID in IDT_Device.L100_UID, so a
			// failed call leaves the previous UID in place.
			IDT_Device.processSpectrumGUID(reply, ref info);
			IDT_Device.L100_UID = UID;
			return returnCode;
		}

		private static void updateFirmwareIDG()
		{
			IDTechComm idTechComm = IDTechComm.currentComm();
			string ip = IDT_Device._ip;
			int blockCount = 0;
			string source = Encoding.UTF8.GetString(firmwareFile);
			string[] separator = new string[4]
			{
				"\r\n",
				"\r",
				"$",
				"\n"
			};
			// The "$" separator lets several records share one physical line.
			string[] lines = source.Split(separator, StringSplitOptions.None);
			bool dropEvery24thByte = false;
			int lengthOffset = 0;
			foreach (string line in lines)
			{
				if (line.StartsWith("02") || line.StartsWith("03"))
				{
					blockCount += 1;
				}
			}
			// Both flags are set after counting, whatever was found, so every block below is read
			// with byte-skipping and no length offset.
			dropEvery24thByte = true;
			lengthOffset = 0;
			// Lines starting with "02" and "03" are both counted above, so this pass finds
			// nothing new when either kind exists.
			if (blockCount == 0)
			{
				foreach (string line in lines)
				{
					if (line.StartsWith("03"))
					{
						blockCount += 1;
					}
				}
				if (blockCount > 0)
				{
					dropEvery24thByte = true;
					lengthOffset = 0;
				}
			}
			// With no data blocks, the update ends at once and the callback reports an unknown
			// error.
			if (blockCount == 0)
			{
				if (idTechComm != null)
				{
					idTechComm.firmwareUpdate = true;
				}
				IDT_Device.sendFirmwareUpdateCallback(IDT_Device._deviceType, null, RETURN_CODE.RETURN_CODE_UNKNOWN_ERROR, ip);
			}
			else
			{
				send = new byte[blockCount][];
				send13 = null;
				send12 = null;
				send15 = null;
				blockCount = 0;
				for (int j = 0; j < lines.Length; j++)
				{
					if (lines[j].StartsWith("02") || lines[j].StartsWith("03"))
					{
						// The first 7 characters of each line are skipped, and the next two bytes
						// give the block length, big-endian.
						byte[] byteArray = Common.getByteArray(lines[j].Substring(7));
						int blockLength = byteArray[0 - lengthOffset] * 256 + byteArray[1 - lengthOffset];
						// Each block gets its length plus 16 bytes; for a length of 0x0100 that is
						// 272 bytes.
						send[blockCount] = new byte[blockLength + 16];
						// Copying starts at source index 16 and skips every index that is a
						// multiple of 24, so indices 24, 48 and so on never reach the block.
						if (dropEvery24thByte)
						{
							int targetIndex = 0;
							int sourceIndex = 16;
							while (targetIndex < send[blockCount].Length)
							{
								if (sourceIndex % 24 != 0)
								{
									send[blockCount][targetIndex++] = byteArray[sourceIndex];
								}
								sourceIndex++;
							}
						}
						else
						{
							Array.Copy(byteArray, send[blockCount], send[blockCount].Length);
						}
						blockCount++;
						continue;
					}
					if (lines[j].StartsWith("05") || lines[j].StartsWith("11"))
					{
						byte[] byteArray = Common.getByteArray(lines[j].Substring(7));
						// A "05" or "11" line fills send13, its length plus 7, by copying from
						// index 7 with the same skipping; a later matching line replaces an
						// earlier one.
						send13 = new byte[byteArray[0 - lengthOffset] * 256 + byteArray[1 - lengthOffset] + 7];
						if (dropEvery24thByte)
						{
							int targetIndex = 0;
							int sourceIndex = 7;
							while (targetIndex < send13.Length)
							{
								if (sourceIndex % 24 != 0)
								{
									send13[targetIndex++] = byteArray[sourceIndex];
								}
								sourceIndex++;
							}
						}
						else
						{
							Array.Copy(byteArray, send13, send13.Length);
						}
						continue;
					}
					if (lines[j].StartsWith("06") || lines[j].StartsWith("12"))
					{
						byte[] byteArray = Common.getByteArray(lines[j].Substring(7));
						send12 = new byte[byteArray[0 - lengthOffset] * 256 + byteArray[1 - lengthOffset] + 7];
						// The "06"/"12" and "0F"/"20" records are copied straight, with no bytes
						// skipped.
						Array.Copy(byteArray, 0 - lengthOffset, send12, 0, send12.Length);
					}
					else if (lines[j].StartsWith("0F") || lines[j].StartsWith("20"))
					{
						byte[] byteArray = Common.getByteArray(lines[j].Substring(7));
						send15 = new byte[byteArray[0 - lengthOffset] * 256 + byteArray[1 - lengthOffset] + 7];
						Array.Copy(byteArray, 0 - lengthOffset, send15, 0, send15.Length);
					}
				}
				byte[] reply = null;
				RETURN_CODE returnCode = RETURN_CODE.RETURN_CODE_OK;
				IDT_Device.sendFirmwareUpdateCallback(IDT_Device._deviceType, null, RETURN_CODE.RETURN_CODE_DO_DEVICE_ENTERING_UPDATE_MODE, IDT_Device._ip);
				returnCode = idTechComm.executeCommand(Common.getByteArray("0000"), ref reply, true);
				// A successful transport with a nonzero status in byte 5 maps that status into the
				// 2000 range.
				if (reply != null && reply.Length > 5 && returnCode == RETURN_CODE.RETURN_CODE_OK && reply[5] != 0)
				{
					returnCode = (RETURN_CODE)(reply[5] + 2000);
				}
				if (returnCode == RETURN_CODE.RETURN_CODE_OK)
				{
					Common.pause(200);
					// Serial connections are closed and rediscovered after a 200 ms pause.
					if (IDT_Device._connectionType == IDT_Device.connectionType.COM)
					{
						Profile.closeAllDevices();
						Profile.discoverDevice();
					}
				}
				// The resume step is scheduled even when entering update mode failed, and it runs
				// after a fixed 15-second sleep on a worker thread.
				BackgroundWorker backgroundWorker = new BackgroundWorker();
				backgroundWorker.DoWork += delegate
				{
					Thread.Sleep(TimeSpan.FromSeconds(15.0));
					updateFirmwareIDGResume();
				};
				backgroundWorker.RunWorkerAsync();
			}
		}
	}
}
