/*
 * Runs a remote key injection exchange between a card reader and an HTTP key server, and also
 * holds a set of single-command device helpers. ws_processRKI_TWS copies the caller's record into
 * static fields and, if asked, fetches a token through tokenURL, getRKIToken and
 * getDataPowerToken; it then starts a BackgroundWorker and returns at once. The worker reads the
 * reader's serial number and CSK certificate and posts XML stage messages through postXMLData.
 * After each server reply, parseXML2 refills the static x fields that the next device step reads.
 * Those fields feed ws_sendCertificates, ws_keyRequest, ws_keyLoading and ws_verifyKeys in that
 * order, each framed by Common.grsiP2Command and sent with IDTechComm.sendCommand. Failures and
 * the closing done message are reformatted by cleanXML and written with IDT_Device.logXML, because
 * the caller only ever receives the result of the up-front checks.
 */
using System;
using System.Text;
using System.Linq;
using System.ComponentModel;
using IDTechSDK;
using System.Diagnostics;
using System.Reflection;
using System.Net;
using System.IO;
using System.Xml;
using System.Threading;
using System.Runtime.Serialization.Json;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Net.NetworkInformation;

namespace NEO2_ws
{
    /// <summary>
    /// All members are static, so every field below exists once per process. Every caller, and the
    /// worker thread started by ws_processRKI_TWS, reads and writes the same configuration and the
    /// same parsed server values.
    /// </summary>
    class IDTech_ws
    {
        /// <summary>
        /// Configuration copied from the twsRecord at the start of each ws_processRKI_TWS call. The
        /// worker reads kioskNumber, kioskLocation and connectionTimeout after that call has
        /// returned, so a second call made while a worker is still running changes what the first
        /// worker sends.
        /// </summary>
        static private String kioskLocation = "";
        static private String kioskNumber = "";
        static private String remoteKeyInjectionURL = "";
        /// <summary>
        /// Treated as seconds: every use multiplies it by 1000 before it reaches postXMLData or the
        /// token helpers. A record value of 30 therefore becomes an HttpWebRequest.Timeout of 30000
        /// ms. The initial 2000 is replaced by the record's value on every run.
        /// </summary>
        static private int connectionTimeout = 2000;
        static private String remoteKeyInjectionDiscoveryURL = "";
        /// <summary>
        /// Together these two flags choose the token path. useCSS alone routes to getRKIToken, and
        /// useToken alone routes to getDataPowerToken. With both set or both clear, either token
        /// method returns an empty string, which ws_processRKI_TWS then refuses with -5 if a token
        /// was requested.
        /// </summary>
        static private Boolean useToken = false;
        static private Boolean useCSS = false;
        /// <summary>
        /// Credentials that ws_processRKI_TWS passes to getRKIToken. parseXML2 also overwrites
        /// token when a server reply contains a token element, and the next run replaces it again
        /// from the record.
        /// </summary>
        static private String token = "";
        static private String key = "";
        static private String application = "";
        static private String applicationProfile = "";
        static private String lastAccessToken = "";
        static private DateTime TokenExpiration = DateTime.Now;
        /// <summary>
        /// Cleared at the start of getDataPowerToken and filled with exception text when a request
        /// step throws. After an empty result it is the only record of why the call failed.
        /// getRKIToken does not touch it.
        /// </summary>
        static private String _lastdatapowertokenerror = "";
        /// <summary>
        /// Cache for tokenURL. Once a discovery reply has supplied a url, tokenURL returns this
        /// value without any network call for the rest of the process, whatever discovery URL it is
        /// given later.
        /// </summary>
        static private String rkiurl = "";
        /// <summary>
        /// Written by whichever token method ran last and read by postXMLData to shape the
        /// Authorization header. When true the header value is sent as given with a JSON Accept
        /// header; when false it is prefixed with Basic.
        /// </summary>
        static private Boolean isRKIToken = false;

        
        /// <summary>
        /// Fields filled by parseXML2 from the most recent server reply, one per recognised element
        /// name. The worker reads xE_Cert, xS_Cert, xNonceH, xSign2, xSKT, xEKS, xNumKeys,
        /// xCmdStatus, xStage and xTextResponse to decide its next device step. The worker also
        /// tests xKioskNumber and xKioskLocation when building later stage messages.
        /// </summary>
        static private String xSource = "";
        static private String xAmount = "";
        static private String xPAN = "";
        static private String xExp = "";
        static private String xTrack2 = "";
        static private String xKSN = "";
        static private String xTranCode = "";
        static private String xMethod = "";
        static private String xCardBrand = "";
        static private String xInvoice = "";
        static private String xMaskedPan = "";
        static private String xMaskedTrack = "";
        static private String xMerchantName = "";
        static private String xKioskLocation = "";
        static private String xKioskNumber = "";
        static private String xSimulate = "";
        static private Boolean xPANError = false;
        static private Boolean xAcctError = false;
        static private String xStage = "";
        static private String xE_Cert = "";
        static private String xS_Cert = "";
        static private String xNonceH = "";
        static private String xSign2 = "";
        static private String xSKT = "";
        static private String xEKS = "";
        static private String xTextResponse = "";
        static private String xNumKeys = "";
        static private String xUseToken = "";
        /// <summary>
        /// The only parsed value the worker tests to abort after a reply. The text E, in either
        /// letter case, stops the run and logs xStage joined with xTextResponse.
        /// </summary>
        static private String xCmdStatus = "";
        static private String xFile = "";

