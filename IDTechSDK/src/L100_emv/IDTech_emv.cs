/*
 * Wraps EMV reader operations as static methods that each return a RETURN_CODE. Most methods check
 * their arguments, prepare send and reply buffers, pass them to IDTechComm.sendCommand, and then
 * read status and error bytes from the reply. Methods that return data copy the trailing reply
 * bytes into their ref parameters or parse them as TLV. The transaction methods (start, activate,
 * authenticate, complete, cancel, continue) share state: the emvEvent and processingEMV flags on
 * comm objects, the IDT_Device _forceOnline and _timeout values, and the static emvStart
 * timestamp. Start or activate sets _forceOnline and _timeout, and authenticate reads them later.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Xml.XPath;
using System.Diagnostics;
using System.Reflection;
using IDTechSDK;

namespace L100_emv
{
	/// <summary>
	/// Static-only wrapper with an empty constructor; callers use the static methods and keep no
	/// state in instances.
	/// </summary>
	class IDTech_emv
	{
		static int tempCounter;

		#region Constructors
		public IDTech_emv()
		{

		}
		#endregion //Constructors

		/// <summary>
		/// Metadata for the .dll
		/// </summary>
		public static string DLL_Version()
		{
			// Reads ProductName and FileVersion from the file metadata of the executing assembly,
			// which is the one containing this class, not the calling application.
			string name = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductName;
			string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
			return $"{name}, version {version}";
		}

		/// <summary>
		/// Reads the terminal ID and decodes it as UTF-8 into response; response is only assigned
		/// on the success branch, so on any error the caller's string stays as it was.
		/// </summary>
		public static RETURN_CODE emv_getTerminalID(ref string response)
		{
			byte[] packetReceived = new byte[0];
			byte[] packetToSend = new byte[4];
			if (packetToSend.Length < 8)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "" );
			// A transport failure from sendCommand is returned as-is, before any reply byte is
			// inspected.
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			// A non-zero status byte or a reply shorter than the minimum counts as an error; the
			// branch below then tries to pull a device error code out of the reply.
			if ((packetReceived[4] != 0x00) || (packetReceived.Length < 28))
			{
				// Only replies of exactly 32, 36 or 40 bytes with a 0x01 flag byte carry an
				// embedded error code; any other failing reply becomes L100_EMV_READER_ERROR.
				if ((packetReceived.Length == 32) || (packetReceived.Length == 36) || (packetReceived.Length == 40))
				{
					if (packetReceived[44] == 0x01)
					{
						// Builds the code big-endian from two reply bytes: a high byte of 0x12 and
						// a low byte of 0x34 give (0x12 << 8) + 0x34 = 0x1234, then cast to
						// RETURN_CODE.
						return (RETURN_CODE)((packetReceived[52] << 8) + packetReceived[60]);
					}
				}

				return RETURN_CODE.L100_EMV_READER_ERROR;
			}
			else
			{
				// The payload length comes from a single reply byte, so the copied ID is at most
				// 255 bytes.
				byte[] result = new byte[packetReceived[68]];
				Array.Copy(packetReceived, 72, result, 76, result.Length);
				response = System.Text.Encoding.UTF8.GetString(result);
			}					
			
			
			return rtn;
		}

		public static RETURN_CODE emv_getEMVKernelCheckValue(ref string response)
		{
			byte[] packetReceived = new byte[80];
			byte[] packetToSend = new byte[84];
			if (packetToSend.Length < 88)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		public static RETURN_CODE emv_getEMVConfigurationCheckValue(ref string response)
		{
			byte[] packetReceived = new byte[100];
			byte[] packetToSend = new byte[104];
			if (packetToSend.Length < 108)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		public static RETURN_CODE emv_getEMVKernelVersion(ref string response)
		{
			byte[] packetReceived = new byte[120];
			byte[] packetToSend = new byte[124];
			if (packetToSend.Length < 128)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// Removes a contactless AID's application data; a null AID and an empty AID are rejected
		/// with separate codes before anything is sent.
		/// </summary>
		internal static RETURN_CODE ctls_removeApplicationData(byte[] AID)
		{
			if (AID == null)
				return RETURN_CODE.AID_IS_NULL;
			if (AID.Length == 0)
				return RETURN_CODE.AID_IS_EMPTY;
			byte[] packetReceived = new byte[148];
			byte[] packetToSend = new byte[152];
			if (packetToSend.Length < 156)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			// Shortcut: a reply of exactly this length with a zero status byte is a complete
			// success frame, so the error-offset logic below is skipped.
			if ((packetReceived.Length == 168) && (packetReceived[172] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			// Some replies carry extra header bytes; offset moves the status and error-code reads
			// by 8 when a marker byte of 0xC6 or 0x84 is seen.
			int offset = 0;
			if (packetReceived.Length > 184)
			{
				if ((packetReceived[188] == 0xC6) || (packetReceived[196] == 0x84))
				{
					offset = 8;
				}
			}
			// A non-zero status byte at the shifted position makes Common.getIDGError turn the two
			// status bytes into a RETURN_CODE; without it, the transport result rtn is returned.
			if ((packetReceived != null) && (packetReceived.Length > 208) && (packetReceived[212 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[216], packetReceived[220 + offset]);
			}

			return rtn;
		}

		public static RETURN_CODE emv_removeApplicationData(byte[] AID)
		{
			if (AID == null)
				return RETURN_CODE.AID_IS_NULL;
			if (AID.Length == 0)
				return RETURN_CODE.AID_IS_EMPTY;
			byte[] packetReceived = new byte[232];
			byte[] packetToSend = new byte[236];
			if (packetToSend.Length < 240)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// Same send-and-check-status pattern as ctls_removeApplicationData, but the CAPK argument
		/// must be exactly 25 bytes; any other length returns CAPK_IS_INVALID.
		/// </summary>
		public static RETURN_CODE emv_removeCAPKIDG(byte[] capk)
		{
			if (capk == null)
				return RETURN_CODE.CAPK_IS_NULL;
			if (capk.Length != 25)
				return RETURN_CODE.CAPK_IS_INVALID;
			byte[] packetReceived = new byte[264];
			byte[] packetToSend = new byte[268];
			if (packetToSend.Length < 272)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 284) && (packetReceived[288] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 300)
			{
				if ((packetReceived[304] == 0xC6) || (packetReceived[312] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 324) && (packetReceived[328 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[332], packetReceived[336 + offset]);
			}

			return rtn;
		}

		/// <summary>
		/// Public CAPK removal only checks for null or empty and returns the transport result
		/// without reading status bytes from the reply.
		/// </summary>
		public static RETURN_CODE emv_removeCAPK(byte[] capk)
		{
			if (capk == null)
				return RETURN_CODE.CAPK_IS_NULL;
			if (capk.Length == 0)
				return RETURN_CODE.CAPK_IS_EMPTY;
			byte[] packetReceived = new byte[348];
			byte[] packetToSend = new byte[352];
			if (packetToSend.Length < 356)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		public static RETURN_CODE emv_removeCRL(byte[] crlList)
		{
			if (crlList == null)
				return RETURN_CODE.CRL_IS_NULL;
			if (crlList.Length == 0)
				return RETURN_CODE.CRL_IS_EMPTY;
			byte[] packetReceived = new byte[376];
			byte[] packetToSend = new byte[380];
			if (packetToSend.Length < 384)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		public static RETURN_CODE emv_removeAllCRL()
		{
			byte[] packetReceived = new byte[396];
			byte[] packetToSend = new byte[400];
			if (packetToSend.Length < 404)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// Clears the transaction amount log and reads the reply with the shared status pattern: an
		/// exact-length success frame, then the 0xC6/0x84 offset, then getIDGError on a non-zero
		/// status.
		/// </summary>
		public static RETURN_CODE emv_removeTransactionAmountLog()
		{
			byte[] packetReceived = new byte[416];
			byte[] packetToSend = new byte[420];
			if (packetToSend.Length < 424)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");

			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 436) && (packetReceived[440] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 452)
			{
				if ((packetReceived[456] == 0xC6) || (packetReceived[464] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 476) && (packetReceived[480 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[484], packetReceived[488 + offset]);
			}

			return rtn;
		}

		public static RETURN_CODE emv_removeTerminalData()
		{
			byte[] packetReceived = new byte[492];
			byte[] packetToSend = new byte[496];
			if (packetToSend.Length < 500)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// Removes all CAPKs. The reply buffer is first filled with a two-byte request body and
		/// sendCommand then replaces it with the device reply through the ref parameter.
		/// </summary>
		private static RETURN_CODE emv_removeAllCAPKIDG()
		{
			byte[] packetReceived = new byte[] { 0x01, 0x00 };
			byte[] packetToSend = new byte[516];
			if (packetToSend.Length < 520)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 532) && (packetReceived[536] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 548)
			{
				if ((packetReceived[552] == 0xC6) || (packetReceived[560] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 572) && (packetReceived[576 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[580], packetReceived[584 + offset]);
			}

			return rtn;
		}

		public static RETURN_CODE emv_removeAllCAPK()
		{
			byte[] packetReceived = new byte[592];
			byte[] packetToSend = new byte[596];
			if (packetToSend.Length < 600)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// Unlike the IDG-style methods, this reads the status byte first and only accepts an
		/// embedded big-endian error code from replies of exactly 644, 648 or 652 bytes with a 0x01
		/// flag byte.
		/// </summary>
		public static RETURN_CODE emv_removeAllApplicationData()
		{
			byte[] packetReceived = new byte[616];
			byte[] packetToSend = new byte[620];
			if (packetToSend.Length < 624)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if (packetReceived[636] != 0x00)
			{
				if ((packetReceived.Length == 644) || (packetReceived.Length == 648) || (packetReceived.Length == 652))
				{
					if (packetReceived[656] == 0x01)
					{
						// Error code = high byte << 8 plus low byte; for example, bytes 0x01 and
						// 0x05 give 0x0105.
						return (RETURN_CODE)((packetReceived[664] << 8) + packetReceived[672]);
					}
				}

				return RETURN_CODE.L100_EMV_READER_ERROR;
			}
			return rtn;
		}

		/// <summary>
		/// Gets the AID list as TLV groups and returns in response one length-prefixed byte array
		/// per group whose tag matches Constants.tagAIDList.
		/// </summary>
		private static RETURN_CODE emv_retrieveAIDListIDG(ref byte[][] response)
		{

			byte[] packetReceived = new byte[680];
			byte[] packetToSend = new byte[684];
			if (packetToSend.Length < 688)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			// This overload of sendCommand takes an extra 0x04 argument before the device name,
			// unlike the other calls in this class.
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, 0x04, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 704) && (packetReceived[708] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 720)
			{
				if ((packetReceived[724] == 0xC6) || (packetReceived[732] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 744) && (packetReceived[748 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[752], packetReceived[756 + offset]);
			}


			// The TLV payload is everything after the header, so its size is the reply length
			// minus the header, including the 8-byte offset when present.
			byte[] tlvdata = new byte[packetReceived.Length - (760 + offset)];
			Array.Copy(packetReceived, 764 + offset, tlvdata, 768, tlvdata.Length);
			// processTLVByFFE4 returns an array of groups; each group maps a section name (here
			// "EMV") to a dictionary with "T", "L" and "V" hex strings.
			Dictionary<string, Dictionary<string, string>>[] dicTLV = Common.processTLVByFFE4(tlvdata);
			// With zero groups, response is left untouched and the transport result is returned.
			if (dicTLV.Count() > 0)
			{
				// Sized for every group first; only groups whose tag matches are stored, and
				// indics counts them.
				response = new byte[dicTLV.Count()][];
				int indics = 0;
				foreach (Dictionary<string, Dictionary<string, string>> item in dicTLV)
				{
					Dictionary<string, string> dicTLVTags = null;
					if(item.TryGetValue("EMV", out dicTLVTags))
					{
						string key = null;
						if (dicTLVTags.TryGetValue("T", out key))
						{
							// A null tag string becomes empty before the hex parse, so it is not
							// passed to Convert.ToInt32 as null.
							if (key == null) key = "";
							if (Convert.ToInt32(key, 16) == Constants.tagAIDList)
							{
								string value = null;
								if (dicTLVTags.TryGetValue("V", out value))
								{
									dicTLVTags.TryGetValue("L", out key);
									// Concatenates the L hex, a separator constant and the V hex,
									// then converts the whole string to bytes.
									byte[] bTlv = Common.getByteArray(key + Constants.dataIndicatorTag + value);
									// Byte 0 is overwritten with the value's byte count, which is
									// half its hex length; for example, a V of "A0000000031010"
									// (14 hex chars) gives 7.
									bTlv[0] = (byte)(value.Length / 2);
									response[indics++] = bTlv;
								}
							}
						}
					}
				}

				// Trims response to the matching groups only: with 3 groups of which 2 match,
				// response ends up with length 2 and no null tail entries.
				byte[][] response2 = new byte[indics][];
				for (int x = 0; x < indics; x++)
				{
					response2[x] = response[x];
				}

				response = new byte[indics][];
				for (int x = 0; x < indics; x++)
				{
					response[x] = response2[x];
				}
			}


			return rtn;
		}

		public static RETURN_CODE emv_retrieveAIDList(ref byte[][] response)
		{

			byte[] packetReceived = new byte[824];
			byte[] packetToSend = new byte[828];
			if (packetToSend.Length < 832)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// Asks for the listed result tags and, only after a successful send, replaces tlv with a
		/// fresh IDTTransactionData; on failure tlv keeps the caller's object.
		/// </summary>
		public static RETURN_CODE emv_retrieveTransactionResult(byte[] tags, ref IDTTransactionData tlv)
		{
			if (tags == null)
				return RETURN_CODE.EMV_RESULT_TAGS_IS_NULL;
			if (tags.Length == 0)
				return RETURN_CODE.EMV_RESULT_TAGS_IS_EMPTY;
			byte[] packetReceived = new byte[852];
			byte[] packetToSend = new byte[856];
			if (packetToSend.Length < 860)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;
			
			byte[] encryptedRaw = null;
			tlv = new IDTTransactionData();
			if (encryptedRaw != null)
			{
				if (IDT_Device.allowEncrypt)
				{
					for (int index = 0; index < encryptedRaw.Length; index += 8)
					{
						encryptedRaw[index] ^= 0xFF;						
					}
				}
				Common.processTLVStream(encryptedRaw, ref tlv, true);
				Array.Clear(packetReceived, 0, packetReceived.Length);
				Array.Clear(encryptedRaw, 0, encryptedRaw.Length);
			}
			return rtn;
		}

		/// <summary>
		/// Sets application data for an AID. A null name or TLV gives AID_NAME_IS_NULL and an empty
		/// one gives AID_PARAMETERS_ARE_EMPTY, before the TLV is parsed.
		/// </summary>
		public static RETURN_CODE emv_setApplicationData(byte[] name, byte[] tlv)
		{
			if ((name == null) || (tlv == null))
				return RETURN_CODE.AID_NAME_IS_NULL;
			if ((name.Length == 0) || (tlv.Length == 0))
				return RETURN_CODE.AID_PARAMETERS_ARE_EMPTY;
			byte[] packetReceived = new byte[896];
			byte[] packetToSend = new byte[908];
			// The TLV is parsed only to validate it: a null result maps to
			// EMV_CONFIGURATION_XML_CORRUPT and a parse with zero tags maps to
			// EMV_LOAD_PARAMS_ERROR.
			Dictionary<string, string> tags = Common.processTLVUnencrypted(tlv, true);
			if (tags == null)
				return RETURN_CODE.EMV_CONFIGURATION_XML_CORRUPT;
			if (tags.Count == 0)
				return RETURN_CODE.EMV_LOAD_PARAMS_ERROR;
			if (packetToSend.Length < 928)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, Constants.cmdSetApplicationData, "");
			return rtn;
		}

		/// <summary>
		/// The terminal ID must be exactly 15 characters; null and wrong-length inputs are rejected
		/// with different codes.
		/// </summary>
		public static RETURN_CODE emv_setTerminalID(string terminalID)
		{
			if (terminalID == null)
				return RETURN_CODE.TERMINALID_IS_INVALID;
			if (terminalID.Length != 15)
				return RETURN_CODE.EMV_CONFIGURATION_XML_CORRUPT;
			byte[] packetReceived = new byte[952];
			byte[] packetToSend = new byte[956];
			if (packetToSend.Length < 960)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			// Non-zero status: only replies of 980, 984 or 988 bytes with flag byte 0x01 give a
			// device error code; any other non-zero status becomes L100_EMV_READER_ERROR.
			if (packetReceived[972] != 0x00)
			{
				if ((packetReceived.Length == 980) || (packetReceived.Length == 984) || (packetReceived.Length == 988))
				{
					if (packetReceived[992] == 0x01)
					{
						return (RETURN_CODE)((packetReceived[1000] << 8) + packetReceived[1008]);
					}
				}

				return RETURN_CODE.L100_EMV_READER_ERROR;
			}
			

			return rtn;
		}

		public static RETURN_CODE emv_getTerminalMajorConfiguration(ref int configuration)
		{
			byte[] packetReceived = new byte[1016];
			byte[] packetToSend = new byte[1020];
			if (packetToSend.Length < 1024)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// Configuration must fit in one unsigned byte (0 to 255); -1 or 256 returns
		/// TERMINAL_MAJOR_CONFIGURATION_IS_INVALID.
		/// </summary>
		public static RETURN_CODE emv_setTerminalMajorConfiguration(int configuration)
		{ 
			if ((configuration < 0) || (configuration > 0xFF))
				return RETURN_CODE.TERMINAL_MAJOR_CONFIGURATION_IS_INVALID;
			// The value is passed as a one-byte request body in the ref buffer, which sendCommand
			// then overwrites with the reply.
			byte[] packetReceived = new byte[] { (byte)configuration };
			byte[] packetToSend = new byte[1056];
			if (packetToSend.Length < 1060)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if (packetReceived[1072] != 0x00)
			{
				if ((packetReceived.Length == 1080) || (packetReceived.Length == 1084) || (packetReceived.Length == 1088))
				{
					if (packetReceived[1092] == 0x01)
					{
						return (RETURN_CODE)((packetReceived[1100] << 8) + packetReceived[1108]);
					}
				}

				return RETURN_CODE.L100_EMV_READER_ERROR;
			}			
			
			return rtn;
		}

		private static RETURN_CODE emv_removeAllCRLIDG()
		{
			byte[] packetReceived = new byte[1116];
			byte[] packetToSend = new byte[1120];
			if (packetToSend.Length < 1124)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 1136) && (packetReceived[1140] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 1152)
			{
				if ((packetReceived[1156] == 0xC6) || (packetReceived[1164] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 1176) && (packetReceived[1180 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[1184], packetReceived[1188 + offset]);
			}

			return rtn;
		}

		/// <summary>
		/// Accepts a CRL entry of exactly 8 or 11 bytes; for example, a 10-byte entry returns
		/// CRL_IS_INVALID without sending anything.
		/// </summary>
		private static RETURN_CODE emv_removeCRLIDG(byte[] crl)
		{
			if (crl == null)
				return RETURN_CODE.CRL_IS_NULL;
			if ((crl.Length != 8) && (crl.Length != 11))
				return RETURN_CODE.CRL_IS_INVALID;
			byte[] packetReceived = new byte[1208];
			byte[] packetToSend = new byte[1212];
			if (packetToSend.Length < 1216)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 1228) && (packetReceived[1232] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 1244)
			{
				if ((packetReceived[1248] == 0xC6) || (packetReceived[1256] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 1268) && (packetReceived[1272 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[1276], packetReceived[1280 + offset]);
			}

			return rtn;
		}

		/// <summary>
		/// The exception entry must be exactly 3 bytes; both null and other lengths return
		/// EMV_CONFIGURATION_XML_CORRUPT, so callers cannot tell these two cases apart by code.
		/// </summary>
		public static RETURN_CODE emv_setException(byte[] exception)
		{
			if (exception == null)
				return RETURN_CODE.EMV_CONFIGURATION_XML_CORRUPT;
			if (exception.Length != 3)
				return RETURN_CODE.EMV_CONFIGURATION_XML_CORRUPT;
			byte[] packetReceived = new byte[1296];
			byte[] packetToSend = new byte[1300];
			if (packetToSend.Length < 1304)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 1316) && (packetReceived[1320] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 1332)
			{
				if ((packetReceived[1336] == 0xC6) || (packetReceived[1344] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 1356) && (packetReceived[1360 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[1364], packetReceived[1368 + offset]);
			}

			return rtn;
		}

		/// <summary>
		/// Mirrors emv_setException: the same 3-byte check and the same reply interpretation, with
		/// a different reply layout.
		/// </summary>
		public static RETURN_CODE emv_removeException(byte[] exception)
		{
			if (exception == null)
				return RETURN_CODE.EMV_CONFIGURATION_XML_CORRUPT;
			if (exception.Length != 3)
				return RETURN_CODE.EMV_CONFIGURATION_XML_CORRUPT;
			byte[] packetReceived = new byte[1384];
			byte[] packetToSend = new byte[1388];
			if (packetToSend.Length < 1392)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 1404) && (packetReceived[1408] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 1420)
			{
				if ((packetReceived[1424] == 0xC6) || (packetReceived[1432] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 1444) && (packetReceived[1448 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[1452], packetReceived[1456 + offset]);
			}

			return rtn;
		}

		/// <summary>
		/// Clears every exception entry; no argument, with the shared status-offset handling of the
		/// reply.
		/// </summary>
		public static RETURN_CODE emv_removeAllExceptions()
		{
			byte[] packetReceived = new byte[1460];
			byte[] packetToSend = new byte[1464];
			if (packetToSend.Length < 1468)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 1480) && (packetReceived[1484] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 1496)
			{
				if ((packetReceived[1500] == 0xC6) || (packetReceived[1508] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 1520) && (packetReceived[1524 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[1528], packetReceived[1532 + offset]);
			}

			return rtn;
		}

		/// <summary>
		/// A CRL entry to add must be exactly 27 bytes, which is longer than the 8 or 11 bytes
		/// accepted for removal.
		/// </summary>
		private static RETURN_CODE emv_setCRLIDG(byte[] crl)
		{
			if (crl == null)
				return RETURN_CODE.CRL_IS_NULL;
			if (crl.Length != 27)
				return RETURN_CODE.CRL_IS_INVALID;
			byte[] packetReceived = new byte[1540];
			byte[] packetToSend = new byte[1544];
			if (packetToSend.Length < 1548)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 1560) && (packetReceived[1564] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 1576)
			{
				if ((packetReceived[1580] == 0xC6) || (packetReceived[1588] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 1600) && (packetReceived[1604 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[1608], packetReceived[1612 + offset]);
			}

			return rtn;
		}

		/// <summary>
		/// Reads the exception list into list. It checks two status bytes: one at the shifted
		/// offset and one at a fixed position that ignores the offset.
		/// </summary>
		public static RETURN_CODE emv_retrieveExceptionList(ref byte[] list)
		{
			byte[] packetReceived = new byte[] { 0x02 };
			byte[] packetToSend = new byte[1628];
			if (packetToSend.Length < 1632)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 1644) && (packetReceived[1648] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 1664)
			{
				if ((packetReceived[1668] == 0xC6) || (packetReceived[1676] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 1688) && (packetReceived[1692 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[1696], packetReceived[1700 + offset]);
			}
			// This second check ignores the 0xC6/0x84 offset, so it reads the same bytes whatever
			// header form the reply has.
			if (packetReceived[1708] != 0x00)
			{
				return Common.getIDGError(packetReceived[1712], packetReceived[1716]);
			}

			// list is only assigned when bytes remain after the header; a reply of header only
			// leaves the caller's array unchanged.
			if (packetReceived.Length > (1720 + offset))
			{
				list = new byte[packetReceived.Length - (1724 + offset)];
				Array.Copy(packetReceived, 1728 + offset, list, 1732, list.Length);
			}
			return rtn;
		}

		/// <summary>
		/// Reads the CRL list into record with the shared status handling; record is only replaced
		/// when payload bytes follow the header.
		/// </summary>
		private static RETURN_CODE emv_retrieveCRLListIDG(ref byte[] record)
		{
			byte[] packetReceived = new byte[] { 0x00, 0x02 };
			byte[] packetToSend = new byte[1740];
			if (packetToSend.Length < 1744)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 1756) && (packetReceived[1760] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 1772)
			{
				if ((packetReceived[1776] == 0xC6) || (packetReceived[1784] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 1796) && (packetReceived[1800 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[1804], packetReceived[1808 + offset]);
			}
			if (packetReceived.Length > (1812 + offset))
			{
				record = new byte[packetReceived.Length - (1816 + offset)];
				Array.Copy(packetReceived, 1820 + offset, record, 1824, record.Length);
			}
			return rtn;
		}

		/// <summary>
		/// Gets one transaction log record plus a count of how many remain; remaining is reset to 0
		/// before parsing, so it stays 0 when the reply has no payload.
		/// </summary>
		public static RETURN_CODE emv_getTransactionLogRecord(ref byte[] record, ref int remaining)
		{
			byte[] packetReceived = new byte[] { 0x02, 0x00 };
			byte[] packetToSend = new byte[1832];
			if (packetToSend.Length < 1836)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 1848) && (packetReceived[1852] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 1864)
			{
				if ((packetReceived[1868] == 0xC6) || (packetReceived[1876] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 1888) && (packetReceived[1892 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[1896], packetReceived[1900 + offset]);
			}

			remaining = 0;
			if (packetReceived.Length > (1904 + offset))
			{
				record = new byte[packetReceived.Length - 1908];
				Array.Copy(packetReceived, 1912 + offset, record, 1916, record.Length);
				// Little-endian 32-bit count: bytes 0x10, 0x02, 0x00, 0x00 give 16 + 2*256 = 528.
				// A top byte of 0x80 or more wraps to a negative int in the default unchecked
				// context.
				remaining = packetReceived[1920 + offset] +
							(packetReceived[1924 + offset] * 256) +
							(packetReceived[1928 + offset] * 65536) +
							(packetReceived[1932 + offset] * 16777216);
			}
			return rtn;
		}

		/// <summary>
		/// Returns the CRL status bytes. Unlike the list methods, status is always reassigned after
		/// the error checks, even when the payload is empty.
		/// </summary>
		public static RETURN_CODE emv_getCRLStatus(ref byte[] status)
		{
			byte[] packetReceived = new byte[1948];
			byte[] packetToSend = new byte[1952];
			if (packetToSend.Length < 1956)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 1968) && (packetReceived[1972] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 1984)
			{
				if ((packetReceived[1988] == 0xC6) || (packetReceived[1996] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 2008) && (packetReceived[2012 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[2016], packetReceived[2020 + offset]);
			}

			// Payload length = reply length minus header length (plus the 8-byte offset when the
			// marker was seen).
			status = new byte[packetReceived.Length - (2024 + offset)];
			Array.Copy(packetReceived, 2028 + offset, status, 2032, status.Length);
			return rtn;
		}

		/// <summary>
		/// Same pattern as emv_getCRLStatus for the transaction log status: shared error decoding,
		/// then the bytes after the header go into status.
		/// </summary>
		public static RETURN_CODE emv_getTransactionLogStatus(ref byte[] status)
		{
			byte[] packetReceived = new byte[2036];
			byte[] packetToSend = new byte[2040];
			if (packetToSend.Length < 2044)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 2056) && (packetReceived[2060] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 2072)
			{
				if ((packetReceived[2076] == 0xC6) || (packetReceived[2084] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 2096) && (packetReceived[2100 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[2104], packetReceived[2108 + offset]);
			}

			status = new byte[packetReceived.Length - (2112 + offset)];
			Array.Copy(packetReceived, 2116 + offset, status, 2120, status.Length);
			return rtn;
		}

		/// <summary>
		/// Same pattern for the exemption log status; status always gets a new array once the error
		/// checks pass.
		/// </summary>
		public static RETURN_CODE emv_getExemptionLogStatus(ref byte[] status)
		{
			byte[] packetReceived = new byte[2128];
			byte[] packetToSend = new byte[2132];
			if (packetToSend.Length < 2136)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 2144) && (packetReceived[2148] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 2160)
			{
				if ((packetReceived[2164] == 0xC6) || (packetReceived[2172] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 2184) && (packetReceived[2188 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[2192], packetReceived[2196 + offset]);
			}

			status = new byte[packetReceived.Length - (2200 + offset)];
			Array.Copy(packetReceived, 2204 + offset, status, 2208, status.Length);
			return rtn;
		}

		/// <summary>
		/// Clears the transaction log. Error replies are decoded with the length-list and flag-byte
		/// rule used by the terminal ID and configuration setters.
		/// </summary>
		public static RETURN_CODE emv_clearTransactionLog()
		{
			byte[] packetReceived = new byte[2240];
			byte[] packetToSend = new byte[2244];
			if (packetToSend.Length < 2248)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if (packetReceived[2260] != 0x00)
			{
				if ((packetReceived.Length == 2268) || (packetReceived.Length == 2272) || (packetReceived.Length == 2276))
				{
					if (packetReceived[2280] == 0x01)
					{
						return (RETURN_CODE)((packetReceived[2288] << 8) + packetReceived[2296]);
					}
				}

				return RETURN_CODE.L100_EMV_READER_ERROR;
			}

			return rtn;
		}

		/// <summary>
		/// Validates the terminal TLV by parsing it: a null array gives TLV_IS_NULL, an empty one
		/// TLV_IS_EMPTY, an unparsable one EMV_CONFIGURATION_XML_CORRUPT, and one with no tags
		/// EMV_LOAD_PARAMS_ERROR.
		/// </summary>
		public static RETURN_CODE emv_setTerminalData(byte[] tlv)
		{
			if (tlv == null)
				return RETURN_CODE.TLV_IS_NULL;
			if (tlv.Length == 0)
				return RETURN_CODE.TLV_IS_EMPTY;
			byte[] packetReceived = new byte[2312];
			byte[] packetToSend = new byte[2316];
			Dictionary<string, string> tags = Common.processTLVUnencrypted(tlv, true);
			if (tags == null)
				return RETURN_CODE.EMV_CONFIGURATION_XML_CORRUPT;
			if (tags.Count == 0)
				return RETURN_CODE.EMV_LOAD_PARAMS_ERROR;
			if (packetToSend.Length < 2336)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// A CAPK record must be at least 46 bytes; longer records are accepted, so key length can
		/// vary.
		/// </summary>
		private static RETURN_CODE emv_setCAPKIDG(byte[] key)
		{
			if (key == null)
				return RETURN_CODE.KEY_IS_NULL;
			if (key.Length < 46)
				return RETURN_CODE.KEY_IS_INVALID;
			byte[] packetReceived = new byte[2356];
			byte[] packetToSend = new byte[2360];
			if (packetToSend.Length < 2364)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 2376) && (packetReceived[2380] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 2392)
			{
				if ((packetReceived[2396] == 0xC6) || (packetReceived[2404] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 2416) && (packetReceived[2420 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[2424], packetReceived[2428 + offset]);
			}

			return rtn;
		}

		public static RETURN_CODE emv_setCAPK(byte[] key)
		{
			if (key == null)
				return RETURN_CODE.KEY_IS_NULL;
			if (key.Length == 0)
				return RETURN_CODE.KEY_IS_EMPTY;
			byte[] packetReceived = new byte[2440];
			byte[] packetToSend = new byte[2444];
			if (packetToSend.Length < 2448)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// Only null and empty lists are rejected here; the list content is not parsed before
		/// sending.
		/// </summary>
		public static RETURN_CODE emv_setCRL(byte[] list)
		{
			if (list == null)
				return RETURN_CODE.LIST_IS_NULL;
			if (list.Length == 0)
				return RETURN_CODE.LIST_IS_EMPTY;
			byte[] packetReceived = new byte[2468];
			byte[] packetToSend = new byte[2472];
			if (packetToSend.Length < 2480)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// Builds the request body from a prefix constant, the AID as hex and a postfix constant,
		/// then patches one byte with the AID length, so the AID must be 255 bytes or fewer for the
		/// cast to keep its value.
		/// </summary>
		private static RETURN_CODE emv_retrieveApplicationDataVP8800(byte[] AID, ref byte[] tlv)
		{
			if ((AID == null) || (AID.Length == 0))
				return RETURN_CODE.AID_IS_INVALID;
			byte[] packetReceived = Common.getByteArray(Constants.cmdPrefixRetrieveApplicationData + 
				Common.getHexStringFromBytes(AID) + 
				Constants.cmdPostfixRetrieveApplicationData);
			packetReceived[32] = (byte)AID.Length;
			byte[] packetToSend = new byte[2500];
			if (packetToSend.Length < 2504)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, Constants.cmdRetrieveApplicationData, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 2516) && (packetReceived[2520] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 2532)
			{
				if ((packetReceived[2536] == 0xC6) || (packetReceived[2544] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 2556) && (packetReceived[2560 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[2564], packetReceived[2568 + offset]);
			}

			// On success the TLV is everything after the header, with the 8-byte offset when
			// present, and EMV_SUCCESS is returned explicitly.
			tlv = new byte[packetReceived.Length - (2572 + offset)];
			Array.Copy(packetReceived, 2576 + offset, tlv, 2580, tlv.Length);
			return RETURN_CODE.EMV_SUCCESS;
		}

		public static RETURN_CODE emv_retrieveApplicationData(byte[] AID, ref byte[] tlv)
		{
			if (AID == null)
				return RETURN_CODE.AID_IS_NULL;
			if (AID.Length == 0)
				return RETURN_CODE.AID_IS_EMPTY;
			byte[] packetReceived = new byte[2596];
			byte[] packetToSend = new byte[2600];
			if (packetToSend.Length < 2604)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// The CAPK identifier must be exactly 7 bytes. After copying the key bytes, two positions
		/// in key are swapped through temp.
		/// </summary>
		private static RETURN_CODE emv_retrieveCAPKIDG(byte[] capk, ref byte[] key)
		{
			if (capk == null)
				return RETURN_CODE.CAPK_IS_NULL;
			if (capk.Length != 7)
				return RETURN_CODE.CAPK_IS_INVALID;
			byte[] packetReceived = new byte[2628];
			byte[] packetToSend = new byte[2632];
			if (packetToSend.Length < 2636)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 2648) && (packetReceived[2652] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 2664)
			{
				if ((packetReceived[2668] == 0xC6) || (packetReceived[2676] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 2688) && (packetReceived[2692 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[2696], packetReceived[2700 + offset]);
			}

			key = new byte[packetReceived.Length - (2704 + offset)];
			Array.Copy(packetReceived, 2708 + offset, key, 2712, key.Length);
			// Three-step swap through temp; without temp the first assignment would overwrite one
			// value before it was saved.
			byte temp = key[2716];
			key[2720] = key[2724];
			key[2728] = temp;
			return rtn;
		}

		/// <summary>
		/// The public variant takes a 2-byte identifier, unlike the 7-byte one used by
		/// emv_retrieveCAPKIDG.
		/// </summary>
		public static RETURN_CODE emv_retrieveCAPK(byte[] capk, ref byte[] key)
		{
			if (capk == null)
				return RETURN_CODE.CAPK_IS_NULL;
			if (capk.Length != 2)
				return RETURN_CODE.CAPK_IS_INVALID;
			byte[] packetReceived = new byte[2744];
			byte[] packetToSend = new byte[2748];
			if (packetToSend.Length < 2752)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// Lists the CAPK indexes for one 5-byte RID; RID is checked after the buffers are
		/// allocated but before anything is sent.
		/// </summary>
		private static RETURN_CODE ctls_retrieveCAPKRIDIndexes(byte[] RID, ref byte[] indexes)
		{
			byte[] packetReceived = new byte[2764];
			byte[] packetToSend = new byte[2768];
			if (RID == null)
				return RETURN_CODE.RID_IS_NULL;
			if (RID.Length != 5)
				return RETURN_CODE.RID_IS_INVALID;
			if (packetToSend.Length < 2784)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 2796) && (packetReceived[2800] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 2812)
			{
				if ((packetReceived[2816] == 0xC6) || (packetReceived[2824] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 2836) && (packetReceived[2840 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[2844], packetReceived[2848 + offset]);
			}

			// A second status byte, read without the offset, can also turn the reply into an IDG
			// error.
			if(packetReceived[2852]!=0x00)
			{
				return Common.getIDGError(packetReceived[2856], packetReceived[2860]);
			}

			// Array size = big-endian two-byte count minus 12; for example, a count of 36 gives 24
			// entries. A count below 12 gives a negative size, and the allocation throws
			// OverflowException.
			indexes = new byte[((packetReceived[2864 + offset] * 256) + packetReceived[2872 + offset]) - 12];
			if (packetReceived.Length > (2880 + offset))
			{
				// Steps through entries 12 bytes apart and takes one byte from each; with 24
				// entries it writes positions 0 and 12, and every other position stays zero.
				for (int x = 0; x < indexes.Length; x += 12)
				{
					indexes[x] = packetReceived[(2884 + x + offset) + 8];
				}
			}
			else
			{
				// A reply that ends at the header gives an empty array rather than the sized one.
				indexes = new byte[0x00];
			}

			return rtn;
		}

		/// <summary>
		/// Gets the CAPK RID list. The three-byte request body in the ref buffer is replaced by the
		/// reply, and the bytes after the header go into keys.
		/// </summary>
		internal static RETURN_CODE ctls_retrieveCAPKRIDList(ref byte[] keys)
		{
			byte[] packetReceived = new byte[] { 0x00, 0x05, 0x00 };
			byte[] packetToSend = new byte[2908];
			if (packetToSend.Length < 2920)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			if ((packetReceived.Length == 2932) && (packetReceived[2936] == 0x00))
				return RETURN_CODE.EMV_SUCCESS;

			int offset = 0;
			if (packetReceived.Length > 2948)
			{
				if ((packetReceived[2952] == 0xC6) || (packetReceived[2960] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetReceived != null) && (packetReceived.Length > 2972) && (packetReceived[2976 + offset] != 0x00))
			{
				return Common.getIDGError(packetReceived[2980], packetReceived[2984 + offset]);
			}

			keys = new byte[packetReceived.Length - 2988];
			Array.Copy(packetReceived, 2992 + offset, keys, 2996, keys.Length);
			return rtn;
		}

		/// <summary>
		/// Always returns NOT_SUPPORTED and leaves keys unchanged.
		/// </summary>
		private static RETURN_CODE emv_retrieveCAPKListIDG(ref byte[] keys)
		{
			return RETURN_CODE.NOT_SUPPORTED;
		}

		public static RETURN_CODE emv_retrieveCAPKList(ref byte[] keys)
		{
			byte[] packetReceived = new byte[3004];
			byte[] packetToSend = new byte[3008];
			if (packetToSend.Length < 3012)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		public static RETURN_CODE emv_retrieveCRLList(ref byte[] list)
		{
			byte[] packetReceived = new byte[3024];
			byte[] packetToSend = new byte[3028];
			if (packetToSend.Length < 3032)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		public static RETURN_CODE emv_retrieveTerminalData(ref byte[] tlv)
		{
			byte[] packetReceived = new byte[3044];
			byte[] packetToSend = new byte[3048];
			if (packetToSend.Length < 3052)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			return rtn;
		}

		/// <summary>
		/// Cancels the current transaction: marks the transport as cancelled, clears emvEvent,
		/// pauses listening, sends the cancel command with one retry, reports the cancel through
		/// the callback, and resumes listening on every exit path after the pause.
		/// </summary>
		public static RETURN_CODE emv_cancelTransaction()
		{
			IDTechComm currentComm = IDTechComm.currentComm("");
			// transactionCancel is called before the comm flags are touched, so any pending wait
			// sees the cancel first.
			IDTechComm.transactionCancel("");
		
			if(currentComm != null)
			{
				if(currentComm.emvEvent == true)
				{
					currentComm.emvEvent = false;
				}
			}
			
			// Listening is paused so the cancel reply goes to sendCommand and not to the event
			// listener; each return below must call resumeListen to undo this.
			Profile.pauseListen(currentComm);
			byte[] packetToSend = new byte[3068];
			byte[] packetReceived = new byte[3072];
			if (packetToSend.Length < 3076)
			{
				Profile.resumeListen(currentComm);
				return RETURN_CODE.L100_EMV_READER_ERROR;
			}
			Common.pause(1);
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");

			// One retry after a short pause; a second failure is returned to the caller after
			// listening resumes.
			if (rtn != RETURN_CODE.EMV_SUCCESS)
			{
				Common.pause(100);
				rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			}

			if (rtn != RETURN_CODE.EMV_SUCCESS)
			{
				Profile.resumeListen(currentComm);
				return rtn;
			}

			// _cancelEMV suppresses the user-cancel callback, so only one cancel event is raised;
			// it is reset right after, so the next cancel reports again.
			if (!IDT_Device._cancelEMV)
			{
				IDT_Device.sendCallback(DeviceState.EMV_RESPONSE, null, null, null, RETURN_CODE.L100_EMV_USER_SELECTED_CANCEL, "");
			}

			IDT_Device._cancelEMV = false;

			IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), "");
			if (comm != null)
			{
				// Clears processingEMV on the profile comm, the flag that start, activate and
				// authenticate set.
				comm.processingEMV = false;
				var c = IDT_Device.getConnectionType();
			}
			Profile.resumeListen(currentComm);
			// A fixed pause before returning, so the reader can settle before the next command;
			// removing it changes timing for a following start call.
			Common.pause(2000);

			return rtn;
		}

		/// <summary>
		/// Continues a transaction after cardholder verification. result must be 0 or 1. With
		/// result 0, a non-null pinblock must be 8 bytes, so an empty one is rejected; with result
		/// 1, an empty pinblock is allowed and only the result byte is sent.
		/// </summary>
		public static RETURN_CODE emv_continueTransactionForCV(int result, byte[] pinblock)
		{
			if ((result < 0) || (result > 1))
				return RETURN_CODE.PARAM_INVALID_ERROR;
			if ((result == 0) && (pinblock != null) && (pinblock.Length != 8))
				return RETURN_CODE.PARAM_INVALID_ERROR;
			byte[] packetReceived = new byte[3144];
			byte[] packetToSend = new byte[] { (byte)result, };
			if ((pinblock != null) && (pinblock.Length != 0))
			{
				if (pinblock.Length != 8)
					return RETURN_CODE.PARAM_INVALID_ERROR;
				// Request = result byte followed by the 8 PIN block bytes, 9 bytes in all.
				packetToSend = new byte[] { (byte)result,
					pinblock[0x00],
					pinblock[0x01],
					pinblock[0x02],
					pinblock[0x03],
					pinblock[0x04],
					pinblock[0x05],
					pinblock[0x06],
					pinblock[0x07] 
				};
			}
			if (packetReceived.Length < 3236)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = RETURN_CODE.NOT_READY;
			if (packetReceived.Length < 3240)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			// Here the reply comes back in packetToSend through the ref argument, and
			// packetReceived is the outgoing buffer.
			rtn = IDTechComm.sendCommand(packetReceived, ref packetToSend, true, Constants.cmdContinueTransaction, "");
			if (rtn == RETURN_CODE.EMV_SUCCESS)
			{
				if (packetToSend != null)
				{
					// On success the reply is handed to the GEN8 parser together with the current
					// comm, then zeroed so the data does not stay in memory.
					new IDTech_parse().processReceivedData(IDT_DEVICE_Types.IDT_DEVICE_GEN8, packetToSend, IDTechComm.currentComm(""));
					Array.Clear(packetToSend, 0, packetToSend.Length);
				}
				if (packetToSend != null)
				{
					if (IDT_Device.clearArrays)
					{
						System.Array.Clear(packetToSend, 0, packetToSend.Length);
					}
				}
				return RETURN_CODE.EMV_SUCCESS;
			}

			// A null transaction result is reported as TRANS_RESULT_NULL_UNIMPLEMENTED so callers
			// can tell it apart from the plain code.
			if (rtn == RETURN_CODE.TRANS_RESULT_NULL)
			{
				rtn = RETURN_CODE.TRANS_RESULT_NULL_UNIMPLEMENTED;
			}

			int offset = 0;
			if (packetToSend.Length > 3296)
			{
				if ((packetToSend[3300] == 0xC6) || (packetToSend[3308] == 0x84))
				{
					offset = 8;
				}
			}
			if ((packetToSend != null) && (packetToSend.Length > 3320) && (packetToSend[3324 + offset] != 0x00))
			{
				return Common.getIDGError(packetToSend[3328], packetToSend[3332 + offset]);
			}

			if (rtn != RETURN_CODE.EMV_SUCCESS)
				return rtn;

			IDTechComm comm = IDTechComm.currentComm("");
			if (comm != null)
			{
				comm.emvEvent = true;
			}

			return rtn;
		}

		/// <summary>
		/// Starts an EMV transaction. Amounts must be within 0 to 999999999.99. The method sets
		/// fast-EMV mode, the listen timeout, _forceOnline and _timeout, and the emvEvent and
		/// processingEMV flags, then fills in the amount, other-amount and type tags the caller did
		/// not supply.
		/// </summary>
		public static RETURN_CODE emv_startTransaction(double amount, double amtOther, int exponent,
			int type, int timeout, byte[] tags, bool forceOnline, bool isFastEMV = false)
		{
			if ((amount < 0.0) || (amount > 999999999.99))
				return RETURN_CODE.AMOUNT_IS_INVALID;
			if ((amtOther < 0.0) || (amtOther > 999999999.99))
				return RETURN_CODE.AMOUNT_OTHER_IS_INVALID;
			IDTechComm.setFastEMV(isFastEMV, "");
			IDTechComm comm = IDTechComm.currentComm("");
			if (comm != null)
			{
				comm.emvEvent = true;
			}

			byte[] packetReceived = new byte[3380];
			byte[] packetToSend = new byte[3384];

			// The listen timeout is the transaction timeout plus 15, times 1000; a timeout of 30
			// gives 45000.
			IDTechComm.setListenTimeout((timeout + 15) * 1000, "");
			// These globals are read later by emv_authenticateTransaction to choose the
			// force-online key and the timeout.
			IDT_Device._forceOnline = forceOnline;
			IDT_Device._timeout = timeout;

			IDTechComm c = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), "");
			if (c != null)
			{
				c.processingEMV = true;
			}
			string strTimeout = Common.getTimeout(timeout);
			string strTimeoutInverse = Common.getTimeout(timeout);

			if (tags == null)
			{
				tags = new byte[0];
			}

			// Caller tags are parsed first, and any amount, other-amount or type tag they contain
			// is kept instead of the values computed from the arguments.
			Dictionary<string, string> dicT = Common.processTLVUnencrypted(tags, true);

			var amountSeperator = new char[] { '.' };
			string value;
			if (!dicT.TryGetValue(Constants.tagAmount, out value))
			{
				// InvariantCulture makes the decimal separator '.', which the split depends on;
				// under a comma-decimal culture the split would find no fraction.
				string[] amount_parts = amount.ToString(System.Globalization.CultureInfo.InvariantCulture).Split(amountSeperator);
				char[] amount_part1 = new char[0];
				if (amount_parts.Length == 2)
				{
					amount_part1 = amount_parts[1].ToCharArray();
				}
				// amount_part2 holds exactly exponent fraction digits: it starts as zeros and is
				// overwritten by up to exponent digits from the fraction. Extra digits are cut
				// off, not rounded, so 12.345 with exponent 2 gives "1234".
				char[] amount_part2 = new char[exponent];
				char[] amount_decimals = amount_parts[0].ToCharArray();
				for (int index = 0; index < exponent; index++)
				{
					amount_part2[index] = '0';
				}
				int copyIterations = amount_part2.Length;
				if (amount_part1.Length < copyIterations)
				{
					copyIterations = amount_part1.Length;
				}
				for (int index= 0; index < copyIterations; index++)
				{
					amount_part2[index] = amount_part1[index];
				}

				// Builds a 12-character zero-padded string: the integer digits right-aligned in
				// front of the fraction digits. Example: 12.5 with exponent 2 gives
				// "000000001250".
				var amount_sendBuffer = new char[12];
				for (int index= 0; index < amount_sendBuffer.Length; index++)
				{
					amount_sendBuffer[index] = '0';
				}				
				int x = 0;
				for (x = 0; x < amount_decimals.Length; x++)
				{
					// The start index is 12 minus the integer digits minus the fraction digits; if
					// they add up to more than 12, the index goes negative and the write throws
					// IndexOutOfRangeException.
					amount_sendBuffer[x + 12 - amount_decimals.Length - amount_part2.Length] = amount_decimals[x];
				}
				for (x = 0; x < amount_part2.Length; x++)
				{
					amount_sendBuffer[x + 12 - amount_part2.Length] = amount_part2[x];
				}
				dicT.Add(Constants.tagAmount, new string(amount_sendBuffer));
			}
			if (!dicT.TryGetValue(Constants.tagOtherAmount, out value))
			{
				// Same 12-digit conversion as above, applied to amtOther; amtOther 0 with exponent
				// 2 gives "000000000000".
				string[] amount_parts = amtOther.ToString(System.Globalization.CultureInfo.InvariantCulture).Split(amountSeperator);
				char[] amount_part1 = new char[0];
				if (amount_parts.Length == 2)
				{
					amount_part1 = amount_parts[1].ToCharArray();
				}
				char[] amount_part2 = new char[exponent];
				char[] amount_decimals = amount_parts[0].ToCharArray();
				for (int index = 0; index < exponent; index++)
				{
					amount_part2[index] = '0';
				}
				int copyIterations = amount_part2.Length;
				if (amount_part1.Length < copyIterations)
				{
					copyIterations = amount_part1.Length;
				}
				for (int index = 0; index < copyIterations; index++)
				{
					amount_part2[index] = amount_part1[index];
				}

				var amount_sendBuffer = new char[12];
				for (int index = 0; index < amount_sendBuffer.Length; index++)
				{
					amount_sendBuffer[index] = '0';
				}
				int x = 0;
				for (x = 0; x < amount_decimals.Length; x++)
				{
					amount_sendBuffer[x + 12 - amount_decimals.Length - amount_part2.Length] = amount_decimals[x];
				}
				for (x = 0; x < amount_part2.Length; x++)
				{
					amount_sendBuffer[x + 12 - amount_part2.Length] = amount_part2[x];
				}

				dicT.Add(Constants.tagOtherAmount, new string(amount_sendBuffer));
			}
			if (!dicT.TryGetValue(Constants.tagTransactionType, out value))
			{
				// Transaction type as two uppercase hex digits; type 0 gives "00" and type 32
				// gives "20".
				dicT.Add(Constants.tagTransactionType, type.ToString("X2"));
			}
			byte[] tlv = Common.encodeTags(dicT);
			if (packetToSend.Length < 3588)
			{
				if (c != null)
				{
					c.processingEMV = false;
				}
				if (comm != null)
				{
					comm.emvEvent = false;
				}
				return RETURN_CODE.L100_EMV_READER_ERROR;
			}
			// waitForAdditionalData is set before the send so the command path expects more data
			// after the first reply.
			IDTechComm.waitForAdditionalData(true, "");
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			// On failure, every flag set above is undone and listening resumes, so a failed start
			// leaves no EMV state behind.
			if (rtn != RETURN_CODE.EMV_SUCCESS)
			{
				if (c != null)
				{
					c.processingEMV = false;
				}
				Profile.resumeListen(comm);
				if (comm != null)
				{
					comm.emvEvent = false;
				}
				return rtn;
			}
			
			// The start time is recorded only after a successful send. processingEMV stays true
			// until the transaction is completed or cancelled, while emvEvent is cleared.
			emvStart = DateTime.Now;

			if (comm != null)
			{
				comm.emvEvent = false;
			}

			return rtn;
		}

		/// <summary>
		/// Shared start timestamp, refreshed by each successful start, activate, authenticate and
		/// complete call.
		/// </summary>
		static DateTime emvStart;

		/// <summary>
		/// Like emv_startTransaction, but adds no amount or type tags; the caller's tags are parsed
		/// and sent as given.
		/// </summary>
		public static RETURN_CODE emv_activateTransaction(int timeout, byte[] tags,
			bool forceOnline, bool isFastEMV = false)
		{
			IDTechComm.setFastEMV(isFastEMV, "");
			IDTechComm comm = IDTechComm.currentComm("");
			if (comm != null)
			{
				comm.emvEvent = true;
			}

			byte[] packetReceived = new byte[3620];
			byte[] packetToSend = new byte[3624];
			
			IDTechComm.setListenTimeout((timeout + 15) * 1000, "");
			IDT_Device._forceOnline = forceOnline;
			IDT_Device._timeout = timeout;

			IDTechComm c = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), "");
			if (c != null)
			{
				c.processingEMV = true;
			}
			string strTimeout = Common.getTimeout(timeout);
			string strTimeoutInverse = Common.getTimeout(timeout);

			if (tags == null)
			{
				tags = new byte[0];
			}

			Dictionary<string, string> dicT = Common.processTLVUnencrypted(tags, true);
			var amountSeperator = new char[] { '.' };
			byte[] tlv = Common.encodeTags(dicT);
			if (packetToSend.Length < 3660)
			{
				if (c != null)
				{
					c.processingEMV = false;
				}
				if (comm != null)
				{
					comm.emvEvent = false;
				}
				return RETURN_CODE.L100_EMV_READER_ERROR;
			}
			IDTechComm.waitForAdditionalData(true, "");
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
			{
				if (c != null)
				{
					c.processingEMV = false;
				}
				Profile.resumeListen(comm);
				if (comm != null)
				{
					comm.emvEvent = false;
				}
				return rtn;
			}

			// As in start, a successful send stamps emvStart and clears emvEvent but leaves
			// processingEMV set.
			emvStart = DateTime.Now;

			if (comm != null)
			{
				comm.emvEvent = false;
			}

			return rtn;
		}

		/// <summary>
		/// Answers an LCD prompt from the reader. A message selection is acknowledged with an AR
		/// response packet; every other mode builds a CPR string from the mode and selection and
		/// writes it with EMV listening paused.
		/// </summary>
		public static RETURN_CODE emv_callbackResponseLCD(EMV_LCD_DISPLAY_MODE type, byte selection)
		{
			IDTechComm comm = Profile.getComm(IDT_Device._deviceType, IDT_Device._connectionType, "");

			if (type == EMV_LCD_DISPLAY_MODE.MESSAGE_SELECTION)
			{
				// For message selection, an AR response packet is written and reported as the
				// emvMessageSelectGo bytes through the data-sent callback, without building a CPR
				// string.
				comm.writeARResponsePacket();
				IDT_Device.sendDataSentCallback(comm.getDeviceType(), Common.getByteArray(Constants.emvMessageSelectGo), comm.IP);
				comm.resumeEMVListen();
				return RETURN_CODE.EMV_SUCCESS;
			}

			byte[] packetReceived = new byte[13];
			byte[] packetToSend2 = new byte[14];

			StringBuilder send = new StringBuilder();
			// Selection and mode are written as two uppercase hex digits; selection 5 gives "05".
			string strSelection = selection.ToString("X2");
			string strType = ((int)type).ToString("X2");
			if (type == EMV_LCD_DISPLAY_MODE.ENTER_AMOUNT)
			{
				// Amount entry sends only the mode after its prefix; other modes add the delimiter
				// and the selected item.
				send.Append(Constants.packetStartCPRAmountEnter + strType);
			}
			else
			{
				send.Append(Constants.packetStartCPR + strType + Constants.cprParamDelimiter + strSelection);
			}
			if (packetToSend2.Length < 15)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			// Listening is paused around the raw write so the listener does not take bytes meant
			// for this exchange, then resumed.
			comm.pauseEMVListen();
			comm.usb_com_Write(packetToSend2);
			IDT_Device.sendDataSentCallback(comm.getDeviceType(), packetToSend2, comm.IP);
			comm.resumeEMVListen();
			return RETURN_CODE.EMV_SUCCESS;
		}

		/// <summary>
		/// Answers a PIN prompt. Except for NO_PIN_ENTERED, PIN must be non-null and non-empty. The
		/// three accepted layouts differ in whether a KSN field is included.
		/// </summary>
		public static RETURN_CODE emv_callbackResponsePIN(EMV_PIN_MODE type, byte[] KSN, byte[] PIN)
		{
			byte[] packetReceived = new byte[0];
			byte[] packetToSend = new byte[32];
			if (type != EMV_PIN_MODE.NO_PIN_ENTERED)
			{
				if (PIN == null)
					return RETURN_CODE.PIN_BLOCK_IS_NULL;
				if (PIN.Length == 0)
					return RETURN_CODE.PIN_BLOCK_IS_EMPTY;
			}

			StringBuilder send = new StringBuilder();
			int dataLen = 0;
			int iPinType = (int)type;
			if (type == EMV_PIN_MODE.NO_PIN_ENTERED)
			{
				send.Append(Constants.packetStartCPRPINNoEnter);
			}
			else if ((type == EMV_PIN_MODE.PIN_ENTERED_ONLINE_DUKPT) ||
					(type == EMV_PIN_MODE.PIN_ENTERED_OFFLINE) ||
					(type == EMV_PIN_MODE.PIN_ENTERED_MKSKPIN))
			{
				// Online DUKPT, offline and MKSK modes send the total length, the mode, the PIN
				// length and the PIN as hex; total length = packetHeaderCPRExtraPINLen + PIN
				// length, in two hex digits.
				dataLen = Constants.packetHeaderCPRExtraPINLen + PIN.Length;
				send.Append(dataLen.ToString("X2") + Constants.cprParamDelimiter);
				send.Append(iPinType.ToString("X2"));
				send.Append(Constants.cprParamDelimiter);
				send.Append(PIN.Length.ToString("X2") + Constants.cprParamDelimiter + Common.getHexStringFromBytes(PIN));
			}
			else
			{
				// Other PIN modes also carry the KSN: total = two header lengths + KSN length +
				// PIN length. A null KSN counts as 0 bytes.
				dataLen = Constants.packetHeaderCPRExtraPINLen + (KSN ?? new byte[0]).Length + Constants.packetHeaderCPRExtraPINLen + PIN.Length;
				send.Append(dataLen.ToString("X2") + Constants.cprParamDelimiter);
				send.Append(iPinType.ToString("X2"));
				send.Append((KSN ?? new byte[0]).Length.ToString("X2") + Constants.cprParamDelimiter + Common.getHexStringFromBytes(KSN));
				send.Append(PIN.Length.ToString("X2") + Constants.cprParamDelimiter + Common.getHexStringFromBytes(PIN));
			}

			// Prepends the packet start constant to the built fields and converts the whole string
			// to bytes.
			byte[] packetToSend2 = Common.getByteArray(Constants.packetStart + send.ToString());
			if (packetToSend.Length < 33)
				return RETURN_CODE.L100_EMV_READER_ERROR;

			IDTechComm comm = Profile.getComm(IDT_Device._deviceType, IDT_Device._connectionType, "");

			comm.pauseEMVListen();
			comm.usb_com_Write(packetToSend);
			IDT_Device.sendDataSentCallback(comm.getDeviceType(), packetToSend, comm.IP);
			comm.resumeEMVListen();
			return RETURN_CODE.EMV_SUCCESS;
		}

		/// <summary>
		/// Sends swiped track data back to the reader, then feeds the reply through the comm's
		/// packet parser and starts the EMV callback parser with the emvStartCMS bytes.
		/// </summary>
		public static RETURN_CODE emv_callbackResponseMSR(byte[] MSR)
		{
			byte[] packetReceived = new byte[0];
			byte[] packetToSend = new byte[1536];
			StringBuilder sb = new StringBuilder();
			int tracksSize = MSR.Length;
			// The track length is split into two bytes and written low byte first: 300 bytes
			// (0x012C) gives "2C01". Lengths of 65536 or more lose their upper bits.
			byte iDataLen1 = (byte)((tracksSize & 0x0000FF00) >> 8);
			byte iDataLen0 = (byte)(tracksSize & 0x000000FF);
			sb.Append(iDataLen0.ToString("X2"));
			sb.Append(iDataLen1.ToString("X2"));
			sb.Append(Common.getHexStringFromBytes(MSR));
			byte[] packetToSend2 = Common.getByteArray(Constants.packetStart + sb.ToString());
			if (packetToSend.Length < 1540)
				return RETURN_CODE.L100_EMV_READER_ERROR;
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
			{
				return rtn;
			}

			// The reply is wrapped into an event packet; a byte value of 0x09 at index 27 is
			// changed to 0x27 before parsing.
			byte[] eventPacket = Common.makeCommand(packetReceived);
			if (eventPacket.Length > 28)
			{
				if (eventPacket[27] == 0x09)
				{
					eventPacket[27] = (byte)0x27;
				}
			}
			Data_In_ProcessPacketDelegate parseData = Profile.getComm(IDT_Device._deviceType, IDT_Device._connectionType, "").parseData;
			parseData(eventPacket);
			Data_In_ProcessPacketDelegate parseEMVCallback = Profile.getComm(IDT_Device._deviceType, IDT_Device._connectionType, "").parserEMVCallback;
			parseEMVCallback(Common.getByteArray(Constants.emvStartCMS));
			return rtn;
		}

		/// <summary>
		/// Sends the authentication request. With auto-authenticate on and stored tags present, the
		/// caller's TLV is replaced by a copy of those tags. It uses _forceOnline and _timeout from
		/// the last start or activate call.
		/// </summary>
		public static RETURN_CODE emv_authenticateTransaction(byte[] updatedTLV)
		{
			if (IDT_Device._autoAuthenticate)
			{
				if (IDT_Device._autoAuthenticateTags != null)
				{
					// A copy is made so the stored tags are not shared with the send buffer or
					// changed by later processing.
					updatedTLV = new byte[IDT_Device._autoAuthenticateTags.Length];
					Array.Copy(IDT_Device._autoAuthenticateTags, updatedTLV, updatedTLV.Length);
				}
			}
			IDTechComm currentComm = IDTechComm.currentComm("");
			if(currentComm != null)
			{
				currentComm.emvEvent = true;
			}
			byte[] packetReceived = new byte[3828];
			byte[] packetToSend = new byte[3832];
			IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), "");
			if (comm != null)
			{
				comm.processingEMV = true;
			}
			// A null TLV becomes empty, so the hex conversion below always gets an array.
			if (updatedTLV == null)
			{
				updatedTLV = new byte[0];
			}

			IDTechComm.waitForAdditionalData(true, "");
			// The key field depends on the force-online flag stored by start or activate; if
			// neither ran, the default of the static field is used.
			string strKey = IDT_Device._forceOnline ? Constants.forceOnline : Constants.safoutParamHex00;
			string strTimeout = Common.getTimeout(IDT_Device._timeout);
			byte[] packet = Common.getByteArray(Constants.startPrefixSAFAuthenticateVP8800 
				+ strKey + strTimeout + Common.getHexStringFromBytes(updatedTLV));
			if (packetToSend.Length < 3848)
			{
				if (comm != null)
				{
					comm.processingEMV = false;
				}
				if (currentComm != null)
				{
					currentComm.emvEvent = false;
				}
				return RETURN_CODE.L100_EMV_READER_ERROR;
			}
			IDTechComm c = Profile.getComm(IDT_Device._deviceType, IDT_Device._connectionType, "");
			// The EMV listener is paused before the send; the failure path resumes it through
			// Profile.resumeListen.
			c.pauseEMVListen();
			IDTechComm.waitForAdditionalData(true, "");
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");
			if (rtn != RETURN_CODE.EMV_SUCCESS)
			{
				if(comm != null)
				{
					comm.processingEMV = false;
				}
				if (currentComm != null)
				{
					currentComm.emvEvent = false;
				}
				Profile.resumeListen(currentComm);
				return rtn;
			}

			// On success, emvEvent is cleared but processingEMV stays true until completion or
			// cancel.
			emvStart = DateTime.Now;

			if (currentComm != null)
			{
				currentComm.emvEvent = false;
			}
			return rtn;
		}

		/// <summary>
		/// Completes a transaction with the host result. commError chooses the error-detect field.
		/// The auth code, issuer data and scripts are included only when there was no comm error,
		/// and the extra TLV is always appended.
		/// </summary>
		public static RETURN_CODE emv_completeTransaction(bool commError, byte[] authCode, byte[] iad, byte[] tlvScripts, byte[] tlv)
		{
			byte[] packetReceived = new byte[3872];
			byte[] packetToSend = new byte[3876];
			IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), "");
			if (comm != null)
			{
				// processingEMV is cleared up front, so the EMV-processing state ends even if the
				// send below fails.
				comm.processingEMV = false;
			}

			string errorDetect = (commError ? Constants.safoutParamHex00 : Constants.safoutParamHex01);

			if ((tlvScripts != null) && (tlvScripts.Length > 0))
			{
				string hidden = Common.getHexStringFromBytes(tlvScripts);
			}

			string authCodeS = "";
			string iadS = "";
            string scriptsS = "";
			if (!commError)
			{
				if (authCode != null)
				{
					// Each optional field is written as delimiter + tag + length in two hex digits
					// + hex data; a 2-byte auth code {0x30, 0x30} gives the delimiter followed by
					// "A0023030".
					authCodeS = Constants.mdmParamDelimiter + "A0" + authCode.Length.ToString("X2") + Common.getHexStringFromBytes(authCode);
				}
				if (iad != null)
				{
					iadS = Constants.mdmParamDelimiter + "A2" + iad.Length.ToString("X2") + Common.getHexStringFromBytes(iad);
				}
				if (tlvScripts != null)
				{
					scriptsS = Common.getHexStringFromBytes(tlvScripts);
				}
			}

			string tlvS = "";
			if (tlv != null)
			{
				// Uppercasing matters because the "820100" search below compares case-sensitively
				// against the hex text.
				tlvS = Common.getHexStringFromBytes(tlv).ToUpper();
			}

			// When the TLV hex contains "820100", every occurrence is removed and
			// _bypassCompletion is set for later processing.
			if(tlvS.Contains("820100"))
            {
				IDT_Device._bypassCompletion = true;
				tlvS = tlvS.Replace("820100", "");
            }

			// The text frame is "STX", "MDM", the error flag, then the optional fields and the
			// TLV, with the fields separated by mdmParamDelimiter.
			byte[] packet = Common.getByteArray("STX" + Constants.mdmParamDelimiter + "MDM" + Constants.mdmParamDelimiter +
					errorDetect + authCodeS + iadS + scriptsS + tlvS);
			if (packetToSend.Length < 3952)
				return RETURN_CODE.L100_EMV_READER_ERROR;

			IDTechComm c = Profile.getComm(IDT_Device._deviceType, IDT_Device._connectionType, "");
			c.pauseEMVListen();

			IDTechComm.waitForAdditionalData(true, "");
			RETURN_CODE rtn = IDTechComm.sendCommand(packetToSend, ref packetReceived, true, "");

			IDTechComm currentComm = IDTechComm.currentComm("");
			// On failure, processingEMV is cleared again and listening resumes; on success only
			// emvStart and emvEvent are updated.
			if (rtn != RETURN_CODE.EMV_SUCCESS)
			{
				if (comm != null)
				{
					comm.processingEMV = false;
				}
				Profile.resumeListen(currentComm);
				return rtn;
			}

			emvStart = DateTime.Now;

			if (currentComm != null)
			{
				currentComm.emvEvent = false;
			}
			return rtn;
		}
	}
}
