/*
 * Starts a contactless transaction by sending the amount (9F02), other-amount (9F03) and
 * transaction-type (9C) tags with a timeout in one reader command, then turns the reply into a
 * return code. It also has a second start routine for the KIII path and entry points for FeliCa
 * authentication and MAC reads. Before sending, ctls_startTransaction sets shared static state:
 * the fast-EMV flag, the listen timeout, IDT_Device._forceOnline and _timeout, and the comm's
 * emvEvent flag. emvEvent is cleared on the failure and final paths but stays set when
 * OK_NEXT_COMMAND is returned. The FeliCa entry points resolve a connection for an address and
 * pass the work to the per-address instance from classDict.
 */
using System;
using System.Collections.Generic;
using IDTechSDK;

namespace NEO2_ctls
{
  internal partial class IDTech_ctls
  {
    public static IDTechSDK.RETURN_CODE ctls_startTransaction(double amount, double amtOther, int exponent, int type, int timeout, byte[] tags, bool forceOnline, bool isFastEMV = false)
    {
      // The amounts and the timeout are range-checked before any shared state is touched, so a
      // rejected call leaves the comm and device settings unchanged.
      double limit = (double)0x999999999999;

      if(amount < 0 || amount > limit)
      {
        return IDTechSDK.RETURN_CODE.RETURN_CODE_BAD_PARAMETER_AMOUNT;
      }
      if(amtOther < 0 || amtOther > limit)
      {
        return IDTechSDK.RETURN_CODE.RETURN_CODE_BAD_PARAMETER_OTHER_AMOUNT;
      }
      if(timeout < 0 || timeout > 255)
      {
        return IDTechSDK.RETURN_CODE.RETURN_CODE_BAD_PARAMETER_TIMEOUT;
      }
      IDTechComm.setFastEMV(isFastEMV);
      IDTechComm comm = IDTechComm.currentComm();
      comm.clearAllCallbacks();
      byte[] response = new byte[1500];
      byte[] command = new byte[200];
      bool needsResponse = true;

      // The listen timeout is two seconds shorter than the command timeout and is given in
      // milliseconds; for example, timeout 30 gives 28000.
      IDTechComm.setListenTimeout((timeout - 2) * 1000);

      IDT_Device._forceOnline = forceOnline;
      IDT_Device._timeout = timeout;
      // A null tag array is treated as empty, so the dictionary then holds only the tags generated
      // below.
      if (tags == null)
      {
        tags = new byte[0];
      }
      Dictionary<string, string> strTags = Common.processTLVUnencrypted(tags, false);
      string dataType;
      char[] charDelimiter = { (char)46 };
      if (!strTags.TryGetValue("9F02", out dataType))
      {
        // Builds the 9F02 digit string from the amount's decimal text only when the caller's tags
        // do not already supply it. Char 46 is '.', and 48 is '0'. For example, amount 12.5 with
        // exponent 2 splits into "12" and "5". The fraction is right-padded to "50" and cut to
        // exponent digits, and the whole part is placed left of it, giving "000000001250".
        string[] splitWhole = amount.ToString(System.Globalization.CultureInfo.InvariantCulture).Split(charDelimiter);
        char[] wholePlace = new char[0];
        if (splitWhole.Length == 2)
        {
          wholePlace = splitWhole[1].ToCharArray();
        }
        char[] numericCurrency = new char[exponent];
        char[] decimalPlace = (splitWhole[0]).ToCharArray();
        for (int i = 0; i < exponent; i += 1)
        {
          numericCurrency[i] = (char)48;
        }
        // Only the first exponent fraction digits are kept, so extra digits are cut off, not
        // rounded. For example, 1.239 with exponent 2 keeps "23" and gives "000000000123".
        int lastString = numericCurrency.Length;
        if (wholePlace.Length < lastString)
        {
          lastString = wholePlace.Length;
        }
        for (int i = 0; i < lastString; i += 1)
        {
          numericCurrency[i] = wholePlace[i];
        }
        char[] newString = new char[12];
        for (int i = 0; i < newString.Length; i += 1)
        {
          newString[i] = (char)48;
        }
        int index = 0;
        // The whole-number digits are written just left of the exponent digits, and the zero fill
        // stays on the far left.
        int decIndex = 12 - decimalPlace.Length - numericCurrency.Length;
        while (index < decimalPlace.Length)
        {
          newString[decIndex++] = decimalPlace[index++];
        }
        index = 0;
        decIndex = 12 - numericCurrency.Length;
        while (index < numericCurrency.Length)
        {
          newString[decIndex++] = numericCurrency[index++];
        }
        strTags.Add("9F02", new string(newString));
      }
      if (!strTags.TryGetValue("9F03", out dataType))
      {
        // This mirrors the 9F02 construction, using amtOther. For example, amtOther 0 with
        // exponent 2 becomes "000000000000".
        string[] splitOther = amtOther.ToString(System.Globalization.CultureInfo.InvariantCulture).Split(charDelimiter);
        char[] otherPlace = new char[0];
        if (splitOther.Length == 2)
        {
          otherPlace = splitOther[1].ToCharArray();
        }
        char[] numericOther = new char[exponent];
        char[] decimalPlace = (splitOther[0]).ToCharArray();
        for (int i = 0; i < exponent; i += 1)
        {
          numericOther[i] = (char)48;
        }
        int lastString = numericOther.Length;
        if (otherPlace.Length < lastString)
        {
          lastString = otherPlace.Length;
        }
        for (int i = 0; i < lastString; i += 1)
        {
          numericOther[i] = otherPlace[i];
        }
        char[] newString = new char[12];
        for (int i = 0; i < newString.Length; i += 1)
        {
          newString[i] = (char)48;
        }
        int index = 0;
        int decIndex = 12 - decimalPlace.Length - numericOther.Length;
        while (index < decimalPlace.Length)
        {
          newString[decIndex++] = decimalPlace[index++];
        }
        index = 0;
        decIndex = 12 - numericOther.Length;
        while (index < numericOther.Length)
        {
          newString[decIndex++] = numericOther[index++];
        }
        strTags.Add("9F03", new string(newString));
      }
      // A caller-supplied 9C tag takes precedence over the type argument, which is written as
      // two hex digits.
      if (!strTags.TryGetValue("9C", out dataType))
      {
        strTags.Add("9C", type.ToString("X2"));
      }

      // These listener calls run before sendCommand, and the additional-data wait they start is
      // cancelled again on the error branches below.
      IDTechComm.possibleResponse();
      IDTechComm.waitForAdditionalData(true);
      IDTechComm.possibleResponse();

      // The payload is the timeout as one hex byte followed by the encoded tag bytes. For example,
      // timeout 30 starts the payload with "1E".
      command = IDTechSDK.Common.grsiP2Command(0x82, 0x0B, IDTechSDK.Common.getByteArray(timeout.ToString("X2") + IDTechSDK.Common.getHexStringFromBytes(IDTechSDK.Common.encodeTags(strTags))));

      IDTechSDK.RETURN_CODE returnCode = RETURN_CODE.RETURN_CODE_OK;
      // grsiP2Command must return at least two bytes here, or the call fails with
      // RETURN_CODE_BAD_COMMAND before emvEvent is set.
      if (command.Length < 2)
      {
        return IDTechSDK.RETURN_CODE.RETURN_CODE_BAD_COMMAND;
      }
      if(comm != null)
      {
        comm.emvEvent = true;
      }

      returnCode = IDTechSDK.IDTechComm.sendCommand(command, ref response, needsResponse, timeout);
      if (returnCode == RETURN_CODE.RETURN_CODE_TIMEOUT)
      {
        returnCode = RETURN_CODE.RETURN_CODE_RESPONSE_TIMEOUT;
      }
      else if (response.Length > 1 && response[1] != 0 && response[3] == 0)
      {
        // When byte 3 is zero and byte 4 is 0x83, the reply goes to the parser and the caller gets
        // OK_NEXT_COMMAND with emvEvent still set. Any other byte 4 clears emvEvent, cancels the
        // data wait and maps bytes 5 and 6 to an error code.
        if (response[4] == 0x83)
        {
          if (comm != null)
          {
            comm.parse.processReceivedData(IDT_Device.getDeviceType(), response, comm);
          }
          return IDTechSDK.RETURN_CODE.RETURN_CODE_OK_NEXT_COMMAND;
        }
        else
        {
          if(comm != null)
          {
            comm.emvEvent = false;
          }

          IDTechComm.cancelWaitForAdditionalData();
          return Common.getIDGError(response[5], response[6]);
        }
      }
      else if (response.Length > 3 && response[1] != 0)
      {
        // Status bytes 0x64 and 0x65 are handled the same way as a zero status byte.
        if (response[3] == 0x65 || response[3] == 0x64)
        {
          if (response[4] == 0x83)
          {
            if (comm != null)
            {
              comm.parse.processReceivedData(IDT_Device.getDeviceType(), response, comm);
            }
            return IDTechSDK.RETURN_CODE.RETURN_CODE_OK_NEXT_COMMAND;
          }
          else
          {
            if (comm != null)
            {
              comm.emvEvent = false;
            }

            IDTechComm.cancelWaitForAdditionalData();
            return Common.getIDGError(response[5], response[6]);
          }
        }
      }

      // Both remaining paths clear emvEvent and return the code from sendCommand.
      if (returnCode != IDTechSDK.RETURN_CODE.RETURN_CODE_OK)
      {
        if (comm != null)
        {
          comm.emvEvent = false;
        }
        return returnCode;
      }
      if(comm != null)
      {
        comm.emvEvent = false;
      }
      return returnCode;
    }