        /// <summary>
        /// DLL Version
        /// </summary>
        /// <returns>String</returns>
        static public String DLL_Version()
        {
            // Both values come from the file version resource of the executing assembly's file on
            // disk, read once per property. The result is ProductName, a newline, the text
            // Version: and then FileVersion. ws_processRKI_TWS builds the same string inline.
            String devid = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).ProductName;
            String ver_string = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
            return String.Format("{0}\nVersion: {1}", devid, ver_string);

        }
        /// <summary>
        /// Device Initialization
        /// </summary>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_initializeDevice()
        {
            // sendCommand replaces receivedData through the ref argument. The overload used here
            // takes a 2000 ms timeout, and its result is cast to RETURN_CODE.
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[4];

            if (cmd.Length < 2)
                return (IDTechSDK.RETURN_CODE)(-2);

            // A transport failure is returned unchanged before any reply byte is looked at. This
            // means a success result here is what allows the reply to be indexed below.
            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, 2000, "");
            if (error != IDTechSDK.RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return error;
            }
            // The reply is accepted when byte 4 is zero and at least 12 bytes arrived. Byte 4 is
            // indexed before the length is tested, so this relies on a successful sendCommand
            // returning at least five bytes; a shorter reply throws IndexOutOfRangeException.
            if ((receivedData[4] != 0x00) || (receivedData.Length < 12))
            {
                // A rejected reply of 11, 12 or 13 bytes whose byte 9 is 0x4E is turned into a
                // code, with bytes 9 and 10 read as a big-endian pair. For example, 0x4E and 0x05
                // give 0x4E05, which is 19973. Every other rejected reply becomes -3.
                if ((receivedData.Length == 11) || (receivedData.Length == 12) || (receivedData.Length == 13))
                {
                    if (receivedData[9] == 0x4E)
                        return (IDTechSDK.RETURN_CODE)((receivedData[9] << 8) + receivedData[10]);
                }
                return (IDTechSDK.RETURN_CODE)(-3);
            }
            // Reached only when the transport succeeded, byte 4 was zero and the reply was 12
            // bytes or longer; the transport's success code is returned.
            return error;
        }
        /// <summary>
        /// Validates X509 Certificate Tree
        /// </summary>
        /// <returns>RETURN_CODE</returns>
        static public IDTechSDK.RETURN_CODE ws_ValidateCertificateTree()
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[8];

            if (cmd.Length < 4)
                return (IDTechSDK.RETURN_CODE)(-2);

            // Reply handling matches ws_initializeDevice. Transport errors pass through; a
            // rejected 11 to 13 byte reply with 0x4E at byte 9 gives (byte 9 << 8) + byte 10; any
            // other rejection gives -3.
            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, 2000, "");
            if (error != IDTechSDK.RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return error;
            }
            if ((receivedData[4] != 0x00) || (receivedData.Length < 12))
            {
                if ((receivedData.Length == 11) || (receivedData.Length == 12) || (receivedData.Length == 13))
                {
                    if (receivedData[9] == 0x4E)
                        return (IDTechSDK.RETURN_CODE)((receivedData[9] << 8) + receivedData[10]);
                }
                return (IDTechSDK.RETURN_CODE)(-3);
            }
            return error;
        }
        /// <summary>
        /// Set the device serial number (only for M010/M010 device)
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_setSerialNumber(String serialNumber)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            // A null serialNumber gives -1. Any length other than exactly ten characters gives -2,
            // so both a nine- and an eleven-character serial are refused before the device is
            // contacted.
            if (serialNumber == null)
                return (IDTechSDK.RETURN_CODE)(-1);
            if (serialNumber.Length != 10)
                return (IDTechSDK.RETURN_CODE)(-2);

            // The reply is judged by the same rules as ws_initializeDevice. These are: 2000 ms
            // timeout, byte 4 zero and at least 12 bytes for success, and the 0x4E pair or -3
            // otherwise.
            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, 2000, "");
            if (error != IDTechSDK.RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return error;
            }
            if ((receivedData[4] != 0x00) || (receivedData.Length < 12))
            {
                if ((receivedData.Length == 11) || (receivedData.Length == 12) || (receivedData.Length == 13))
                {
                    if (receivedData[9] == 0x4E)
                        return (IDTechSDK.RETURN_CODE)((receivedData[9] << 8) + receivedData[10]);
                }
                return (IDTechSDK.RETURN_CODE)(-3);
            }
            return error;
        }
        /// <summary>
        /// Load X509 DER certificate into device flash
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dataDER"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_loadSSLCert(String name, String dataDER)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            // Null is tested for both arguments before emptiness is tested for either. A null name
            // with an empty dataDER therefore returns -1, not -2.
            if ((name == null) || (dataDER == null))
                return (IDTechSDK.RETURN_CODE)(-1);
            if ((name.Length == 0) || (dataDER.Length == 0))
                return (IDTechSDK.RETURN_CODE)(-2);

            if (cmd.Length < 2)
                return (IDTechSDK.RETURN_CODE)(-3);

            // The raw transport code is returned from the overload without a timeout argument.
            // Unlike ws_initializeDevice, no reply bytes are examined.
            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, "");
            return error;

        }
        /// <summary>
        /// Deletes X509 DER Certificate from device flash
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_deleteSSLCert(String name)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            // A null name gives -1 and an empty name gives -2; these checks run before the command
            // buffer is tested.
            if (name == null)
                return (IDTechSDK.RETURN_CODE)(-1);
            if (name.Length == 0)
                return (IDTechSDK.RETURN_CODE)(-2);

            if (cmd.Length < 2)
                return (IDTechSDK.RETURN_CODE)(-3);

            // Returns the transport result without inspecting the reply.
            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, "");
            return error;
        }
        /// <summary>
        /// Revokes X905 DER Certificate in device flash
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_revokeSSLCert(String name)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            // A null name gives -1 and an empty name gives -2, the same contract as
            // ws_deleteSSLCert.
            if (name == null)
                return (IDTechSDK.RETURN_CODE)(-1);
            if (name.Length == 0)
                return (IDTechSDK.RETURN_CODE)(-2);

            if (cmd.Length < 2)
                return (IDTechSDK.RETURN_CODE)(-3);

            // Returns the transport result without inspecting the reply.
            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, "");
            return error;
        }
        /// <summary>
        /// Gets Certificate Chain Type loaded on device
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_getCertChainType(ref int type)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            if (cmd.Length < 4)
                return (IDTechSDK.RETURN_CODE)(-3);

            // The transport result is returned as is.
            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, "");
            return error;
        }
        /// <summary>
        /// Replaces root certificate on device
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dataDER"></param>
        /// <param name="signature"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_updateRootCertificate(String name, String dataDER, String signature)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            // All three strings are checked for null first (-1), then all three for emptiness
            // (-2). One null argument therefore returns -1 even if another argument is empty.
            if ((name == null) || (dataDER == null) || (signature == null))
                return (IDTechSDK.RETURN_CODE)(-1);
            if ((name.Length == 0) || (dataDER.Length == 0) || (signature.Length == 0))
                return (IDTechSDK.RETURN_CODE)(-2);

            if (cmd.Length < 2)
                return (IDTechSDK.RETURN_CODE)(-3);

            // Returns the transport result without inspecting the reply.
            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, "");
            return error;
        }
        /// <summary>
        /// Signs blank CSR with device certificate
        /// </summary>
        /// <param name="csr"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_requestCSR(ref IDTechSDK.RequestCSR csr)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            // A null csr gives -1.
            if (csr == null)
                return (IDTechSDK.RETURN_CODE)(-1);

            if (cmd.Length < 2)
                return (IDTechSDK.RETURN_CODE)(-3);

            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, "");
            return error;
        }
        /// <summary>
        /// Signs blank CSR with device certificate
        /// </summary>
        /// <param name="encCSR"></param>
        /// <param name="signCSR"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_getCSR(ref Byte[] encCSR, ref Byte[] signCSR)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            if (cmd.Length < 4)
                return (IDTechSDK.RETURN_CODE)(-3);

            // Sent with the 2000 ms timeout. Transport errors and rejected replies are handled
            // exactly as in ws_initializeDevice before any field is extracted.
            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, 2000, "");
            if (error != IDTechSDK.RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return error;
            }

            if ((receivedData[4] != 0x00) || (receivedData.Length < 12))
            {
                if ((receivedData.Length == 11) || (receivedData.Length == 12) || (receivedData.Length == 13))
                {
                    if (receivedData[9] == 0x4E)
                        return (IDTechSDK.RETURN_CODE)((receivedData[9] << 8) + receivedData[10]);
                }
                return (IDTechSDK.RETURN_CODE)(-3);
            }

            // encCSR's length is a little-endian 16-bit value at bytes 11 and 12, so 0x40 and 0x00
            // give 64. signCSR's length pair is read at 14 and 15 bytes past encCSR's length,
            // which is bytes 78 and 79 when that length is 64.
            encCSR = new Byte[receivedData[11] + (receivedData[12] * 256)];
            signCSR = new Byte[receivedData[14 + encCSR.Length] + (receivedData[15 + encCSR.Length] * 256)];
            // encCSR is copied from byte 16, and signCSR is copied from the byte right after
            // encCSR's data. The reply must therefore hold 16 plus both lengths in bytes, or
            // Array.Copy throws ArgumentException.
            Array.Copy(receivedData, 16, encCSR, 0, encCSR.Length);
            Array.Copy(receivedData, 16 + encCSR.Length, signCSR, 0, signCSR.Length);

            return error;
        }
        /// <summary>
        /// Send Certificates in PEM format generated externally to the reader.
        /// </summary>
        /// <param name="certCEK"></param>
        /// <param name="certCSK"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_sendCertificates(Byte[] certCEK, Byte[] certCSK)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            // Each certificate must be non-null and at least two bytes long. The checks return -1
            // to -4 in this order: CEK null, CEK short, CSK null, CSK short.
            if (certCEK == null)
                return (IDTechSDK.RETURN_CODE)(-1);
            if (certCEK.Length < 2)
                return (IDTechSDK.RETURN_CODE)(-2);
            if (certCSK == null)
                return (IDTechSDK.RETURN_CODE)(-3);
            if (certCSK.Length < 2)
                return (IDTechSDK.RETURN_CODE)(-4);

            int cekLen = certCEK.Length;
            int cskLen = certCSK.Length;

            // Payload layout: a two-byte big-endian CEK length, the CEK bytes, a two-byte
            // big-endian CSK length, then the CSK bytes. A 291-byte CEK and a 300-byte CSK give
            // 595 bytes, starting 0x01 0x23 and with 0x01 0x2C at offsets 293 and 294. A length
            // above 65535 keeps only its low 16 bits in the prefix.
            cmd = new Byte[4 + cekLen + cskLen];

            cmd[0] = (byte)((cekLen >> 8) & 0xFF);
            cmd[1] = (byte)((cekLen) & 0xFF);

            Array.Copy(certCEK, 0, cmd, 2, cekLen);

            cmd[2 + cekLen] = (byte)((cskLen >> 8) & 0xFF);
            cmd[2 + cekLen + 1] = (byte)((cskLen) & 0xFF);

            Array.Copy(certCSK, 0, cmd, 2 + cekLen + 2, cskLen);

            // grsiP2Command wraps the payload with the command bytes 0x20 and 0x10. A wrapped
            // result shorter than four bytes returns -5 before anything is sent.
            cmd = Common.grsiP2Command(0x20, 0x10, cmd);

            if (cmd.Length < 4)
                return (IDTechSDK.RETURN_CODE)(-5);

            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, 2000, "");
            if (error != IDTechSDK.RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return error;
            }
            // A five-byte reply whose byte 4 is zero is reported as -6.
            if (receivedData.Length == 5 && receivedData[4] == 0)
                return (IDTechSDK.RETURN_CODE)(-6);
            // The status byte is at index 5 + offset. offset starts at 4, which gives index 9. It
            // becomes 6, which gives index 11, when the reply is longer than six bytes and byte 4
            // is 0x7F or 0x77.
            int offset = 4;
            if (receivedData.Length > 6)
            {
                if (receivedData[4] == 0x7F || receivedData[4] == 0x77)
                {
                    offset = 6;
                }
            }
            // A nonzero status in a reply longer than seven bytes is mapped by Common.getIDGError
            // from byte 4 and the status byte. For example, byte 4 of 0x7F with byte 11 of 0x08
            // becomes getIDGError(0x7F, 0x08). A zero status returns the transport's success code.
            if (receivedData != null && receivedData.Length > 7 && receivedData[5 + offset] != 0)
            {
                return Common.getIDGError(receivedData[4], receivedData[5 + offset]);
            }
            return error;
        }
        /// <summary>
        /// Get public key “CSK”
        /// </summary>
        /// <param name="certCSK"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_getCertificate(ref Byte[] certCSK)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            // Only the command bytes 0x20 and 0x11 are passed to grsiP2Command, with no payload. A
            // wrapped result shorter than four bytes gives -3.
            cmd = Common.grsiP2Command(0x20, 0x11);

            if (cmd.Length < 4)
                return (IDTechSDK.RETURN_CODE)(-3);

            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, 2000, "");
            if (error != IDTechSDK.RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return error;
            }
            // A five-byte reply with byte 4 zero gives -4, and certCSK is left unchanged.
            if (receivedData.Length == 5 && receivedData[4] == 0)
                return (IDTechSDK.RETURN_CODE)(-4);

            // Same status rules as ws_sendCertificates. offset is 6 after a 0x7F or 0x77 byte 4 in
            // a reply longer than six bytes, otherwise 4, and a nonzero byte at 5 + offset goes
            // through Common.getIDGError.
            int offset = 4;
            if (receivedData.Length > 6)
            {
                if (receivedData[4] == 0x7f || receivedData[4] == 0x77)
                {
                    offset = 6;
                }
            }
            if (receivedData != null && receivedData.Length > 7 && receivedData[5 + offset] != 0)
            {
                return Common.getIDGError(receivedData[4], receivedData[5 + offset]);
            }
            // The certificate is the reply from index 4 + offset up to, but not including, its
            // last two bytes. With offset 4 and a 30-byte reply, that is 20 bytes copied from
            // index 8. With offset 6 and the same reply, it is 18 bytes copied from index 10.
            certCSK = new Byte[receivedData.Length - (6 + offset)];
            Array.Copy(receivedData, 4 + offset, certCSK, 0, certCSK.Length);

            return error;
        }
        /// <summary>
        /// Send Certificate in PEM format generated externally to the reader.
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_sendCertificate(Byte[] cert)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            // A null cert gives -1 and one shorter than two bytes gives -2, checked before the
            // command buffer.
            if (cert == null)
                return (IDTechSDK.RETURN_CODE)(-1);
            if (cert.Length < 2)
                return (IDTechSDK.RETURN_CODE)(-2);
            if (cmd.Length < 4)
                return (IDTechSDK.RETURN_CODE)(-3);

            // Uses the overload without a timeout argument. The reply is then judged like
            // ws_initializeDevice, so both a rejected reply and a too-short command report -3.
            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, "");
            if (error != IDTechSDK.RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return error;
            }
            if ((receivedData[4] != 0x00) || (receivedData.Length < 12))
            {
                if ((receivedData.Length == 11) || (receivedData.Length == 12) || (receivedData.Length == 13))
                {
                    if (receivedData[9] == 0x4E)
                        return (IDTechSDK.RETURN_CODE)((receivedData[9] << 8) + receivedData[10]);
                }
                return (IDTechSDK.RETURN_CODE)(-3);
            }
            return error;
        }
        /// <summary>
        /// Sign CSR with device’s device certificate for secure onboarding
        /// </summary>
        /// <param name="sign"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_signCSR(ref IDTechSDK.SigningRequest sign)
        {
            // Sets the request's errorMessage and returns RETURN_CODE_FAILED without any device
            // exchange. sign must be non-null because its field is written without a check.
            int error = (int)IDTechSDK.RETURN_CODE.RETURN_CODE_FAILED;

            sign.errorMessage = "Invalid CSR";

            return (IDTechSDK.RETURN_CODE)error;
        }
        /// <summary>
        /// Send Host Nonce, User KSN and optional wrapping key label – Request Key Data
        /// </summary>
        /// <param name="nonceH"></param>
        /// <param name="keys"></param>
        /// <param name="sign1"></param>
        /// <param name="nonceD"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_keyRequest(Byte[] nonceH, ref int keys, ref Byte[] sign1, ref Byte[] nonceD)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            // A null nonceH gives -1. Any other array, even an empty one, becomes the payload of
            // command bytes 0x20 and 0x41.
            if (nonceH == null)
                return (IDTechSDK.RETURN_CODE)(-1);

            cmd = Common.grsiP2Command(0x20, 0x41, nonceH);

            if (cmd.Length < 4)
                return (IDTechSDK.RETURN_CODE)(-3);

            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, 2000, "");
            if (error != IDTechSDK.RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return error;
            }
            // A five-byte reply with byte 4 zero gives -6, leaving all ref outputs unchanged.
            if (receivedData.Length == 5 && receivedData[4] == 0)
                return (IDTechSDK.RETURN_CODE)(-6);
            // offset becomes 6 for a reply longer than six bytes whose byte 4 is 0x7F or 0x77,
            // otherwise it stays 4. A nonzero status at 5 + offset returns Common.getIDGError's
            // mapping.
            int offset = 4;
            if (receivedData.Length > 6)
            {
                if (receivedData[4] == 0x7F || receivedData[4] == 0x77)
                {
                    offset = 6;
                }
            }
            if (receivedData != null && receivedData.Length > 7 && receivedData[5 + offset] != 0)
            {
                return Common.getIDGError(receivedData[4], receivedData[5 + offset]);
            }

            // The body runs from index 4 + offset to two bytes before the end of the reply, cut
            // the same way as in ws_getCertificate.
            Byte[] tmpBuffer = new Byte[receivedData.Length - (6 + offset)];
            Array.Copy(receivedData, 4 + offset, tmpBuffer, 0, tmpBuffer.Length);

            offset = 0;
            // The body carries little-endian 16-bit lengths; a body starting 0x10 0x00 makes KVS1
            // 16 bytes. The second length is read at the index equal to KVS1's length, and the
            // third at that index plus nonceD's length.
            Byte[] KVS1 = new Byte[tmpBuffer[0 + offset] + tmpBuffer[1 + offset] * 256];

            offset += KVS1.Length;

            nonceD = new Byte[tmpBuffer[0 + offset] + tmpBuffer[1 + offset] * 256];

            int sign1len = nonceD.Length;

            offset += sign1len;

            sign1 = new Byte[tmpBuffer[0 + offset] + tmpBuffer[1 + offset] * 256];

            // KVS1 is copied from body index 2, nonceD directly after it, and sign1 directly after
            // nonceD. A body shorter than these lengths imply makes Array.Copy throw
            // ArgumentException.
            Array.Copy(tmpBuffer, 2, KVS1, 0, KVS1.Length);

            Array.Copy(tmpBuffer, 2 + KVS1.Length, nonceD, 0, nonceD.Length);

            Array.Copy(tmpBuffer, 2 + KVS1.Length + nonceD.Length, sign1, 0, sign1.Length);

            // keys is the first body byte, which is also the low byte of KVS1's length, so the
            // 16-byte example yields keys = 16. The worker in ws_processRKI_TWS treats keys == 0
            // as a failed request.
            keys = tmpBuffer[0];


            if (tmpBuffer.Length == 0)
            {
                error = (IDTechSDK.RETURN_CODE)(3);
            }


            return error;
        }
        /// <summary>
        /// Send Key loading status to Device
        /// </summary>
        /// <param name="keyRemain"></param>
        /// <param name="success"></param>
        /// <param name="skt"></param>
        /// <param name="ans1"></param>
        /// <param name="nonceH"></param>
        /// <param name="sign2"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_keyLoading(int keyRemain, Boolean success, Byte[] skt, Byte[] ans1, Byte[] nonceH, Byte[] sign2)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];
            // All four arrays are dereferenced here for their lengths, so none may be null. The 17
            // fixed bytes are a nine-byte header (indices 0 to 8) plus four two-byte length
            // prefixes, and bytes 6 to 8 start at zero because new arrays are zero-filled.
            Byte[] bytes = new Byte[17 + skt.Length + ans1.Length + nonceH.Length + sign2.Length];

            bytes[0] = (byte)(0x08);
            bytes[1] = (byte)(0x00);
            // Only the low byte of keyRemain is kept: 5 gives 0x05 and 260 gives 0x04.
            bytes[2] = (byte)(keyRemain);
            bytes[3] = (byte)(0x01);
            bytes[4] = (byte)(0x00);
            bytes[5] = (byte)(0x00);

            if (success)
            {
                bytes[8] = (byte) 0x00;
            }

            // Each field is preceded by its length as a little-endian pair, the reverse of the
            // big-endian prefixes in ws_sendCertificates. A 300-byte skt puts 0x2C at index 9 and
            // 0x01 at index 10, with the skt data starting at index 11.
            bytes[9] = (byte)((skt.Length) & 0xFF);
            bytes[10] = (byte)((skt.Length >> 8) & 0xFF);
            Array.Copy(skt, 0, bytes, 11, skt.Length);

            // Each later prefix starts right after the previous field's data. With a 300-byte skt,
            // the ans1 prefix is at 311 and 312 and the ans1 data begins at 313.
            bytes[11 + skt.Length] = (byte)((ans1.Length) & 0xFF);
            bytes[12 + skt.Length] = (byte)((ans1.Length >> 8) & 0xFF);
            Array.Copy(ans1, 0, bytes, 13 + skt.Length, ans1.Length);

            // nonceH follows ans1 in the same prefix-then-data form, and sign2 follows nonceH. The
            // last byte written is index 16 + the four lengths, which is the array's final
            // position.
            bytes[13 + skt.Length + ans1.Length] = (byte)((nonceH.Length) & 0xFF);
            bytes[14 + skt.Length + ans1.Length] = (byte)((nonceH.Length >> 8) & 0xFF);
            Array.Copy(nonceH, 0, bytes, 15 + skt.Length + ans1.Length, nonceH.Length);
            bytes[15 + skt.Length + ans1.Length + nonceH.Length] = (byte)((sign2.Length) & 0xFF);
            bytes[16 + skt.Length + ans1.Length + nonceH.Length] = (byte)((sign2.Length >> 8) & 0xFF);

            Array.Copy(sign2, 0, bytes, 17 + skt.Length + ans1.Length + nonceH.Length, sign2.Length);

            // Framed with the command bytes 0x4F and 0x01. The reply goes through the same -6,
            // offset and getIDGError rules as ws_sendCertificates, and nothing from a successful
            // reply is returned to the caller.
            cmd = Common.grsiP2Command(0x4F, 0x01, bytes);

            if (cmd.Length < 4)
                return (IDTechSDK.RETURN_CODE)(-3);

            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, 2000, "");
            if (error != IDTechSDK.RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return error;
            }
            if (receivedData.Length == 5 && receivedData[4] == 0)
                return (IDTechSDK.RETURN_CODE)(-6);
            int offset = 4;
            if (receivedData.Length > 6)
            {
                if (receivedData[4] == 0x7F || receivedData[4] == 0x77)
                {
                    offset = 6;
                }
            }
            if (receivedData != null && receivedData.Length > 7 && receivedData[5 + offset] != 0)
            {
                return Common.getIDGError(receivedData[4], receivedData[5 + offset]);
            }

            return error;
        }
        /// <summary>
        /// Send CFW KSN and nonce to the device in a secondary challenge/response request to validate whether the loaded key set is correct.
        /// </summary>
        /// <param name="nonceH"></param>
        /// <param name="KVS"></param>
        /// <param name="nonceD"></param>
        /// <param name="sign3"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_verifyKeys(Byte[] nonceH, ref Byte[] KVS, ref Byte[] nonceD, ref Byte[] sign3)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            // A null nonceH gives -1.
            if (nonceH == null)
                return (IDTechSDK.RETURN_CODE)(-1);

            // Built from the command bytes 0x4F and 0x11 with no payload; a wrapped result under
            // four bytes gives -3.
            cmd = Common.grsiP2Command(0x4F, 0x11);

            if (cmd.Length < 4)
                return (IDTechSDK.RETURN_CODE)(-3);

            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, 2000, "");
            if (error != IDTechSDK.RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return error;
            }
            int offset = 4;
            // A five-byte reply with byte 4 zero gives -6. The offset and status rules that follow
            // match ws_sendCertificates.
            if (receivedData.Length == 5 && receivedData[4] == 0x00)
                return (IDTechSDK.RETURN_CODE)(-6);
            if (receivedData.Length > 6)
            {
                if (receivedData[4] == 0x7F || receivedData[4] == 0x77)
                {
                    offset = 6;
                }
            }
            if (receivedData != null && receivedData.Length > 7 && receivedData[5 + offset] != 0)
            {
                return Common.getIDGError(receivedData[4], receivedData[5 + offset]);
            }
            // After the status check, offset moves two more bytes, to 6 or 8, where the first
            // length-prefixed field starts.
            offset += 2;

            // Three fields follow in the order KVS, sign3, nonceD, each made of a little-endian
            // 16-bit length and then its bytes. With offset 6 and a KVS length pair of 0x20 0x00,
            // KVS is 32 bytes from index 8, and sign3's length pair sits at indices 40 and 41.
            KVS = new Byte[receivedData[0 + offset] + receivedData[1 + offset] * 256];
            Array.Copy(receivedData, 2 + offset, KVS, 0, KVS.Length);

            sign3 = new Byte[receivedData[2 + offset + KVS.Length] + receivedData[3 + offset + KVS.Length] * 256];
            Array.Copy(receivedData, 4 + offset + KVS.Length, sign3, 0, sign3.Length);

            // nonceD's length pair comes right after sign3's data. A reply shorter than the three
            // lengths imply throws IndexOutOfRangeException or ArgumentException, not a return
            // code.
            nonceD = new Byte[receivedData[4 + offset + KVS.Length + sign3.Length] + receivedData[5 + offset + KVS.Length + sign3.Length] * 256];
            Array.Copy(receivedData, 6 + offset + KVS.Length + sign3.Length, nonceD, 0, nonceD.Length);

            return error;
        }
        /// <summary>
        /// Initiate the reader to key loading state
        /// </summary>
        /// <param name="isAsymmetric"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_initiateKeyLoading(Boolean isAsymmetric)
        {
            Byte[] receivedData = new Byte[0];
            Byte[] cmd = new Byte[0];

            if (cmd.Length < 4)
                return (IDTechSDK.RETURN_CODE)(-3);

            // Sent with the 2000 ms timeout and judged by the same rules as ws_initializeDevice.
            IDTechSDK.RETURN_CODE error = (IDTechSDK.RETURN_CODE)IDTechSDK.IDTechComm.sendCommand(cmd, ref receivedData, false, 2000, "");
            if (error != IDTechSDK.RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return error;
            }
            if ((receivedData[4] != 0x00) || (receivedData.Length < 12))
            {
                if ((receivedData.Length == 11) || (receivedData.Length == 12) || (receivedData.Length == 13))
                {
                    if (receivedData[9] == 0x4E)
                        return (IDTechSDK.RETURN_CODE)((receivedData[9] << 8) + receivedData[10]);
                }
                return (IDTechSDK.RETURN_CODE)(-3);
            }
            return error;
        }
        /// <summary>
        /// Retrieves the key injection service URL
        /// for http/https connections
        /// </summary>
        /// <param name="myurl"></param>
        /// <returns>String</returns>
        static private String tokenURL(String myurl)
        {
            // A non-empty cached rkiurl is returned before anything else, so myurl is used only
            // until one discovery call has found a url.
            if (rkiurl != null)
            {
                if (rkiurl.Length > 0)
                {
                    return rkiurl;
                }
            }
            // ServicePointManager is process-wide, so forcing TLS 1.2 here also applies to every
            // later request in the process, not just this one.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(myurl);
            httpWebRequest.Accept = "application/json";
            String result = "";
            httpWebRequest.Method = "POST";
            HttpWebResponse httpResponse;
            try
            {
                // The discovery POST carries a single zero byte as its body and asks for a JSON
                // reply.
                Stream newStream = httpWebRequest.GetRequestStream();
                newStream.Write(new byte[] { 0 }, 0, 1);
                newStream.Close();
            }
            catch (WebException ex)
            {
                return rStreamError(ex.Message);
            }
            try
            {
                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    result = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
                    httpResponse.Close();
                    // Any body containing the text url is run through the JSON-to-XML reader so
                    // that XPath can find the first url element at any depth. For example, a reply
                    // of {"url":"X"} yields X.
                    if (result.Contains("url") == true)
                    {
                        // Convert to XML
                        var xml = XElement.Load(JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(result), new XmlDictionaryReaderQuotas()));
                        // The assignment stores the value in rkiurl and returns it in one step,
                        // which is what fills the cache.
                        return rkiurl = xml.XPathSelectElement("//url").Value;

                    }
                    else
                    {
                        return "";
                    }
                }

            }
            catch (WebException)
            {
                // A WebException while getting or reading the response yields an empty string,
                // which the token methods reject as a URL.
                return "";
            }

            // Reached when GetResponse returns a status other than OK without throwing.
            return "";
        }
        /// <summary>
        /// Return specific client address IPV4
        /// </summary>
        /// <param name="_type">NetworkInterfaceType</param>
        /// <returns></returns>
        static public String GetLocalIPv4(NetworkInterfaceType _type)
        {
            String output = "";
            // Scans every interface of the requested type that is operationally Up, taking IPv4
            // unicast addresses only. Each match overwrites output, so the last IPv4 address found
            // wins, and an empty string means nothing matched.
            foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (item.NetworkInterfaceType == _type)
                {
                    if (item.OperationalStatus == OperationalStatus.Up)
                    {
                        foreach (var ip in item.GetIPProperties().UnicastAddresses)
                        {
                            if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                output = ip.Address.ToString();
                            }
                        }
                    }
                }
            }
            return output;
        }
        /// <summary>
        /// Looks for specified network ip address for the server
        /// </summary>
        /// <returns>String</returns>
        static public String myIP()
        {
            String output = "";
            // Ethernet is tried first. A wireless address is used only when no Ethernet interface
            // gave an IPv4 address, and an empty string is returned when neither did.
            output = GetLocalIPv4(NetworkInterfaceType.Ethernet);
            if (output == null || output.Length == 0)
            {
                output = GetLocalIPv4(NetworkInterfaceType.Wireless80211);
            }
            return output;
        }
        /// <summary>
        /// Retrieves Security Token
        /// Provides way to store error
        /// </summary>
        /// <param name="destinationUrl"></param>
        /// <param name="clientID"></param>
        /// <param name="clientSecret"></param>
        /// <param name="scope"></param>
        /// <param name="deviceID"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        static private String getDataPowerToken(String destinationUrl, String clientID, String clientSecret, String scope, String deviceID, int timeout)
        {
            // Cleared first so that an error text from an earlier call is not read as this call's
            // failure.
            _lastdatapowertokenerror = "";
            // Mode dispatch: useCSS without useToken hands the call to getRKIToken; both flags or
            // neither return an empty string; only useToken without useCSS continues here.
            // getRKIToken hands back only in the opposite case, so the two methods never call each
            // other in a loop.
            if ((useCSS == true) && (useToken == false))
            {
                return getRKIToken(destinationUrl, clientID, clientSecret, scope, deviceID, timeout);
            }

            if ((useCSS == true) && (useToken == true))
            {
                return "";
            }
            if ((useCSS == false) && (useToken == false))
            {
                return "";
            }

            // Marks the token type so that postXMLData sends the result with the Basic prefix.
            isRKIToken = false;



            if (destinationUrl == null)
            {
                return "";
            }
            if (destinationUrl.Length == 0)
            {
                return "";
            }
            if (destinationUrl.ToUpper().StartsWith("HTTPS://") == false)
            {
                if (destinationUrl.ToUpper().StartsWith("HTTP://") == false)
                {
                    return "";
                }
            }
            if (clientID == null)
            {
                return "";
            }
            if (clientID.Length == 0)
            {
                return "";
            }
            if (clientSecret == null)
            {
                return "";
            }
            if (clientSecret.Length == 0)
            {
                return "";
            }

            // The body is form-style text: grant_type=password, then client_secret, client_id,
            // scope, deviceid and ui_mode=cli, joined with &. Values are inserted as given, and
            // deviceid is filled from myIP.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(destinationUrl);
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(@"grant_type=password");
            strBuilder.AppendFormat(@"&client_secret={0}&client_id={1}&scope={2}&deviceid={3}",
                clientSecret,
                clientID,
                scope,
                myIP());
            strBuilder.Append(@"&ui_mode=cli");
            String urlEncodedString = strBuilder.ToString();
            // ASCII encoding turns each non-ASCII character in the values into a question mark.
            // ContentLength is taken from the encoded byte count, so it matches what is written.
            byte[] data = new System.Text.ASCIIEncoding().GetBytes(urlEncodedString);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Accept = "application/json";
            httpWebRequest.ContentLength = data.Length;
            httpWebRequest.Method = "POST";
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                Stream newStream = httpWebRequest.GetRequestStream();
                newStream.Write(data, 0, data.Length);
                newStream.Close();
            }
            catch (Exception nulex)
            {
                // Records the inner exception's full text when there is one, otherwise the
                // exception message, then returns an empty string.
                _lastdatapowertokenerror = (nulex.InnerException != null) ? nulex.InnerException.ToString() : nulex.Message;
                return "";
            }
            HttpWebResponse httpResponse;
            try
            {


                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    String result = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
                    httpResponse.Close();
                    // The reply is split on every < and > character. With fewer than five pieces
                    // the method returns null rather than an empty string, so callers see two
                    // different failure values.
                    char[] sep = { '<', '>' };
                    String[] arrayStringResult = result.Split(sep);
                    if (arrayStringResult.Length < 5)
                    {
                        return null;
                    }
                    // Pieces at even indices are compared with ACCESS_TOKEN, ignoring case, and
                    // the piece after the first match is returned. The loop stops two pieces
                    // before the end, which keeps element + 1 in range.
                    for (int element = 0; element < (arrayStringResult.Length) - 2; element = element + 2)
                    {
                        if (arrayStringResult[element].ToUpper().Equals("ACCESS_TOKEN"))
                        {
                            return arrayStringResult[element + 1];
                        }
                    }
                    return "";
                }

            }
            catch (Exception ex)
            {
                _lastdatapowertokenerror = (ex.InnerException != null) ? ex.InnerException.ToString() : ex.Message;
                return "";
            }
            // Set when the status is not OK and nothing threw, so the error text is never left
            // empty on this path.
            _lastdatapowertokenerror = "UNKNOWWN";
            return "";
        }
        /// <summary>
        /// Gets CSS Token
        /// </summary>
        /// <param name="destinationUrl"></param>
        /// <param name="token"></param>
        /// <param name="key"></param>
        /// <param name="application"></param>
        /// <param name="applicationProfile"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        static private String getRKIToken(String destinationUrl, String token, String key, String application, String applicationProfile, int timeout)
        {
            // Mirror of the dispatch in getDataPowerToken: useToken without useCSS goes there,
            // both flags or neither return empty, and only useCSS without useToken continues here.
            if (useCSS == false)
            {
                if (useToken == true)
                {
                    return getDataPowerToken(destinationUrl, token, key, application, applicationProfile, timeout);
                }
            }
            if ((useCSS == true) && (useToken == true))
            {
                return "";
            }
            if ((useCSS == false) && (useToken == false))
            {
                return "";
            }
            // Set before the argument checks, so even a call rejected below leaves postXMLData
            // sending the Authorization value without a prefix.
            isRKIToken = true;
            if (destinationUrl == null)
            {
                return "";
            }
            if (destinationUrl.Length == 0)
            {
                return "";
            }
            if (destinationUrl.ToUpper().StartsWith("HTTPS://") == false)
            {
                if (destinationUrl.ToUpper().StartsWith("HTTP://") == false)
                {
                    return "";
                }
            }
            if (token == null)
            {
                return "";
            }
            if (token.Length == 0)
            {
                return "";
            }
            if (key == null)
            {
                return "";
            }
            if (key.Length == 0)
            {
                return "";
            }
            if (application == null)
            {
                return "";
            }
            if (application.Length == 0)
            {
                return "";
            }
            if (applicationProfile == null)
            {
                return "";
            }
            if (applicationProfile.Length == 0)
            {
                return "";
            }
            // The JSON body is built by string concatenation into application, profile, token and
            // key members. Each value is placed between quotes exactly as given and then ASCII
            // encoded.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(destinationUrl);
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(@"{ ""application"": """);
            strBuilder.Append(application);
            strBuilder.Append(@""", ""profile"": """);
            strBuilder.Append(applicationProfile);
            strBuilder.Append(@""", ""token"": """);
            strBuilder.Append(token);
            strBuilder.Append(@""", ""key"": """);
            strBuilder.Append(key);
            strBuilder.Append(@""" }");
            String urlEncodedString = strBuilder.ToString();
            byte[] data = new System.Text.ASCIIEncoding().GetBytes(urlEncodedString);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Accept = "application/json";
            httpWebRequest.ContentLength = data.Length;
            httpWebRequest.Method = "POST";
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                Stream newStream = httpWebRequest.GetRequestStream();
                newStream.Write(data, 0, data.Length);
                newStream.Close();
            }
            catch (WebException)
            {
                // A write failure returns an empty string; unlike getDataPowerToken, no error text
                // is recorded.
                return "";
            }
            HttpWebResponse httpResponse;
            try
            {
                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    // On an OK reply the body is handed to parseXML2, which clears and refills the
                    // static x fields and sets the static token field if the reply has a token
                    // element. The method then returns its own token argument, the one it posted.
                    parseXML2(new StreamReader(httpResponse.GetResponseStream()).ReadToEnd());
                    httpResponse.Close();
                    return token;
                }

            }
            catch (WebException)
            {
                // A WebException while getting the response, and a non-OK status that does not
                // throw, both produce an empty string.
                return "";
            }
            return "";
        }
        /// <summary>
        /// Cleans XML from non-standard characters
        /// Prints tree XML form for readability of log file
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        static private String cleanXML(String xmlString)
        {
            // Rebuilds the XML node by node with indentation for the log and for outgoing
            // messages. Only element names, text, declarations and processing instructions,
            // comments and end elements are copied. Attributes, whitespace and CDATA are dropped,
            // so <a x='1'>t</a> comes out as <a>t</a>. Malformed input makes XmlReader throw
            // XmlException.
            StringBuilder sb = new StringBuilder();

            using (XmlReader reader = XmlReader.Create(new StringReader(xmlString)))
            {
                XmlWriterSettings ws = new XmlWriterSettings();
                ws.Indent = true;

                using (XmlWriter writer = XmlWriter.Create(sb, ws))
                {
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                writer.WriteStartElement(reader.Name);
                                break;
                            case XmlNodeType.Text:
                                writer.WriteString(reader.Value);
                                break;
                            // An XML declaration is written back as a processing instruction with
                            // the same name and value.
                            case XmlNodeType.XmlDeclaration:
                            case XmlNodeType.ProcessingInstruction:
                                writer.WriteProcessingInstruction(reader.Name, reader.Value);
                                break;
                            case XmlNodeType.Comment:
                                writer.WriteComment(reader.Value);
                                break;
                            case XmlNodeType.EndElement:
                                // WriteFullEndElement keeps explicit end tags, so an empty pair
                                // such as <cek></cek> stays in that form instead of collapsing to
                                // a self-closing tag.
                                writer.WriteFullEndElement();
                                break;
                        }
                    }

                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Return Stream error
        /// </summary>
        /// <param name="message">String</param>
        /// <returns>String</returns>
        static private String rStreamError(String message)
        {
            // Wraps a message in the same response layout the server uses, with source
            // Kiosk-Stream and amount 0, so transport failures look like server replies. The
            // message is appended as raw text. Because the result begins with <response>, the
            // worker treats it as an error.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendFormat("<response>");
            strBuilder.Append("<source>Kiosk-Stream</source>");
            strBuilder.Append("<amount>0</amount>");
            strBuilder.Append("<pan></pan>");
            strBuilder.Append("<exp></exp>");
            strBuilder.Append("<textResponse>");
            strBuilder.Append(message);
            strBuilder.Append("</textResponse>");
            strBuilder.Append("</response>");
            return strBuilder.ToString();
        }
        /// <summary>
        /// Creats Http/Https request
        /// </summary>
        /// <param name="destinationUrl"></param>
        /// <param name="requestXml"></param>
        /// <param name="timeout"></param>
        /// <param name="Authorization"></param>
        /// <returns></returns>
        static private String postXMLData(string destinationUrl, string requestXml, int timeout, String Authorization)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(destinationUrl);
            // The XML is sent as ASCII bytes with ContentType text/xml, and ContentLength is set
            // from the byte count.
            Byte[] bytes = System.Text.Encoding.ASCII.GetBytes(requestXml);
            // With isRKIToken true, the Authorization value is sent as given and JSON is accepted;
            // otherwise it gets the Basic prefix. An empty Authorization adds no header in either
            // case.
            if (isRKIToken == true)
            {
                if (Authorization.Length > 0)
                {
                    httpWebRequest.Headers.Add("Authorization", Authorization);
                }

                httpWebRequest.Accept = "application/json";
            }
            else
            {
                if (Authorization.Length > 0)
                {
                    httpWebRequest.Headers.Add("Authorization", "Basic " + Authorization);
                }
            }
            String result = "";
            httpWebRequest.ContentType = "text/xml";
            httpWebRequest.ContentLength = bytes.Length;
            httpWebRequest.Method = "POST";
            // timeout is in milliseconds; every caller in this file passes connectionTimeout *
            // 1000.
            httpWebRequest.Timeout = timeout;
            try
            {
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
            }
            catch (WebException ex)
            {
                // A write failure is returned as rStreamError XML carrying the exception message,
                // not thrown.
                return rStreamError(ex.Message);
            }
            HttpWebResponse httpResponse;
            try
            {
                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    result = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
                    httpResponse.Close();
                    // A reply containing <response> anywhere is returned as is. Any other OK body
                    // is wrapped by rStreamError, so every non-null result contains a response
                    // element.
                    if (result.Contains("<response>") == true)
                    {
                        return result;
                    }
                    else
                    {
                        return rStreamError(result);

                    }
                }

            }
            catch (WebException ex)
            {
                return rStreamError(ex.Message);
            }

            // Reached only when GetResponse returns a non-OK status without throwing; this is the
            // only null result.
            return null;
        }
        /// <summary>
        ///  Process RKI Token (TWS device)
        /// </summary>
        /// <param name="record"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        static public IDTechSDK.RETURN_CODE ws_processRKI_TWS(IDTechSDK.twsRecord record, String ip)
        {
            // A null record gives -1 before any static field is touched.
            if (record == null)
            {
                return (IDTechSDK.RETURN_CODE)(-1);
            }
            // Copies the record into the static configuration that the token helpers and the
            // worker read. This happens before the URL checks, so even a rejected call replaces
            // the previous settings.
            kioskLocation = record.kioskLocation;
            kioskNumber = record.kioskNumber;
            remoteKeyInjectionURL = record.remoteKeyInjectionURL;
            connectionTimeout = record.connectionTimeout;
            remoteKeyInjectionDiscoveryURL = record.remoteKeyInjectionDiscoveryURL;
            useToken = record.useToken;
            useCSS = record.useCSS;
            token = record.token;
            key = record.key;
            application = record.application;
            applicationProfile = record.applicationProfile;
            // The key injection URL must be non-null (-2) and at least four characters (-3); its
            // scheme is checked further down.
            if (remoteKeyInjectionURL == null)
            {
                return (IDTechSDK.RETURN_CODE)(-2);
            }
            if (remoteKeyInjectionURL.Length < 4)
            {
                return (IDTechSDK.RETURN_CODE)(-3);
            }

            String theToken = "";
            // When either token flag is set, the discovery URL is resolved through tokenURL and a
            // token is fetched. A null token gives -4, and one shorter than four characters gives
            // -5. With both flags set the helpers return an empty string, which gives -5.
            if (useToken == true || useCSS == true)
            {
                theToken = getRKIToken(tokenURL(remoteKeyInjectionDiscoveryURL), token, key, application, applicationProfile, connectionTimeout * 1000);
                if (theToken == null)
                {
                    return (IDTechSDK.RETURN_CODE)(-4);
                }
                if (theToken.Length < 4)
                {
                    return (IDTechSDK.RETURN_CODE)(-5);
                }
            }
            String url = remoteKeyInjectionURL;
            if (url.ToUpper().StartsWith("HTTPS://") == false)
            {
                if (url.ToUpper().StartsWith("HTTP://") == false)
                {
                    return (IDTechSDK.RETURN_CODE)(-6);
                }
            }
            System.Uri uri = null;
            try
            {
                // A URL the Uri class cannot parse gives -7; this is the last check before the
                // work starts.
                uri = new System.Uri(url);
            }
            catch
            {
                return (IDTechSDK.RETURN_CODE)(-7);
            }
            String host = uri.Host;
            int port = uri.Port;

            String devid = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).ProductName;
            String ver_string = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
            String useragent = String.Format("{0}\nVersion: {1}", devid, ver_string);
            // All device and server work runs on a BackgroundWorker, and this method returns
            // success as soon as the worker starts. The return code therefore reflects only the
            // checks above; the outcome of the exchange is seen only through IDT_Device.logXML. An
            // exception thrown in DoWork ends the work and is handed to RunWorkerCompleted.
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += new DoWorkEventHandler(delegate(object o, DoWorkEventArgs args)
            {
                // Looks up the connection for the given ip. When one is found, its rkiUpdate flag
                // is set around the serial number reads, and every return path below leaves it
                // true.
                IDTechComm comm1 = IDTechSDK.IDTechComm.currentComm(ip);
                if (comm1 != null)
                {
                    comm1.rkiUpdate = true;
                }
                // Pauses 1.5 s, resets the USB bus, then pauses 1 s before the first device
                // command.
                Common.pause(1500);

                IDTechSDK.IDTechComm.forceResetUSBBus();

                Common.pause(1000);

                String kioskSN = null;
                if (comm1 != null)
                {
                    comm1.rkiUpdate = true;
                }
                // Reads the serial number. On failure the bus is reset and the read is tried once
                // more; a second failure resets the bus again, logs the code and ends the run.
                RETURN_CODE rt = IDT_Device.SharedController.config_getSerialNumber(ref kioskSN, "");

                if (comm1 != null)
                {
                    comm1.rkiUpdate = false;
                }
                if (rt != 0)
                {
                    IDTechComm.forceResetUSBBus();
                    if (comm1 != null)
                    {
                        comm1.rkiUpdate = true;
                    }
                    rt = IDT_Device.SharedController.config_getSerialNumber(ref kioskSN, "");
                    if (comm1 != null)
                    {
                        comm1.rkiUpdate = false;
                    }
                }
                if (rt != 0)
                {
                    IDTechComm.forceResetUSBBus();
                    // The code is cast to UInt16 and printed as four hex digits followed by its
                    // error text, so a code of -3 appears as (0xfffd). The TWS-TKM response is
                    // nested in an error element naming this function before it is logged.
                    String errMessage = "<response>" +
                        "<source>TWS-TKM</source>" +
                        "<amount>0</amount>" +
                        "<pan></pan>" +
                        "<exp></exp>" +
                        "<textResponse>" + String.Format("(0x{0:x4})", (UInt16)rt) +
                        " - " + errorCode.getErrorString(rt) + "</textResponse></response>";
                    StringBuilder strBuilder = new StringBuilder();
                    strBuilder.Append("<error>");
                    strBuilder.Append("<function>");
                    strBuilder.Append("ws_processRKI_TWS");
                    strBuilder.Append("</function>");
                    strBuilder.Append("<message>");
                    strBuilder.Append(errMessage);
                    strBuilder.Append("</message>");
                    strBuilder.Append("</error>");
                    if (comm1 != null)
                    {
                        comm1.rkiUpdate = true;
                    }
                    IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder.ToString()));
                    return;
                }
                Byte[] bytes = null;
                // Sends the fixed command string ED 01 49 43 to the device before the certificate
                // is read; the same command is sent again after the final server exchange.
                IDT_Device.SharedController.device_sendDataCommand_ext("ED 01 49 43", false, ref bytes, 0, true, "");

                // A null serial after a successful read is replaced by a fixed ten-character
                // value, so the init message always carries a serial.
                if (kioskSN == null)
                {
                    kioskSN = "RT11111111";
                }
                Byte[] certCSK = null;
                Common.pause(500);
                // Reads the reader's CSK certificate, retrying once after a bus reset. A null
                // certificate logs the text Null data from reader instead of the device code.
                rt = IDTech_ws.ws_getCertificate(ref certCSK);
                if (rt != 0)
                {
                    IDTechComm.forceResetUSBBus();
                    rt = IDTech_ws.ws_getCertificate(ref certCSK);
                }
                if ((rt != 0) || (certCSK == null))
                {
                    // Handle rt
                    String errMessage = "<response>" +
                        "<source>TWS-TKM</source>" +
                        "<amount>0</amount>" +
                        "<pan></pan>" +
                        "<exp></exp>" +
                        "<textResponse>" + String.Format("(0x{0:x4})", (UInt16)rt) +
                        " - " + errorCode.getErrorString(rt) + "</textResponse></response>";
                    if (certCSK == null)
                    {
                        errMessage = "<response><textResponse>Null data from reader</textResponse></response>";
                    }
                    StringBuilder strBuilder = new StringBuilder();
                    strBuilder.Append("<error>");
                    strBuilder.Append("<function>");
                    strBuilder.Append("ws_processRKI_TWS");
                    strBuilder.Append("</function>");
                    strBuilder.Append("<message>");
                    strBuilder.Append(errMessage);
                    strBuilder.Append("</message>");
                    strBuilder.Append("</error>");
                    IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder.ToString()));
                    if (comm1 != null)
                    {
                        comm1.rkiUpdate = true;
                    }
                    return;
                }
                // The init message carries an empty cek element, the CSK as a hex string, and the
                // serial after Common.filterString.
                StringBuilder strBuilder1 = new StringBuilder();
                strBuilder1.Append("<cmd>");
                strBuilder1.Append("<stage>init</stage>");
                if (IDTech_ws.kioskNumber.Length == 0)
                {
                    strBuilder1.Append("<kioskNumber>");
                    strBuilder1.Append(IDTech_ws.kioskNumber);
                    strBuilder1.Append("</kioskNumber>");
                }
                if (IDTech_ws.kioskLocation.Length == 0)
                {
                    strBuilder1.Append("<kioskLocation>");
                    strBuilder1.Append(IDTech_ws.kioskLocation);
                    strBuilder1.Append("</kioskLocation>");
                }

                strBuilder1.Append("<cek></cek>");
                strBuilder1.Append("<csk>");
                strBuilder1.Append(IDTechSDK.Common.getHexStringFromBytes(certCSK));
                strBuilder1.Append("</csk>");
                strBuilder1.Append("<kioskSerial>");
                strBuilder1.Append(IDTechSDK.Common.filterString(kioskSN));
                strBuilder1.Append("</kioskSerial>");
                strBuilder1.Append("<useragent></useragent>");
                strBuilder1.Append("</cmd>");
                if (comm1 != null)
                {
                    comm1.rkiUpdate = true;
                }

                string response_string = "";
                // Each outgoing message passes through cleanXML, so the server receives the
                // indented form, and the connectionTimeout seconds become milliseconds.
                string sz_SendBuffer = cleanXML(strBuilder1.ToString());
                response_string = IDTech_ws.postXMLData(url, sz_SendBuffer, IDTech_ws.connectionTimeout * 1000, theToken);

                Common.pause(500);

                // A null result from postXMLData becomes an empty string, which the length test
                // below then treats as an unknown error.
                if (response_string == null)
                {
                    response_string = "";
                }

                // A reply shorter than four characters, or one starting with <response>, ends the
                // run. Since postXMLData builds its failures with rStreamError, transport errors
                // land here. The short case is replaced by a Kiosk - Unknown Error text before
                // being wrapped and logged.
                if ((response_string.Length < 4) || (response_string.StartsWith("<response>")))
                {
                    if (response_string.Length < 4)
                    {
                        response_string = "<textResponse>Kiosk - Unknown Error</textResponse>";
                    }
                    string xx = "<response>" + response_string + "</response>";

                    StringBuilder strBuilder2 = new StringBuilder();
                    strBuilder2.Append("<error>");
                    strBuilder2.Append("<function>");
                    strBuilder2.Append("ws_processRKI_TWS");
                    strBuilder2.Append("</function>");
                    strBuilder2.Append("<message>");
                    strBuilder2.Append(xx);
                    strBuilder2.Append("</message>");
                    strBuilder2.Append("</error>");
                    IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder2.ToString()));
                    if (comm1 != null)
                    {
                        comm1.rkiUpdate = true;
                    }
                    return;
                }
                else
                {
                    // parse
                    IDTech_ws.parseXML2(response_string);
                    // A cek, csk or nonceH shorter than 16 characters sets xTranCode to E and
                    // prefixes xTextResponse with the first missing item. Only one prefix is added
                    // because the tests are chained. The run is stopped by xCmdStatus alone, so
                    // the prefix appears in the log only when the server also sent cmdStatus E.
                    if (IDTech_ws.xE_Cert.Length < 16)
                    {
                        IDTech_ws.xTranCode = "E";
                        IDTech_ws.xTextResponse = "Server CEK[cek] - " + IDTech_ws.xTextResponse;
                    }
                    else if (IDTech_ws.xS_Cert.Length < 16)
                    {
                        IDTech_ws.xTranCode = "E";
                        IDTech_ws.xTextResponse = "Server CSK[csk] - " + IDTech_ws.xTextResponse;
                    }
                    else if (IDTech_ws.xNonceH.Length < 16)
                    {
                        IDTech_ws.xTranCode = "E";
                        IDTech_ws.xTextResponse = "Server Data[nonceH] - " + IDTech_ws.xTextResponse;
                    }
                    // A cmdStatus of E, in any case, logs the server's stage and text inside an
                    // error element and ends the run.
                    if (IDTech_ws.xCmdStatus.ToUpper().Equals("E"))
                    {
                        String xx = IDTech_ws.xStage + " - " + IDTech_ws.xTextResponse;

                        StringBuilder strBuilder2 = new StringBuilder();
                        strBuilder2.Append("<error>");
                        strBuilder2.Append("<function>");
                        strBuilder2.Append("ws_processRKI_TWS");
                        strBuilder2.Append("</function>");
                        strBuilder2.Append("<message>");
                        strBuilder2.Append(xx);
                        strBuilder2.Append("</message>");
                        strBuilder2.Append("</error>");
                        IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder2.ToString()));

                        if (comm1 != null)
                        {
                            comm1.rkiUpdate = true;
                        }
                        return;
                    }
                    Common.pause(500);
                    // The certificates arrive as hex strings and are turned into bytes by
                    // Common.getByteArray, then sent with one retry after a bus reset.
                    rt = IDTech_ws.ws_sendCertificates(IDTechSDK.Common.getByteArray(IDTech_ws.xE_Cert), IDTechSDK.Common.getByteArray(IDTech_ws.xS_Cert));

                    if (rt != 0)
                    {
                        IDTechComm.forceResetUSBBus();
                        rt = IDTech_ws.ws_sendCertificates(IDTechSDK.Common.getByteArray(IDTech_ws.xE_Cert), IDTechSDK.Common.getByteArray(IDTech_ws.xS_Cert));
                    }
                    // On failure the worker posts a sendCert stage message with an empty serial
                    // and user agent, discards the server's reply, and logs the device code in the
                    // same TWS-TKM form.
                    if (rt != 0)
                    {
                        // Handle Rt
                        strBuilder1 = new StringBuilder();
                        strBuilder1.Append("<cmd>");
                        strBuilder1.Append("<stage>sendCert</stage>");
                        if (IDTech_ws.xKioskNumber.Length == 0)
                        {
                            strBuilder1.Append("<kioskNumber>");
                            strBuilder1.Append(IDTech_ws.kioskNumber);
                            strBuilder1.Append("</kioskNumber>");
                        }
                        if (IDTech_ws.xKioskLocation.Length == 0)
                        {
                            strBuilder1.Append("<kioskLocation>");
                            strBuilder1.Append(IDTech_ws.kioskLocation);
                            strBuilder1.Append("</kioskLocation>");
                        }
                        strBuilder1.Append("<kioskSerial></kioskSerial>");
                        strBuilder1.Append("<useragent></useragent>");
                        strBuilder1.Append("</cmd>");
                        response_string = "";
                        sz_SendBuffer = cleanXML(strBuilder1.ToString());

                        response_string = IDTech_ws.postXMLData(url, sz_SendBuffer, IDTech_ws.connectionTimeout * 1000, theToken);

                        String errMessage = "<response>" +
                        "<source>TWS-TKM</source>" +
                        "<amount>0</amount>" +
                        "<pan></pan>" +
                        "<exp></exp>" +
                        "<textResponse>" + String.Format("(0x{0:x4})", (UInt16)rt) +
                        " - " + errorCode.getErrorString(rt) + "</textResponse></response>";
                        StringBuilder strBuilder2 = new StringBuilder();
                        strBuilder2.Append("<error>");
                        strBuilder2.Append("<function>");
                        strBuilder2.Append("ws_processRKI_TWS");
                        strBuilder2.Append("</function>");
                        strBuilder2.Append("<message>");
                        strBuilder2.Append(errMessage);
                        strBuilder2.Append("</message>");
                        strBuilder2.Append("</error>");
                        IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder2.ToString()));
                        if (comm1 != null)
                        {
                            comm1.rkiUpdate = true;
                        }
                        return;
                    }
                    // keysRemain starts at 99 and is overwritten by ws_keyRequest with the first
                    // body byte. A value of zero is treated as failure below.
                    int keysRemain = 99;
                    Byte[] skt = null;
                    Byte[] nonceH = null;
                    Common.pause(500);
                    // The server's xNonceH goes in as the request payload. skt receives
                    // ws_keyRequest's sign1 output and nonceH receives its nonceD output, each
                    // retried once after a bus reset.
                    rt = IDTech_ws.ws_keyRequest(IDTechSDK.Common.getByteArray(IDTech_ws.xNonceH), ref keysRemain, ref skt, ref nonceH);

                    if (rt != 0)
                    {
                        IDTechComm.forceResetUSBBus();
                        rt = IDTech_ws.ws_keyRequest(IDTechSDK.Common.getByteArray(IDTech_ws.xNonceH), ref keysRemain, ref skt, ref nonceH);
                    }
                    // Any failing code, missing output or keysRemain of zero posts a getNonce
                    // stage message, ignores its reply, and logs the device code.
                    if ((rt != 0) || (skt == null) || (nonceH == null) || (keysRemain == 0))
                    {
                        // Handle Rt
                        strBuilder1 = new StringBuilder();
                        strBuilder1.Append("<cmd>");
                        strBuilder1.Append("<stage>getNonce</stage>");
                        if (IDTech_ws.xKioskNumber.Length == 0)
                        {
                            strBuilder1.Append("<kioskNumber>");
                            strBuilder1.Append(IDTech_ws.kioskNumber);
                            strBuilder1.Append("</kioskNumber>");
                        }
                        if (IDTech_ws.xKioskLocation.Length == 0)
                        {
                            strBuilder1.Append("<kioskLocation>");
                            strBuilder1.Append(IDTech_ws.kioskLocation);
                            strBuilder1.Append("</kioskLocation>");
                        }
                        strBuilder1.Append("<kioskSerial></kioskSerial>");
                        strBuilder1.Append("<useragent></useragent>");
                        strBuilder1.Append("</cmd>");
                        response_string = "";
                        sz_SendBuffer = cleanXML(strBuilder1.ToString());

                        response_string = IDTech_ws.postXMLData(url, sz_SendBuffer, IDTech_ws.connectionTimeout * 1000, theToken);

                        String errMessage = "<response>" +
                        "<source>TWS-TKM</source>" +
                        "<amount>0</amount>" +
                        "<pan></pan>" +
                        "<exp></exp>" +
                        "<textResponse>" + String.Format("(0x{0:x4})", (UInt16)rt) +
                        " - " + errorCode.getErrorString(rt) + "</textResponse></response>";
                        StringBuilder strBuilder2 = new StringBuilder();
                        strBuilder2.Append("<error>");
                        strBuilder2.Append("<function>");
                        strBuilder2.Append("ws_processRKI_TWS");
                        strBuilder2.Append("</function>");
                        strBuilder2.Append("<message>");
                        strBuilder2.Append(errMessage);
                        strBuilder2.Append("</message>");
                        strBuilder2.Append("</error>");
                        IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder2.ToString()));
                        if (comm1 != null)
                        {
                            comm1.rkiUpdate = true;
                        }
                        return;
                    }
                    // Send Nonce
                    strBuilder1 = new StringBuilder();
                    // The midway message carries skt and nonceH as hex strings and keysRemain as
                    // decimal text. Its reply supplies the values for key loading.
                    strBuilder1.Append("<cmd>");
                    strBuilder1.Append("<stage>midway</stage>");
                    if (IDTech_ws.xKioskNumber.Length == 0)
                    {
                        strBuilder1.Append("<kioskNumber>");
                        strBuilder1.Append(IDTech_ws.kioskNumber);
                        strBuilder1.Append("</kioskNumber>");
                    }
                    if (IDTech_ws.xKioskLocation.Length == 0)
                    {
                        strBuilder1.Append("<kioskLocation>");
                        strBuilder1.Append(IDTech_ws.kioskLocation);
                        strBuilder1.Append("</kioskLocation>");
                    }
                    strBuilder1.Append("<kioskSerial></kioskSerial>");
                    strBuilder1.Append("<skt>");
                    strBuilder1.Append(IDTechSDK.Common.getHexStringFromBytes(skt));
                    strBuilder1.Append("</skt>");
                    strBuilder1.Append("<keyremain>");
                    strBuilder1.Append(keysRemain.ToString());
                    strBuilder1.Append("</keyremain>");
                    strBuilder1.Append("<nonceH>");
                    strBuilder1.Append(IDTechSDK.Common.getHexStringFromBytes(nonceH));
                    strBuilder1.Append("</nonceH>");
                    strBuilder1.Append("<useragent></useragent>");
                    strBuilder1.Append("</cmd>");
                    response_string = "";
                    sz_SendBuffer = cleanXML(strBuilder1.ToString());
                    response_string = IDTech_ws.postXMLData(url, sz_SendBuffer, IDTech_ws.connectionTimeout * 1000, theToken);

                    // A reply starting with <response> is placed inside another textResponse and
                    // logged; any other reply is parsed.
                    if (response_string.StartsWith("<response>"))
                    {
                        String errMessage = "<response>" +
                        "<source>TWS-TKM</source>" +
                        "<amount>0</amount>" +
                        "<pan></pan>" +
                        "<exp></exp>" +
                        "<textResponse>" + response_string +
                        "</textResponse></response>";
                        StringBuilder strBuilder2 = new StringBuilder();
                        strBuilder2.Append("<error>");
                        strBuilder2.Append("<function>");
                        strBuilder2.Append("ws_processRKI_TWS");
                        strBuilder2.Append("</function>");
                        strBuilder2.Append("<message>");
                        strBuilder2.Append(errMessage);
                        strBuilder2.Append("</message>");
                        strBuilder2.Append("</error>");
                        IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder2.ToString()));
                        if (comm1 != null)
                        {
                            comm1.rkiUpdate = true;
                        }
                        return;
                    }
                    else
                    {
                        // parse
                        IDTech_ws.parseXML2(response_string);
                        // Checks run in the order sign2, skt, eks, nonceH, each needing 16
                        // characters, then numKeys must be non-empty. As with the init reply, only
                        // cmdStatus E stops the run.
                        if (IDTech_ws.xSign2.Length < 16)
                        {
                            IDTech_ws.xTranCode = "E";
                            IDTech_ws.xTextResponse = "Server Nsign - " + IDTech_ws.xTextResponse;
                        }
                        else if (IDTech_ws.xSKT.Length < 16)
                        {
                            IDTech_ws.xTranCode = "E";
                            IDTech_ws.xTextResponse = "Server SKT - " + IDTech_ws.xTextResponse;
                        }
                        else if (IDTech_ws.xEKS.Length < 16)
                        {
                            IDTech_ws.xTranCode = "E";
                            IDTech_ws.xTextResponse = "Server EKS - " + IDTech_ws.xTextResponse;
                        }
                        else if (IDTech_ws.xNonceH.Length < 16)
                        {
                            IDTech_ws.xTranCode = "E";
                            IDTech_ws.xTextResponse = "Server nonceH - " + IDTech_ws.xTextResponse;
                        }
                        else
                        {
                            if (IDTech_ws.xNumKeys.Length == 0)
                            {
                                IDTech_ws.xTranCode = "E";
                                IDTech_ws.xTextResponse = "Server numKeys - " + IDTech_ws.xTextResponse;
                            }
                        }
                        // A cmdStatus of E logs the server's stage and text and ends the run
                        // before any key is loaded.
                        if (IDTech_ws.xCmdStatus.ToUpper().Equals("E"))
                        {
                            String xx = IDTech_ws.xStage + " - " + IDTech_ws.xTextResponse;

                            StringBuilder strBuilder2 = new StringBuilder();
                            strBuilder2.Append("<error>");
                            strBuilder2.Append("<function>");
                            strBuilder2.Append("ws_processRKI_TWS");
                            strBuilder2.Append("</function>");
                            strBuilder2.Append("<message>");
                            strBuilder2.Append(xx);
                            strBuilder2.Append("</message>");
                            strBuilder2.Append("</error>");
                            IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder2.ToString()));
                            if (comm1 != null)
                            {
                                comm1.rkiUpdate = true;
                            }
                            return;
                        }
                        // Send KeyLoading Request
                        rt = IDTech_ws.ws_keyLoading(Convert.ToInt32(IDTech_ws.xNumKeys), false, IDTechSDK.Common.getByteArray(IDTech_ws.xSKT), IDTechSDK.Common.getByteArray(IDTech_ws.xEKS), IDTechSDK.Common.getByteArray(IDTech_ws.xNonceH), IDTechSDK.Common.getByteArray(IDTech_ws.xSign2));

                        // ws_keyLoading received numKeys converted by Convert.ToInt32, the eks
                        // bytes as ans1, the server nonceH, sign2, and success false. A
                        // non-numeric numKeys throws FormatException, which ends the work. On a
                        // failing code the call is repeated once after a bus reset.
                        if (rt != 0)
                        {
                            IDTechComm.forceResetUSBBus();
                            rt = IDTech_ws.ws_keyLoading(Convert.ToInt32(IDTech_ws.xNumKeys), false, IDTechSDK.Common.getByteArray(IDTech_ws.xSKT), IDTechSDK.Common.getByteArray(IDTech_ws.xEKS), IDTechSDK.Common.getByteArray(IDTech_ws.xNonceH), IDTechSDK.Common.getByteArray(IDTech_ws.xSign2));
                        }

                        // A failed key load posts a keyLoad stage message, ignores its reply, and
                        // logs the device code.
                        if (rt != 0)
                        {
                            // Handle Rt
                            strBuilder1 = new StringBuilder();
                            strBuilder1.Append("<cmd>");
                            strBuilder1.Append("<stage>keyLoad</stage>");
                            if (IDTech_ws.xKioskNumber.Length == 0)
                            {
                                strBuilder1.Append("<kioskNumber>");
                                strBuilder1.Append(IDTech_ws.kioskNumber);
                                strBuilder1.Append("</kioskNumber>");
                            }
                            if (IDTech_ws.xKioskLocation.Length == 0)
                            {
                                strBuilder1.Append("<kioskLocation>");
                                strBuilder1.Append(IDTech_ws.kioskLocation);
                                strBuilder1.Append("</kioskLocation>");
                            }
                            strBuilder1.Append("<kioskSerial></kioskSerial>");
                            strBuilder1.Append("<useragent></useragent>");
                            strBuilder1.Append("</cmd>");
                            response_string = "";
                            sz_SendBuffer = cleanXML(strBuilder1.ToString());

                            response_string = IDTech_ws.postXMLData(url, sz_SendBuffer, IDTech_ws.connectionTimeout * 1000, theToken);

                            String errMessage = "<response>" +
                            "<source>TWS-TKM</source>" +
                            "<amount>0</amount>" +
                            "<pan></pan>" +
                            "<exp></exp>" +
                            "<textResponse>" + String.Format("(0x{0:x4})", (UInt16)rt) +
                            " - " + errorCode.getErrorString(rt) + "</textResponse></response>";
                            StringBuilder strBuilder2 = new StringBuilder();
                            strBuilder2.Append("<error>");
                            strBuilder2.Append("<function>");
                            strBuilder2.Append("ws_processRKI_TWS");
                            strBuilder2.Append("</function>");
                            strBuilder2.Append("<message>");
                            strBuilder2.Append(errMessage);
                            strBuilder2.Append("</message>");
                            strBuilder2.Append("</error>");
                            IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder2.ToString()));
                            if (comm1 != null)
                            {
                                comm1.rkiUpdate = true;
                            }
                            return;
                        }
                        // nonceH is reset to null so the null test below catches a ws_verifyKeys
                        // call that returned before filling it.
                        Byte[] kvs1 = null;
                        Byte[] sign = null;
                        nonceH = null;
                        rt = IDTech_ws.ws_verifyKeys(IDTechSDK.Common.getByteArray(IDTech_ws.xNonceH), ref kvs1, ref sign, ref nonceH);
                        if (rt != 0)
                        {
                            IDTechComm.forceResetUSBBus();
                            rt = IDTech_ws.ws_verifyKeys(IDTechSDK.Common.getByteArray(IDTech_ws.xNonceH), ref kvs1, ref sign, ref nonceH);
                        }
                        // A failing code or any missing output posts a keyVer stage message,
                        // ignores its reply, and logs the device code.
                        if ((rt != 0) || (sign == null) || (nonceH == null) || (kvs1 == null))
                        {
                            // Handle Rt
                            strBuilder1 = new StringBuilder();
                            strBuilder1.Append("<cmd>");
                            strBuilder1.Append("<stage>keyVer</stage>");
                            if (IDTech_ws.xKioskNumber.Length == 0)
                            {
                                strBuilder1.Append("<kioskNumber>");
                                strBuilder1.Append(IDTech_ws.kioskNumber);
                                strBuilder1.Append("</kioskNumber>");
                            }
                            if (IDTech_ws.xKioskLocation.Length == 0)
                            {
                                strBuilder1.Append("<kioskLocation>");
                                strBuilder1.Append(IDTech_ws.kioskLocation);
                                strBuilder1.Append("</kioskLocation>");
                            }
                            strBuilder1.Append("<kioskSerial></kioskSerial>");
                            strBuilder1.Append("<useragent></useragent>");
                            strBuilder1.Append("</cmd>");
                            response_string = "";
                            sz_SendBuffer = cleanXML(strBuilder1.ToString());

                            response_string = IDTech_ws.postXMLData(url, sz_SendBuffer, IDTech_ws.connectionTimeout * 1000, theToken);
                            String errMessage = "<response>" +
                            "<source>TWS-TKM</source>" +
                            "<amount>0</amount>" +
                            "<pan></pan>" +
                            "<exp></exp>" +
                            "<textResponse>" + String.Format("(0x{0:x4})", (UInt16)rt) +
                            " - " + errorCode.getErrorString(rt) + "</textResponse></response>";
                            StringBuilder strBuilder2 = new StringBuilder();
                            strBuilder2.Append("<error>");
                            strBuilder2.Append("<function>");
                            strBuilder2.Append("ws_processRKI_TWS");
                            strBuilder2.Append("</function>");
                            strBuilder2.Append("<message>");
                            strBuilder2.Append(errMessage);
                            strBuilder2.Append("</message>");
                            strBuilder2.Append("</error>");
                            IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder2.ToString()));
                            if (comm1 != null)
                            {
                                comm1.rkiUpdate = true;
                            }
                            return;
                        }
                        // The postNonce message carries the verification outputs and the device
                        // nonce as hex strings. Its reply is the last one the worker reads.
                        strBuilder1 = new StringBuilder();
                        strBuilder1.Append("<cmd>");
                        strBuilder1.Append("<stage>postNonce</stage>");
                        if (IDTech_ws.xKioskNumber.Length == 0)
                        {
                            strBuilder1.Append("<kioskNumber>");
                            strBuilder1.Append(IDTech_ws.kioskNumber);
                            strBuilder1.Append("</kioskNumber>");
                        }
                        if (IDTech_ws.xKioskLocation.Length == 0)
                        {
                            strBuilder1.Append("<kioskLocation>");
                            strBuilder1.Append(IDTech_ws.kioskLocation);
                            strBuilder1.Append("</kioskLocation>");
                        }
                        strBuilder1.Append("<kioskSerial></kioskSerial>");
                        strBuilder1.Append("<kvs1>");
                        strBuilder1.Append(IDTechSDK.Common.getHexStringFromBytes(sign));
                        strBuilder1.Append("</kvs1>");
                        strBuilder1.Append("<sign>");
                        strBuilder1.Append(IDTechSDK.Common.getHexStringFromBytes(kvs1));
                        strBuilder1.Append("</sign>");
                        strBuilder1.Append("<nonceH>");
                        strBuilder1.Append(IDTechSDK.Common.getHexStringFromBytes(nonceH));
                        strBuilder1.Append("</nonceH>");
                        strBuilder1.Append("<useragent></useragent>");
                        strBuilder1.Append("</cmd>");
                        response_string = "";
                        sz_SendBuffer = cleanXML(strBuilder1.ToString());
                        response_string = IDTech_ws.postXMLData(url, sz_SendBuffer, IDTech_ws.connectionTimeout * 1000, theToken);

                        // A reply starting with <response> is wrapped and logged as in the midway
                        // step; otherwise it is parsed and only cmdStatus E stops the run.
                        if (response_string.StartsWith("<response>"))
                        {
                            String errMessage = "<response>" +
                            "<source>TWS-TKM</source>" +
                            "<amount>0</amount>" +
                            "<pan></pan>" +
                            "<exp></exp>" +
                            "<textResponse>" + response_string + "</textResponse></response>";
                            StringBuilder strBuilder2 = new StringBuilder();
                            strBuilder2.Append("<error>");
                            strBuilder2.Append("<function>");
                            strBuilder2.Append("ws_processRKI_TWS");
                            strBuilder2.Append("</function>");
                            strBuilder2.Append("<message>");
                            strBuilder2.Append(errMessage);
                            strBuilder2.Append("</message>");
                            strBuilder2.Append("</error>");
                            IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder2.ToString()));

                            if (comm1 != null)
                            {
                                comm1.rkiUpdate = true;
                            }
                            return;
                        }
                        else
                        {
                            // parse
                            IDTech_ws.parseXML2(response_string);
                            if (IDTech_ws.xCmdStatus.ToUpper().Equals("E"))
                            {
                                String xx = IDTech_ws.xStage + " - " + IDTech_ws.xTextResponse;
                                StringBuilder strBuilder2 = new StringBuilder();
                                strBuilder2.Append("<error>");
                                strBuilder2.Append("<function>");
                                strBuilder2.Append("ws_processRKI_TWS");
                                strBuilder2.Append("</function>");
                                strBuilder2.Append("<message>");
                                strBuilder2.Append(xx);
                                strBuilder2.Append("</message>");
                                strBuilder2.Append("</error>");
                                IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder2.ToString()));
                                if (comm1 != null)
                                {
                                    comm1.rkiUpdate = true;
                                }
                                return;
                            }
                        }
                        // After the last server reply the fixed command string is sent again. The
                        // done stage message is written to the log only and is not posted to the
                        // server.
                        bytes = null;

                        rt = IDT_Device.SharedController.device_sendDataCommand_ext("ED 01 49 43", false, ref bytes, 0, true, "");

                        strBuilder1 = new StringBuilder();
                        strBuilder1.Append("<cmd>");
                        strBuilder1.Append("<stage>done</stage>");
                        if (IDTech_ws.xKioskNumber.Length == 0)
                        {
                            strBuilder1.Append("<kioskNumber>");
                            strBuilder1.Append(IDTech_ws.kioskNumber);
                            strBuilder1.Append("</kioskNumber>");
                        }
                        else
                        {
                            strBuilder1.Replace("<kioskNumber></kioskNumber>", "<kioskNumber></kioskNumber>");
                        }
                        if (IDTech_ws.xKioskLocation.Length == 0)
                        {
                            strBuilder1.Append("<kioskLocation>");
                            strBuilder1.Append(IDTech_ws.kioskLocation);
                            strBuilder1.Append("</kioskLocation>");
                        }
                        else
                        {
                            strBuilder1.Replace("<kioskLocation></kioskLocation>", "<kioskLocation></kioskLocation>");
                        }
                        strBuilder1.Append("</cmd>");
                        // The done message is the one success entry in the log; all other entries
                        // written by the worker are error elements naming this function.
                        IDTechSDK.IDT_Device.logXML(IDTech_ws.cleanXML(strBuilder1.ToString()));
                        if (comm1 != null)
                        {
                            comm1.rkiUpdate = true;
                        }
                    }
                }

            }
                                                                     );

            // Both handlers are empty, so nothing reaches the caller when the worker reports
            // progress, finishes or throws.
            worker.ProgressChanged += new ProgressChangedEventHandler(
                delegate(object o, ProgressChangedEventArgs args)
                {

                }
                                                                     );

            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
           delegate(object o, RunWorkerCompletedEventArgs args)
           {

           }
                                                                    );

            // Each call creates a new worker, so RunWorkerAsync starts DoWork on a thread-pool
            // thread without clashing with a worker from an earlier call.
            worker.RunWorkerAsync();

            return RETURN_CODE.RETURN_CODE_DO_SUCCESS;

        }
        /// <summary>
        /// Parses String Data to XML form
        /// </summary>
        /// <param name="xmlRequest"></param>
        static void parseXML2(String xmlRequest)
        {
            // Every x field is cleared first, so values from an earlier reply never carry over
            // into the checks that follow. token is not in this list and keeps its value unless
            // the reply has a token element.
            xSource = "";
            xAmount = "";
            xPAN = "";
            xExp = "";
            xTrack2 = "";
            xKSN = "";
            xTranCode = "";
            xMethod = "";
            xCardBrand = "";
            xInvoice = "";
            xMaskedPan = "";
            xMaskedTrack = "";
            xPANError = false;
            xAcctError = false;
            xMerchantName = "";
            xKioskLocation = "";
            xKioskNumber = "";
            xSimulate = "";
            xStage = "";
            xE_Cert = "";
            xS_Cert = "";
            xNonceH = "";
            xSign2 = "";
            xSKT = "";
            xEKS = "";
            xTextResponse = "";
            xNumKeys = "";
            xUseToken = "";
            xCmdStatus = "";
            xFile = "";

            // stage holds the number of the last recognised element until a text node arrives.
            // Element names match ignoring case, so <CEK> and <cek> both select 17.
            int stage = 0;
            // The reader throws XmlException on malformed input, such as a JSON body, leaving the
            // fields cleared or only partly filled.
            using (XmlReader reader = XmlReader.Create(new StringReader(xmlRequest)))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        default:
                            break;
                        case XmlNodeType.Element:
                            {
                                // Unrecognised elements leave stage unchanged, so their text is
                                // stored in the last recognised field: <cek/><other>AB</other>
                                // puts AB in xE_Cert. A recognised element with no text keeps its
                                // stage until the next recognised element or text node.
                                if (reader.Name.ToUpper().Equals("SOURCE"))
                                {
                                    stage = 1; // <source>
                                }
                                if (reader.Name.ToUpper().Equals("AMOUNT"))
                                {
                                    stage = 2; // <amount>
                                }
                                if (reader.Name.ToUpper().Equals("PAN"))
                                {
                                    stage = 3; // <pan>
                                }
                                if (reader.Name.ToUpper().Equals("EXP"))
                                {
                                    stage = 4; // <exp>
                                }
                                if (reader.Name.ToUpper().Equals("TRACK2"))
                                {
                                    stage = 5; // <track2>
                                }
                                if (reader.Name.ToUpper().Equals("KSN"))
                                {
                                    stage = 6; // <ksn>
                                }
                                if (reader.Name.ToUpper().Equals("TRANCODE"))
                                {
                                    stage = 7; // <tranCode>
                                }
                                if (reader.Name.ToUpper().Equals("METHOD"))
                                {
                                    stage = 8; // <method>
                                }
                                if (reader.Name.ToUpper().Equals("INVOICE"))
                                {
                                    stage = 9; // <invoice>
                                }
                                if (reader.Name.ToUpper().Equals("MASKEDPAN"))
                                {
                                    stage = 10; // <maskedPan>
                                }
                                if (reader.Name.ToUpper().Equals("MASKEDTRACK2"))
                                {
                                    stage = 11; // <maskedTrack2>
                                }
                                if (reader.Name.ToUpper().Equals("MERCHANTNAME"))
                                {
                                    stage = 12; // <merchantName>
                                }
                                if (reader.Name.ToUpper().Equals("KIOSKLOCATION"))
                                {
                                    stage = 13; // <kioskLocation>
                                }
                                if (reader.Name.ToUpper().Equals("KIOSKNUMBER"))
                                {
                                    stage = 14; // <kioskNumber>
                                }
                                if (reader.Name.ToUpper().Equals("SIMULATE"))
                                {
                                    stage = 15; // <simulate>
                                }
                                if (reader.Name.ToUpper().Equals("STAGE"))
                                {
                                    stage = 16; // <stage>
                                }
                                if (reader.Name.ToUpper().Equals("CEK"))
                                {
                                    stage = 17; // <cek>
                                }
                                if (reader.Name.ToUpper().Equals("CSK"))
                                {
                                    stage = 18; // <csk>
                                }
                                if (reader.Name.ToUpper().Equals("NONCEH"))
                                {
                                    stage = 19; // <nonceH>
                                }
                                if (reader.Name.ToUpper().Equals("SIGN2"))
                                {
                                    stage = 20; // <sign2>
                                }
                                if (reader.Name.ToUpper().Equals("SKT"))
                                {
                                    stage = 21; // <skt>
                                }
                                if (reader.Name.ToUpper().Equals("EKS"))
                                {
                                    stage = 22; // <eks>
                                }
                                if (reader.Name.ToUpper().Equals("TEXTRESPONSE"))
                                {
                                    stage = 23; // <textResponse>
                                }
                                if (reader.Name.ToUpper().Equals("NUMKEYS"))
                                {
                                    stage = 24; // <numKeys>
                                }
                                if (reader.Name.ToUpper().Equals("USERAGENT"))
                                {
                                    stage = 25; // <useragent>
                                }
                                if (reader.Name.ToUpper().Equals("CMDSTATUS"))
                                {
                                    stage = 26; // <cmdStatus>
                                }
                                if (reader.Name.ToUpper().Equals("FILE"))
                                {
                                    stage = 27; // <file>
                                }
                                if (reader.Name.ToUpper().Equals("TOKEN"))
                                {
                                    stage = 28; // <token>
                                }

                                break;
                            }
                        // Only the first text node after a recognised element is stored, after
                        // which stage returns to 0. A repeated element replaces the earlier value.
                        // CDATA and whitespace nodes reach the outer default branch and are
                        // ignored.
                        case XmlNodeType.Text:
                            {
                                switch (stage)
                                {
                                    default:
                                        break;
                                    case 1: // <source>
                                        {
                                            stage = 0;
                                            xSource = reader.Value;
                                            break;
                                        }
                                    case 2: // <amount>
                                        {
                                            stage = 0;
                                            xAmount = reader.Value;
                                            break;
                                        }
                                    case 3: // <pan>
                                        {
                                            stage = 0;
                                            xPAN = reader.Value;
                                            break;
                                        }
                                    case 4: // <exp>
                                        {
                                            stage = 0;
                                            xExp = reader.Value;
                                            break;
                                        }
                                    case 5: // <track2>
                                        {
                                            stage = 0;
                                            xTrack2 = reader.Value;
                                            break;
                                        }
                                    case 6: // <ksn>
                                        {
                                            stage = 0;
                                            xKSN = reader.Value;
                                            break;
                                        }
                                    case 7: // <tranCode>
                                        {
                                            stage = 0;
                                            xTranCode = reader.Value;
                                            break;
                                        }
                                    case 8: // <method>
                                        {
                                            stage = 0;
                                            xMethod = reader.Value;
                                            break;
                                        }
                                    case 9: // <invoice>
                                        {
                                            stage = 0;
                                            xInvoice = reader.Value;
                                            break;
                                        }
                                    case 10: // <maskedPan>
                                        {
                                            stage = 0;
                                            xMaskedPan = reader.Value;
                                            break;
                                        }
                                    case 11: // <maskedTrack2>
                                        {
                                            stage = 0;
                                            xMaskedTrack = reader.Value;
                                            break;
                                        }
                                    case 12: // <merchantName>
                                        {
                                            stage = 0;
                                            xMerchantName = reader.Value;
                                            break;
                                        }
                                    case 13: // <kioskLocation>
                                        {
                                            stage = 0;
                                            xKioskLocation = reader.Value;
                                            break;
                                        }
                                    case 14: // <kioskNumber>
                                        {
                                            stage = 0;
                                            xKioskNumber = reader.Value;
                                            break;
                                        }
                                    case 15: // <simulate>
                                        {
                                            stage = 0;
                                            xSimulate = reader.Value;
                                            break;
                                        }
                                    case 16: // <stage>
                                        {
                                            stage = 0;
                                            xStage = reader.Value;
                                            break;
                                        }
                                    case 17: // <cek>
                                        {
                                            stage = 0;
                                            xE_Cert = reader.Value;
                                            break;
                                        }
                                    case 18: // <csk>
                                        {
                                            stage = 0;
                                            xS_Cert = reader.Value;
                                            break;
                                        }
                                    case 19: // <nonceH>
                                        {
                                            stage = 0;
                                            xNonceH = reader.Value;
                                            break;
                                        }
                                    case 20: // <sign2>
                                        {
                                            stage = 0;
                                            xSign2 = reader.Value;
                                            break;
                                        }
                                    case 21: // <skt>
                                        {
                                            stage = 0;
                                            xSKT = reader.Value;
                                            break;
                                        }
                                    case 22: // <eks>
                                        {
                                            stage = 0;
                                            xEKS = reader.Value;
                                            break;
                                        }
                                    case 23: // <textResponse>
                                        {
                                            stage = 0;
                                            xTextResponse = reader.Value;
                                            break;
                                        }
                                    case 24: // <numKeys>
                                        {
                                            stage = 0;
                                            xNumKeys = reader.Value;
                                            break;
                                        }
                                    // Text of the useragent element is stored in xUseToken.
                                    case 25: // <useragent>
                                        {
                                            stage = 0;
                                            xUseToken = reader.Value;
                                            break;
                                        }
                                    case 26: // <cmdStatus>
                                        {
                                            stage = 0;
                                            xCmdStatus = reader.Value;
                                            break;
                                        }
                                    case 27: // <file>
                                        {
                                            stage = 0;
                                            xFile = reader.Value;
                                            break;
                                        }
                                    // Writes the static token field rather than an x field;
                                    // ws_processRKI_TWS replaces it from the record at the start
                                    // of each run.
                                    case 28: // <token>
                                        {
                                            stage = 0;
                                            token = reader.Value;
                                            break;
                                        }
                                }
                                break;
                            }
                    }

                }
            }
        }
    }
}
