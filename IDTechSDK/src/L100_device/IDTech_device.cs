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
			byte[] array = new byte[2936];
			byte[] array2 = new byte[2932];
			if (array2.Length < 5)
			{
				return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
			}
			RETURN_CODE rETURN_CODE = IDTechComm.sendCommand(array2, ref array, true, "");
			if (rETURN_CODE != 0)
			{
				return rETURN_CODE;
			}
			// A reply is accepted only when byte 3 is 1 and it holds at least 12 bytes; the text
			// starts at byte 10.
			if (array[3] != 1 || array.Length < 12)
			{
				// Short replies of 7 or 8 bytes carry a status code in their last two bytes, big-endian.
				if (array.Length == 7 || array.Length == 8)
				{
					if (array[array.Length - 3] == 0)
					{
						return (RETURN_CODE)((array[array.Length - 2] << 8) + array[array.Length - 1]);
					}
				}
				if (array.Length == 9 && array[7] == 1)
				{
					return (RETURN_CODE)(2000 + array[8]);
				}
				return RETURN_CODE.RETURN_CODE_UNKNOWN_ERROR;
			}
			byte[] array3 = new byte[array.Length - 10];
			for (int i = 0; i < array.Length - 10; i++)
			{
				array3[i] = array[i + 10];
			}
			response = Encoding.ASCII.GetString(array3);
			return rETURN_CODE;
		}

		public static RETURN_CODE device_setUID(string UID, int keyType, ref SpectrumInfo info, int sessionTimeout)
		{
			// UID is 32 characters of hex, giving 16 bytes.
			if (UID.Length != 32)
			{
				return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
			}
			if (keyType < 0 || keyType > 3)
			{
				return RETURN_CODE.RETURN_CODE_DO_NOTHING;
			}
			byte[] array = new byte[6000];
			byte[] array2 = new byte[48];
			// First byte is 3, then the session timeout as little-endian 16 bits, e.g. 300 gives
			// 2C 01.
			byte[] u = new byte[3]
			{
				3,
				(byte)(sessionTimeout & 0xFF),
				(byte)((sessionTimeout >> 8) & 0xFF)
			};
			array2 = Common.getByteArray("[41]" + UID + Common.getHexStringFromBytes(u));
			if (array2.Length < 9)
			{
				return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
			}
			RETURN_CODE rETURN_CODE = IDTechComm.sendCommand(array2, ref array);
			if (rETURN_CODE != 0)
			{
				return rETURN_CODE;
			}
			if (array[3] != 1 || array.Length < 12)
			{
				if (array.Length == 7 || array.Length == 8)
				{
					if (array[array.Length - 3] == 0)
					{
						return (RETURN_CODE)((array[array.Length - 2] << 8) + array[array.Length - 1]);
					}
				}
				return RETURN_CODE.RETURN_CODE_UNKNOWN_ERROR;
			}
			IDT_Device.processSpectrumGUID(array, ref info);
			// The UID is stored only after the reader accepts it.
			IDT_Device.L100_UID = UID;
			return rETURN_CODE;
		}

		private static void updateFirmwareIDG()
		{
			_ = IDT_Device._deviceType;
			IDTechComm idTechComm = IDTechComm.currentComm();
			string ip = IDT_Device._ip;
			int num = 0;
			string source = Encoding.UTF8.GetString(firmwareFile);
			string[] separator = new string[4]
			{
				"\r\n",
				"\r",
				"$",
				"\n"
			};
			string[] array = source.Split(separator, StringSplitOptions.None);
			bool flag = false;
			int num2 = 0;
			string[] array2 = array;
			foreach (string text in array2)
			{
				if (text.StartsWith("02") || text.StartsWith("03"))
				{
					num += 1;
				}
			}
			flag = true;
			num2 = 0;
			// Lines starting with "02" and "03" are both counted above, so this pass finds
			// nothing new when either kind exists.
			if (num == 0)
			{
				array2 = array;
				foreach (string text2 in array2)
				{
					if (text2.StartsWith("03"))
					{
						num += 1;
					}
				}
				if (num > 0)
				{
					flag = true;
					num2 = 0;
				}
			}
			// With no data lines, nothing is sent to the reader and the update ends at once with
			// an unknown-error callback.
			if (num == 0)
			{
				if (idTechComm != null)
				{
					idTechComm.firmwareUpdate = true;
				}
				IDT_Device.sendFirmwareUpdateCallback(IDT_Device._deviceType, null, RETURN_CODE.RETURN_CODE_UNKNOWN_ERROR, ip);
			}
			else
			{
				// Count and fill passes must match: both look at lines starting with "02", and
				// also "03", and the block index restarts at zero here.
				send = new byte[num][];
				send13 = null;
				send12 = null;
				send15 = null;
				num = 0;
				for (int j = 0; j < array.Length; j++)
				{
					if (array[j].StartsWith("02") || array[j].StartsWith("03"))
					{
						byte[] byteArray = Common.getByteArray(array[j].Substring(7));
						// Each data line's hex text after its first 7 characters is decoded; the
						// first two bytes give a big-endian length, e.g. 0x01 0x00 gives 256, and
						// the block is sized 256 + 16.
						int num3 = byteArray[0 - num2] * 256 + byteArray[1 - num2];
						send[num] = new byte[num3 + 16];
						if (flag)
						{
							int num4 = 0;
							int num5 = 16;
							// Copying starts at byte 16 and skips every byte whose source index is
							// a multiple of 24, so the source must hold more bytes than the block
							// length.
							while (num4 < send[num].Length)
							{
								if (num5 % 24 != 0)
								{
									send[num][num4++] = byteArray[num5];
								}
								num5++;
							}
						}
						else
						{
							Array.Copy(byteArray, send[num], send[num].Length);
						}
						num++;
						continue;
					}
					if (array[j].StartsWith("05") || array[j].StartsWith("11"))
					{
						byte[] byteArray = Common.getByteArray(array[j].Substring(7));
						send13 = new byte[byteArray[0 - num2] * 256 + byteArray[1 - num2] + 7];
						if (flag)
						{
							int num6 = 0;
							int num7 = 7;
							while (num6 < send13.Length)
							{
								if (num7 % 24 != 0)
								{
									send13[num6++] = byteArray[num7];
								}
								num7++;
							}
						}
						else
						{
							Array.Copy(byteArray, send13, send13.Length);
						}
						continue;
					}
					if (array[j].StartsWith("06") || array[j].StartsWith("12"))
					{
						byte[] byteArray = Common.getByteArray(array[j].Substring(7));
						send12 = new byte[byteArray[0 - num2] * 256 + byteArray[1 - num2] + 7];
						Array.Copy(byteArray, 0 - num2, send12, 0, send12.Length);
					}
					else if (array[j].StartsWith("0F") || array[j].StartsWith("20"))
					{
						byte[] byteArray = Common.getByteArray(array[j].Substring(7));
						send15 = new byte[byteArray[0 - num2] * 256 + byteArray[1 - num2] + 7];
						Array.Copy(byteArray, 0 - num2, send15, 0, send15.Length);
					}
				}
				byte[] array3 = null;
				RETURN_CODE rETURN_CODE = RETURN_CODE.RETURN_CODE_OK;
				IDT_Device.sendFirmwareUpdateCallback(IDT_Device._deviceType, null, RETURN_CODE.RETURN_CODE_DO_DEVICE_ENTERING_UPDATE_MODE, IDT_Device._ip);
				rETURN_CODE = idTechComm.executeCommand(Common.getByteArray("0000"), ref array3, true);
				// A nonzero status byte at offset 5 of an otherwise OK reply becomes an error code
				// offset by 2000, e.g. status 3 gives 2003.
				if (array3 != null && array3.Length > 5 && rETURN_CODE == RETURN_CODE.RETURN_CODE_OK && array3[5] != 0)
				{
					rETURN_CODE = (RETURN_CODE)(array3[5] + 2000);
				}
				if (rETURN_CODE == RETURN_CODE.RETURN_CODE_OK)
				{
					Common.pause(200);
					// A serial reader re-enumerates after entering update mode, so devices are
					// closed and found again before the transfer continues.
					if (IDT_Device._connectionType == IDT_Device.connectionType.COM)
					{
						Profile.closeAllDevices();
						Profile.discoverDevice();
					}
				}
				// The resume runs on a worker after 15 seconds, whether or not entering update
				// mode succeeded, so this method returns before any block is sent.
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