    public static IDTechSDK.RETURN_CODE ctls_startTransactionKIII(double amount, double amtOther, int exponent, int type, int timeout, byte[] tags, bool forceOnline)
    {
      byte[] response = new byte[1500];
      // The command buffer sent below is this freshly allocated 200-byte array.
      byte[] command = new byte[200];
      bool needsResponse;

      needsResponse = true;
      // A fixed 60-second timeout replaces whatever the caller passed.
      timeout = 60;

      IDTechSDK.RETURN_CODE returnCode = RETURN_CODE.RETURN_CODE_OK;

      if (command.Length < 2)
      {
        return IDTechSDK.RETURN_CODE.RETURN_CODE_BAD_COMMAND;
      }

      // The USB bus is reset before the command is sent.
      IDTechComm.forceResetUSBBusKIII();

      returnCode = IDTechComm.sendCommandKIII(command, ref response, needsResponse, timeout);
      if (returnCode == RETURN_CODE.RETURN_CODE_TIMEOUT)
      {
        returnCode = RETURN_CODE.RETURN_CODE_RESPONSE_TIMEOUT;
        return returnCode;
      }

      // These status checks match the ones in ctls_startTransaction, but there is no 0x83 case, so
      // a matching status always becomes an IDG error.
      if (response.Length > 1 && response[1] != 0 && response[3] == 0)
      {
        IDTechComm.cancelWaitForAdditionalDataKIII();
        return Common.getIDGError(response[5], response[6]);
      }
      else if (response.Length > 3 && response[1] != 0)
      {
        if (response[3] == 0x65 || response[3] == 0x64)
        {
          IDTechComm.cancelWaitForAdditionalDataKIII();
          return Common.getIDGError(response[5], response[6]);
        }
      }
      return returnCode;
    }

