/*
 * Sends LCD query commands to the reader and turns the replies into screen IDs, counts and name
 * tables. Each public static method resolves the `ip` argument, picks an `IDTechComm` through
 * `Profile.getComm`, and returns `RETURN_CODE_NOT_SUPPORT` when none is found. Otherwise it
 * forwards to a private instance overload on the object that `classDict(ip)` returns. Each shown
 * private overload builds a P2 frame with `Common.grsiP2Command` and runs it with
 * `comm.executeCommand`. It then skips an optional reply header, maps a nonzero status byte
 * through `Common.getIDGError`, and reads the payload that starts at offset `5 + headerLen`.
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
        /// Sends the `iplcd_COMMAND` frame with no payload and reports only success or failure; no
        /// reply payload is read.
        /// </summary>
        private RETURN_CODE lcd_clearScreenInfo(string ip, IDTechComm comm)
        {
            byte[] rData = new byte[Constants.LEN_RECV_DATA];
            byte[] data = new byte[Constants.LEN_WRITEDATA];

            // The `data` buffer allocated above is replaced here by the builder's result, so its
            // size has no effect on what is sent.
            data = Common.grsiP2Command(Constants.iplcd_CLASS, Constants.iplcd_COMMAND, null); // P2                                        

            // A frame shorter than three bytes is reported as an invalid parameter, and nothing is
            // sent to the device.
            if (data.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_PARAM_INVALID;
            }

            // The header flag is derived from `LENGTH_OF_PACKET_HEADER` being nonzero. A
            // transport-level failure is passed straight back to the caller.
            RETURN_CODE rt = comm.executeCommand(data, ref rData, (Constants.LENGTH_OF_PACKET_HEADER != 0), (int)Constants.LENGTH_OF_AES);

            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }

            // `headerLen` stays zero unless the reply is longer than three bytes and its first
            // byte is `SYMBOL_ESC` or `LCD_ESTABLISH`. In that case every later offset shifts by
            // `LCD_HEADER_LENGTH`.
            int headerLen = 0;

            if (rData.Length > 3)
            {
                if (rData[0] == (char)Constants.SYMBOL_ESC || rData[0] == (char)Constants.LCD_ESTABLISH)
                {
                    headerLen = Constants.LCD_HEADER_LENGTH;
                }
            }

            if (rData != null)
            {
                // The status byte is at `4 + headerLen`, and the byte before it is passed along to
                // `getIDGError` as well. With `headerLen` 0, a reply must be at least 6 bytes long
                // to be checked, and a nonzero byte at index 4 turns indices 3 and 4 into an error
                // code. Shorter replies fall through as success.
                if (rData.Length > (5 + headerLen) && rData[4 + headerLen] != 00)
                {
                    return Common.getIDGError(rData[3 + headerLen], rData[4 + headerLen]);
                }
            }
            
            // Success is reported by casting `Constants.NO_ERROR` to `RETURN_CODE`, not by
            // returning `RETURN_CODE_DO_SUCCESS`.
            rt = (RETURN_CODE)Constants.NO_ERROR;
            return rt;
        }

        public static RETURN_CODE lcd_getAllScreens(ref byte screenNumbers, ref Dictionary<ushort, string> returnScreens, string ip)
        {
            // A null `ip` is passed through unchanged. Only a string whose length equals
            // `SIZE_BYTE_NULL` is replaced by the device's stored `IDT_Device._ip`.
            if (ip != null)
            {
                if (ip.Length == (int)Constants.SIZE_BYTE_NULL)
                {
                    ip = IDT_Device._ip;
                }
            }

            // The comm object is chosen from the current device type, the connection type and the
            // resolved `ip`.
            IDTechComm comm = IDTechSDK.Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);

            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_SUPPORT;
            }

            // The per-`ip` instance returned by `classDict` performs the exchange.
            return classDict(ip).lcd_getAllScreens(ref screenNumbers, ref returnScreens, ip, comm);
        }

        /// <summary>
        /// Sends `lcd_COMMAND_0X52` with no payload and fills a table that maps each 16-bit screen
        /// ID to its name.
        /// </summary>
        private RETURN_CODE lcd_getAllScreens(ref byte screenNumbers, ref Dictionary<ushort, string> returnScreens, string ip, IDTechComm comm)
        {
            byte[] rData = new byte[Constants.LEN_RECV_DATA];
            byte[] data = new byte[Constants.LEN_WRITEDATA];

            data = Common.grsiP2Command(Constants.iplcd_CLASS, Constants.lcd_COMMAND_0X52, null); // P2         

            if (data.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_PARAM_INVALID;
            }

            RETURN_CODE rt = comm.executeCommand(data, ref rData, (Constants.LENGTH_OF_PACKET_HEADER != 0), (int)Constants.LENGTH_OF_AES);

            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }

            int headerLen = 0;

            if (rData.Length > 3)
            {
                if (rData[0] == (char)Constants.SYMBOL_ESC || rData[0] == (char)Constants.LCD_ESTABLISH)
                {
                    headerLen = Constants.LCD_HEADER_LENGTH;
                }
            }

            if (rData != null)
            {
                if (rData.Length > (5 + headerLen) && rData[4 + headerLen] != 00)
                {
                    return Common.getIDGError(rData[3 + headerLen], rData[4 + headerLen]);
                }
            }

            // `screenNumbers` is written only when the reply is longer than `6 + headerLen`. It
            // takes the single byte at `5 + headerLen`, so otherwise the caller's value is left as
            // it was.
            if (rData.Length > (6 + headerLen))
            {
                screenNumbers = rData[5 + headerLen];
            }
             
            // Once the status check passes, the caller always receives a new, possibly empty
            // dictionary.
            returnScreens = new Dictionary<ushort, string>();

            if (rData.Length > 6 + headerLen)
            {
                // `limit` is built from the bytes at `5 + headerLen` (high) and `6 + headerLen`
                // (low). It bounds the entry area, which starts at `7 + headerLen`.
                int limit = rData[5 + headerLen] * Constants.TIMES_OF_0X100 + rData[6 + headerLen];

                // req[payload 1st pair] - req[payload last pair]
                for (int rdata_index = Constants.START_WITH_INDEX_0 + 7 + headerLen; 
                    rdata_index < Constants.NUM_OF_SCREENS_1 + limit + 7 + headerLen; 
                    rdata_index += Constants.NUM_OF_SCREENS_1)
                {
                    // Each entry needs two ID bytes, so the loop stops when fewer than two bytes
                    // remain in the reply.
                    if (rdata_index + 1 >= rData.Length)
                    {
                        break;
                    }

                    // Get the id pair
                    ushort screenIndex = (ushort)(rData[rdata_index++] * Constants.TIMES_OF_0X100 + rData[rdata_index++]);
                    // The name starts right after the two ID bytes.
                    int start_index = rdata_index;
                    // The name scan never passes the end of the entry area or the end of the
                    // buffer, so a missing terminator ends the name at whichever limit comes
                    // first.
                    int end_index = Math.Min(limit + 7 + headerLen, rData.Length);

                    // Get until meet the Terminator Size ('\0')
                    while (rdata_index < end_index && rData[rdata_index] != (int)Constants.SIZE_BYTE_NULL)
                    {
                        rdata_index++;
                    }

                    // The name is empty when a terminator directly follows the ID. After the copy,
                    // the loop step advances `rdata_index` by `NUM_OF_SCREENS_1` from where the
                    // scan stopped, which is the terminator byte when one was found.
                    byte[] nameNo0 = new byte[rdata_index - start_index];
                    System.Array.Copy(rData, start_index, nameNo0, Constants.BYTE_COPY_START_WITH_0, nameNo0.Length);

                    // Name bytes are decoded as UTF-8.
                    string screenName = Encoding.UTF8.GetString(nameNo0);

                    // When an ID repeats, the later entry replaces the earlier one instead of
                    // throwing from `Add`.
                    if (returnScreens.ContainsKey(screenIndex))
                    {
                        returnScreens.Remove(screenIndex);
                    }

                    returnScreens.Add(screenIndex, screenName);
                }

            }
                        
            rt = (RETURN_CODE)Constants.NO_ERROR;
            return rt;
        }

        public static RETURN_CODE lcd_getAllObjects(string screenName, ref byte objectNumbers, ref Dictionary<ushort, string> returnObjects, string ip)
        {
            if (ip != null)
            {
                if (ip.Length == (int)Constants.SIZE_BYTE_NULL)
                {
                    ip = IDT_Device._ip;
                }
            }

            IDTechComm comm = IDTechSDK.Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);

            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_SUPPORT;
            }

            return classDict(ip).lcd_getAllObjects(screenName, ref objectNumbers, ref returnObjects, ip, comm);
        }

        /// <summary>
        /// Sends `lcd_COMMAND_0X53` with the screen name as payload and fills a table that maps
        /// each 16-bit object ID to its object name. The entry layout matches the screen list.
        /// </summary>
        private RETURN_CODE lcd_getAllObjects(string screenName, ref byte objectNumbers, ref Dictionary<ushort, string> returnObjects, string ip, IDTechComm comm)
        {
            byte[] rData = new byte[Constants.LEN_RECV_DATA];
            byte[] data = new byte[Constants.LEN_WRITEDATA];

            // A null name, or one whose length equals `SIZE_BYTE_NULL`, is rejected before any
            // frame is built.
            if (screenName == null || screenName.Length == (int)Constants.SIZE_BYTE_NULL)
            {
                return RETURN_CODE.RETURN_CODE_PARAM_INVALID;
            }

            // The screen name is passed through `convertCString` to form the command payload.
            data = Common.grsiP2Command(Constants.iplcd_CLASS, Constants.lcd_COMMAND_0X53, convertCString(screenName)); // P2                                        

            if (data.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_PARAM_INVALID;
            }

            RETURN_CODE rt = comm.executeCommand(data, ref rData, (Constants.LENGTH_OF_PACKET_HEADER != 0), (int)Constants.LENGTH_OF_AES);

            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }

            int headerLen = 0;

            if (rData.Length > 3)
            {
                if (rData[0] == (char)Constants.SYMBOL_ESC || rData[0] == (char)Constants.LCD_ESTABLISH)
                {
                    headerLen = Constants.LCD_HEADER_LENGTH;
                }
            }

            if (rData != null)
            {
                if (rData.Length > (5 + headerLen) && rData[4 + headerLen] != 00)
                {
                    return Common.getIDGError(rData[3 + headerLen], rData[4 + headerLen]);
                }
            }

            // `objectNumbers` takes only the byte at `5 + headerLen`, and only when the reply is
            // long enough. Otherwise the caller's value is kept.
            if (rData.Length > (6 + headerLen))
            {
                objectNumbers = rData[5 + headerLen];
            }
                       
            // A new dictionary is handed back even when the reply holds no entries.
            returnObjects = new Dictionary<ushort, string>();

            // req[payload 1st pair] - req[payload last pair]
            if (rData.Length > (7 + headerLen))
            {
                // HIGH_BYTE * 256 + LOW_BYTE
                int limit = rData[5 + headerLen] * Constants.TIMES_OF_0X100 + rData[6 + headerLen];

                // Parsing runs only when the reply is longer than `7 + headerLen`, one byte
                // stricter than the screen list. Each pass reads a two-byte ID, then name bytes up
                // to a terminator or to the `limit` bound.
                for (int rdata_index = Constants.START_WITH_INDEX_0 + 7 + headerLen; 
                    rdata_index < Constants.NUM_OF_SCREENS_1 + limit + 7 + headerLen; 
                    rdata_index += Constants.NUM_OF_SCREENS_1)
                {
                    // Stops when fewer than two bytes remain for an object ID.
                    if (rdata_index + 1 >= rData.Length)
                    {
                        break;
                    }

                    // Get the id pair
                    ushort objectIndex = (ushort)(rData[rdata_index++] * Constants.TIMES_OF_0X100 + rData[rdata_index++]);
                    // The name starts right after the two ID bytes.
                    int start_index = rdata_index;
                    // Caps the name scan at the end of the `limit`-sized entry area or at the end
                    // of the buffer.
                    int end_index = Math.Min(limit + 7 + headerLen, rData.Length);

                    // Get until meet the Terminator Size ('\0')
                    while (rdata_index < end_index && rData[rdata_index] != (int)Constants.SIZE_BYTE_NULL)
                    {
                        rdata_index++;
                    }

                    // The name is empty when a terminator directly follows the ID. The loop step
                    // then advances `rdata_index` by `NUM_OF_SCREENS_1` from where the scan
                    // stopped.
                    byte[] nameNo0 = new byte[rdata_index - start_index];
                    System.Array.Copy(rData, start_index, nameNo0, Constants.BYTE_COPY_START_WITH_0, nameNo0.Length);

                    // Name bytes are decoded as UTF-8.
                    string objectName = Encoding.UTF8.GetString(nameNo0);

                    // For a repeated object ID, the last name in the reply wins.
                    if (returnObjects.ContainsKey(objectIndex))
                    {
                        returnObjects.Remove(objectIndex);
                    }

                    returnObjects.Add(objectIndex, objectName);
                }

            }
                        
            rt = (RETURN_CODE)Constants.NO_ERROR;
            return rt;
        }

        public static RETURN_CODE lcd_queryScreenbyName(string screenName, ref byte result, string ip)
        {
            if (ip != null)
            {
                if (ip.Length == (int)Constants.SIZE_BYTE_NULL)
                {
                    ip = IDT_Device._ip;
                }
            }

            IDTechComm comm = IDTechSDK.Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);

            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_SUPPORT;
            }

            return classDict(ip).lcd_queryScreenbyName(screenName, ref result, ip, comm);
        }


        /// <summary>
        /// Sends `lcd_COMMAND_0X54` with the screen name as payload and returns one byte taken from
        /// the reply.
        /// </summary>
        private RETURN_CODE lcd_queryScreenbyName(string screenName, ref byte result, string ip, IDTechComm comm)
        {
            byte[] rData = new byte[Constants.LEN_RECV_DATA];
            byte[] data = new byte[Constants.LEN_WRITEDATA];

            // A null name, or one whose length equals `SIZE_BYTE_NULL`, is rejected before
            // sending.
            if (screenName == null || screenName.Length == (int)Constants.SIZE_BYTE_NULL)
            {
                return RETURN_CODE.RETURN_CODE_PARAM_INVALID;
            }

            data = Common.grsiP2Command(Constants.iplcd_CLASS, Constants.lcd_COMMAND_0X54, convertCString(screenName)); // P2                                        

            if (data.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_PARAM_INVALID;
            }

            RETURN_CODE rt = comm.executeCommand(data, ref rData, (Constants.LENGTH_OF_PACKET_HEADER != 0), (int)Constants.LENGTH_OF_AES);

            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }

            int headerLen = 0;

            if (rData.Length > 3)
            {
                if (rData[0] == (char)Constants.SYMBOL_ESC || rData[0] == (char)Constants.LCD_ESTABLISH)
                {
                    headerLen = Constants.LCD_HEADER_LENGTH;
                }
            }

            if (rData != null)
            {
                if (rData.Length > (5 + headerLen) && rData[4 + headerLen] != 00)
                {
                    return Common.getIDGError(rData[3 + headerLen], rData[4 + headerLen]);
                }
            }

            // Screen ID
            if (rData.Length > (6 + headerLen))
            {
                // Only the single byte at `5 + headerLen` is stored. When the reply is not longer
                // than `6 + headerLen`, `result` keeps the caller's value.
                result = rData[5 + headerLen];
            }
            
            rt = (RETURN_CODE)Constants.NO_ERROR;
            return rt;
        }

        public static RETURN_CODE lcd_queryObjectbyName(string screenName, ref byte objectNumbers, ref List<string> returnItems, string ip)
        {
            if (ip != null)
            {
                if (ip.Length == (int)Constants.SIZE_BYTE_NULL)
                {
                    ip = IDT_Device._ip;
                }
            }

            IDTechComm comm = IDTechSDK.Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);

            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_SUPPORT;
            }

            return classDict(ip).lcd_queryObjectbyName(screenName, ref objectNumbers, ref returnItems, ip, comm);
        }

        /// <summary>
        /// Sends `lcd_COMMAND_0X55` with the screen name as payload and collects plain names. These
        /// entries carry no ID bytes, so each one is just a terminated string.
        /// </summary>
        private RETURN_CODE lcd_queryObjectbyName(string screenName, ref byte objectNumbers, ref List<string> returnItems, string ip, IDTechComm comm)
        {
            byte[] rData = new byte[Constants.LEN_RECV_DATA];
            byte[] data = new byte[Constants.LEN_WRITEDATA];

            // A null name, or one whose length equals `SIZE_BYTE_NULL`, is rejected before
            // sending.
            if (screenName == null || screenName.Length == (int)Constants.SIZE_BYTE_NULL)
            {
                return RETURN_CODE.RETURN_CODE_PARAM_INVALID;
            }

            data = Common.grsiP2Command(Constants.iplcd_CLASS, Constants.lcd_COMMAND_0X55, convertCString(screenName)); // P2                                        

            if (data.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_PARAM_INVALID;
            }

            RETURN_CODE rt = comm.executeCommand(data, ref rData, (Constants.LENGTH_OF_PACKET_HEADER != 0), (int)Constants.LENGTH_OF_AES);

            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }

            int headerLen = 0;

            if (rData.Length > 3)
            {
                if (rData[0] == (char)Constants.SYMBOL_ESC || rData[0] == (char)Constants.LCD_ESTABLISH)
                {
                    headerLen = Constants.LCD_HEADER_LENGTH;
                }
            }

            if (rData != null)
            {
                if (rData.Length > (5 + headerLen) && rData[4 + headerLen] != 00)
                {
                    return Common.getIDGError(rData[3 + headerLen], rData[4 + headerLen]);
                }
            }

            if (rData.Length > (6 + headerLen))
            {
                // `objectNumbers` takes only the byte at `5 + headerLen`, and only when the reply
                // is longer than `6 + headerLen`.
                objectNumbers = rData[5 + headerLen];
            }
            
            // A new list is returned after a good status. Names keep reply order, and duplicates
            // are kept.
            returnItems = new List<string>();

            if (rData.Length > (7 + headerLen))
            {
                // `limit` is built from the bytes at `5 + headerLen` and `6 + headerLen`, and
                // bounds the name area that starts at `7 + headerLen`.
                int limit = rData[5 + headerLen] * Constants.TIMES_OF_0X100 + rData[6 + headerLen];

                for (int rdata_index = Constants.START_WITH_INDEX_0 + 7 + headerLen;
                    rdata_index < Constants.NUM_OF_SCREENS_1 + limit + 7 + headerLen;
                    rdata_index += Constants.NUM_OF_SCREENS_1)
                {
                    // No ID bytes precede a name here, so the loop only needs one remaining byte
                    // to continue.
                    if (rdata_index >= rData.Length)
                    {
                        break;
                    }

                    int start_index = rdata_index;
                    // The scan stops at the end of the name area or at the end of the buffer,
                    // whichever comes first.
                    int end_index = Math.Min(limit + 7 + headerLen, rData.Length);

                    // Get until meet the Terminator Size ('\0')
                    while (rdata_index < end_index && rData[rdata_index] != (int)Constants.SIZE_BYTE_NULL)
                    {
                        rdata_index++;
                    }

                    // A terminator at the start of an entry gives an empty string, which is still
                    // added to the list.
                    byte[] nameNo0 = new byte[rdata_index - start_index];
                    System.Array.Copy(rData, start_index, nameNo0, Constants.BYTE_COPY_START_WITH_0, nameNo0.Length);

                    string objectName = Encoding.UTF8.GetString(nameNo0);

                    returnItems.Add(objectName);
                }

            }
                        
            rt = (RETURN_CODE)Constants.NO_ERROR;
            return rt;
        }

        /// <summary>
        /// Resolves `ip` and the comm object the same way as the other entry points, then forwards
        /// the 16-bit `screenID` so that `result` and `screenName` can be filled by the instance
        /// overload.
        /// </summary>
        public static RETURN_CODE lcd_queryScreenbyID(ushort screenID, ref byte result, ref string screenName, string ip)
        {
            if (ip != null)
            {
                if (ip.Length == (int)Constants.SIZE_BYTE_NULL)
                {
                    ip = IDT_Device._ip;
                }
            }

            IDTechComm comm = IDTechSDK.Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);

            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_SUPPORT;
            }

            return classDict(ip).lcd_queryScreenbyID(screenID, ref result, ref screenName, ip, comm);
        }
    }
}