    public static IDTechSDK.RETURN_CODE felica_authentication(byte[] key, string ip)
    {
      // An empty address falls back to the stored device address, while a null address is passed
      // on unchanged.
      if (ip != null && ip.Length == 0)
      {
        ip = IDT_Device._ip;
      }
      IDTechComm curComm = IDTechSDK.Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
      if(curComm == null)
      {
        return RETURN_CODE.RETURN_CODE_COMMS_ERROR_OFFLINE;
      }
      // The work runs on the instance that classDict returns for this address, using the comm that
      // was just checked for null.
      return classDict(ip).felica_authentication(key, ip, curComm);
    }

    private IDTechSDK.RETURN_CODE felica_authentication(byte[] key, string ip, IDTechComm comm)
    {
      byte[] response = new byte[1500];
      byte[] command = new byte[200];
      if (key == null)
      {
        return RETURN_CODE.RETURN_CODE_BAD_VALUES;
      }
      // The FeliCa key must be exactly 16 bytes long.
      if (key.Length != 0x10)
      {
        return RETURN_CODE.RETURN_CODE_BAD_LENGTH;
      }
      command = Common.grsiP2Command(0x01, 0x30, (byte[])key);
      if (command.Length < 2)
      {
        return RETURN_CODE.RETURN_CODE_BAD_COMMAND;
			}

      // The command runs with a fixed 30-second timeout.
      RETURN_CODE returnCode = comm.executeCommand(command, ref response, true, 30);

      if (returnCode != IDTechSDK.RETURN_CODE.RETURN_CODE_OK)
      {
        return returnCode;
      }

      // A 7-byte reply whose byte 6 is zero counts as success straight away.
      if (response.Length == 7 && response[6] == 0x00)
      {
        return RETURN_CODE.RETURN_CODE_OK;
      }

      // When byte 2 is 0x00 or 0x01, the status and error bytes sit two places further on. For
      // example, with response[2] equal to 0x01, the status is read from byte 8 and the error from
      // bytes 12 and 13.
      int num = 0;
      if (response.Length > 6)
      {
        if (response[2] == 0x00 || response[2] == 0x01)
        {
          num = 2;
        }
      }
      if (response[6 + num] != 0x00)
      {
        return IDTechSDK.Common.getIDGError(response[10 + num], response[11 + num]);
      }
      return returnCode;
    }

    public static IDTechSDK.RETURN_CODE felica_readWithMac(int numBlocks, byte[] blockList, ref byte[] blocks, string ip)
    {
      // Address resolution works as in felica_authentication, and the block data comes back
      // through blocks by reference.
      if (ip != null && ip.Length == 0)
      {
        ip = IDT_Device._ip;
      }
      IDTechComm curComm = IDTechSDK.Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
      if(curComm == null)
      {
        return RETURN_CODE.RETURN_CODE_COMMS_ERROR_OFFLINE;
      }
      return classDict(ip).felica_readWithMac(numBlocks, blockList, ref blocks, ip, curComm);
    }
  }
}
