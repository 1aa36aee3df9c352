/*
 * Tests run the SDK's connection layer against a simulated reader and against bare TCP peers. Some
 * tests connect to a ReaderFixture over TCP, or through a socat pseudo-terminal bridged to its TCP
 * port. Others stand up a TcpListener on the SDK's IP port that either stays silent or answers
 * from a script. These check routing, timeouts, reply parsing, callbacks and command framing. The
 * tests share the SDK's static controllers, socket list and callbacks. Each test therefore closes
 * every device and undoes any callback or flag it set before it ends.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using IDTechSDK;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel. That matters here, because every test
    /// here goes through the same static SDK controllers and connections.
    /// </summary>
    [Collection("reader")]
    public class ConnectionTests
    {
        [Fact]
        public void CommandOverTcpIsAnsweredInTheCallersLayoutAndTheSocketIsListedUntilClosed()
        {
            using (ReaderFixture reader = new ReaderFixture())
            {
                Assert.True(IDTechComm.connectSocket(reader.Address, false, IDT_DEVICE_Types.NEO2, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI));
                Assert.Contains(reader.Address, IDT_Device.ip_getSocketList());
                string version = "";
                Assert.Equal(RETURN_CODE.DEVICE_SUCCESS, IDT_Device.SharedController.device_getFirmwareVersion(ref version, ""));
                Assert.StartsWith("NEO", version);

                // After the close, the address must leave the socket list. A command sent now must
                // fail with no-comms and not reach the closed reader.
                IDT_Device.ip_closeSocket(reader.Address, IDT_DEVICE_Types.NEO2, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI);
                Assert.DoesNotContain(reader.Address, Profile.ip_getSocketList());
                byte[] response = null;
                Assert.Equal(RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR, IDTechComm.sendCommand(Common.grsiP2Command(0x05, 0x02), ref response, true, ""));
            }
        }

        [Fact]
        public void CommandOverTheSerialBridgeIsAnswered()
        {
            // Without socat the test returns early and counts as passed.
            if (!File.Exists("/usr/bin/socat"))
            {
                return;
            }
            // Removing a stale link makes the wait loop below wait for the link the new socat
            // creates.
            File.Delete("/dev/ttyS47");
            using (ReaderFixture reader = new ReaderFixture())
            using (Process socat = Process.Start("socat", "pty,link=/dev/ttyS47,raw,echo=0 tcp:" + reader.Address + ":7091"))
            {
                try
                {
                    // Waits at most 50 × 100 ms = 5 s for the link. If it never appears, the
                    // serial assertions below fail instead.
                    for (int i = 0; i < 50 && !File.Exists("/dev/ttyS47"); i++)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    // The port number 47 is the same number carried by the /dev/ttyS47 link that
                    // socat creates.
                    Assert.True(IDT_Device.useSerialPort(IDT_DEVICE_Types.NEO2, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI, 47, IDT_Device.BAUD_RATE_115200));
                    Assert.Equal(47, IDT_Device.getSerialPort());
                    Assert.True(Profile.deviceIsInitialized(IDT_DEVICE_Types.NEO2, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_SERIAL, ""));
                    string version = "";
                    Assert.Equal(RETURN_CODE.DEVICE_SUCCESS, IDT_Device.SharedController.device_getFirmwareVersion(ref version, ""));
                    Assert.StartsWith("NEO", version);
                    // Baud choice 3 is expected to read back as 4800.
                    Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDT_L100.SharedController.config_setBaudRate(3));
                    Assert.Equal(4800, IDT_Device.getBaudChoice());
                }
                finally
                {
                    // Devices are closed before socat is killed, so the SDK does not keep an open
                    // port on a vanished pseudo-terminal. The link is then removed for the next
                    // run.
                    Profile.closeAllDevices();
                    socat.Kill();
                    File.Delete("/dev/ttyS47");
                }
            }
        }

        /// <summary>A peer on the core's port that answers nothing unless the test writes to it.</summary>
        private static NetworkStream SilentPeer(out TcpListener listener, out string address)
        {
            address = ReaderFixture.RandomAddress();
            listener = new TcpListener(IPAddress.Parse(address), IDTechComm.IP_PORT);
            listener.Start();
            // Accepting starts before connectSocket, because the connect needs a listener already
            // waiting. Result then blocks until that connection is accepted.
            var accepted = listener.AcceptTcpClientAsync();
            Assert.True(IDTechComm.connectSocket(address, false, IDT_DEVICE_Types.NEO2, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI));
            return accepted.Result.GetStream();
        }

        /// <summary>A peer on the core's port that answers each command it reads with the next of the replies.</summary>
        private static NetworkStream AnsweringPeer(out TcpListener listener, params byte[][] replies)
        {
            string address;
            NetworkStream peer = SilentPeer(out listener, out address);
            // The background task reads one whole command for each scripted reply. A command is a
            // 14-byte header, then header[12]·256 + header[13] data bytes, then 2 more bytes. For
            // example, a length of 0x0003 reads 5 further bytes. The reply frame reuses header[10]
            // as its command byte. When the replies run out the task ends, and later commands go
            // unanswered.
            Task.Run(() =>
            {
                foreach (byte[] reply in replies)
                {
                    byte[] header = new byte[14];
                    readFully(peer, header);
                    readFully(peer, new byte[header[12] * 256 + header[13] + 2]);
                    byte[] frame = Common.grsiP2Command(header[10], 0x00, reply);
                    peer.Write(frame, 0, frame.Length);
                }
            });
            return peer;
        }

        /// <summary>
        /// Read may return fewer bytes than asked, so this loops until the buffer is full. A 0
        /// means the peer closed, and that throws instead of spinning.
        /// </summary>
        private static void readFully(NetworkStream stream, byte[] buffer)
        {
            int got = 0;
            while (got < buffer.Length)
            {
                int read = stream.Read(buffer, got, buffer.Length - got);
                if (read == 0)
                {
                    throw new EndOfStreamException();
                }
                got += read;
            }
        }

        [Fact]
        public void ShortRepliesGiveTheirCodeWithoutReadingPastTheirEnd()
        {
            TcpListener listener;
            byte[] code = { 0x01, 0x00, 0x05 };
            // The peer answers strictly in order, one reply per command. So the five calls below
            // must stay in this order and must each send exactly one command.
            NetworkStream peer = AnsweringPeer(out listener, code, code, code, new byte[] { 0x15, 0x00, 0x00, 0x00, 0x01, 0x02 }, new byte[] { 0xDF, 0x03, 0x00 });
            try
            {
                Assert.Equal((RETURN_CODE)5, L100_pin.IDTech_pin.pin_setKeypressCapture(false));
                Assert.Equal((RETURN_CODE)5, L100_pin.IDTech_pin.pin_getManualPanEntry(false, false, false));
                Assert.Equal((RETURN_CODE)5, IDT_L100.SharedController.pin_promptForAmountInput(1, 2, 1, 9));
                string model = "";
                Assert.Equal((RETURN_CODE)0x0102, IDT_L100.SharedController.config_getModelNumber(ref model));
                int slot = 0;
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, NEO2_config.IDTech_config.config_getPINKeySlot(ref slot));
                Assert.Equal(3, slot);
            }
            finally
            {
                // Keeping the peer stream referenced until here stops it from being collected, and
                // its socket closed, while the commands run.
                GC.KeepAlive(peer);
                Profile.closeAllDevices();
                listener.Stop();
            }
        }

        [Fact]
        public void UnansweredCommandTimesOutAndANoWaitCommandReturnsAtOnce()
        {
            TcpListener listener;
            string address;
            NetworkStream peer = SilentPeer(out listener, out address);
            try
            {
                // The response is preset, so the no-wait call can be shown to leave it untouched.
                byte[] response = new byte[] { 7 };
                Stopwatch watch = Stopwatch.StartNew();
                // A timeout argument of 1 must give up after about one second. The range 900–3000
                // ms allows for scheduling delay.
                Assert.Equal(RETURN_CODE.RETURN_CODE_ERR_TIMEOUT, IDTechComm.sendCommand(Common.grsiP2Command(0x05, 0x02), ref response, true, 1, ""));
                Assert.InRange(watch.ElapsedMilliseconds, 900, 3000);
                watch.Restart();
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDTechComm.sendCommand(Common.grsiP2Command(0x05, 0x02), ref response, true, Common.PARSE_OPTIONS.RESPONSE_NO_WAIT, ""));
                Assert.InRange(watch.ElapsedMilliseconds, 0, 500);
                Assert.Equal(new byte[] { 7 }, response);
                // The silent peer answers nothing, so a high-level call fails with the same
                // timeout.
                Assert.Equal(RETURN_CODE.RETURN_CODE_ERR_TIMEOUT, IDT_L100.SharedController.pin_getFunctionKey());
            }
            finally
            {
                GC.KeepAlive(peer);
                Profile.closeAllDevices();
                listener.Stop();
            }
        }

        [Fact]
        public void UnsolicitedFramesReachTheCallbackAndTheButtonCallbackAndRawCommandsAreWrapped()
        {
            TcpListener listener;
            string address;
            NetworkStream peer = SilentPeer(out listener, out address);
            BlockingCollection<string> states = new BlockingCollection<string>();
            // The callback is installed before any frame is written. It is cleared in finally so
            // later tests don't receive it.
            IDT_Device.setCallbackIP((state, data, card, emv, rc, ip) => states.Add(state + " " + ip), "");
            try
            {
                // The test expects the SDK to report this 22-byte payload, sent unasked in a 0xC6
                // frame, as TransactionFailed for this peer's address.
                byte[] failed = new byte[22];
                failed[0] = 0x56;
                failed[14] = 0xDF;
                failed[18] = 0x30;
                failed[19] = 0x12;
                failed[21] = 0x50;
                byte[] unsolicited = Common.grsiP2Command(0xC6, 0x00, failed);
                peer.Write(unsolicited, 0, unsolicited.Length);
                string state;
                // The callback runs on the SDK's reader thread, so the test waits up to 3 s for
                // it.
                Assert.True(states.TryTake(out state, 3000));
                Assert.Equal("TransactionFailed " + address, state);

                BlockingCollection<string> pressed = new BlockingCollection<string>();
                // The key "mainok" is the screen name "main" and the object name "ok" of the frame
                // below, run together.
                IDTechComm.currentComm().addButtonToDict("mainok", (sender, screen, item, screenName, objectName, longPress, ip) => pressed.Add(screen + " " + item + " " + screenName + " " + objectName + " " + longPress));
                // Byte 4 carries the screen 3 and byte 6 the item 9. Byte 10 holds the names'
                // length, 10, with the names from byte 11. The second-to-last byte, 1, is expected
                // to arrive as longPress True. The data is 11 + 10 + 2 = 23 bytes. Each name's
                // leading byte is not part of the name the callback gets.
                byte[] names = Encoding.ASCII.GetBytes(" main\0 ok\0");
                byte[] data = new byte[11 + names.Length + 2];
                data[4] = 3;
                data[6] = 9;
                data[10] = (byte)names.Length;
                names.CopyTo(data, 11);
                data[data.Length - 2] = 1;
                byte[] frame = Common.grsiP2Command(0xC6, IDTechComm.BUTTON_EVENT, data);
                peer.Write(frame, 0, frame.Length);
                string press;
                Assert.True(pressed.TryTake(out press, 3000));
                Assert.Equal("3 9 main ok True", press);

                // The flag is static, so it is set only around this one send and cleared at once.
                // The one raw byte 0x41 should go out between 0x02 and 0x03 with a last byte,
                // inside a 0xC5 frame. That frame is 14 + 4 + 2 = 20 bytes, the same layout
                // AnsweringPeer reads.
                IDTechComm.calcNextITP = true;
                byte[] response = null;
                IDTechComm.sendCommand(new byte[] { 0x41 }, ref response, false, Common.PARSE_OPTIONS.RESPONSE_NO_WAIT, "");
                IDTechComm.calcNextITP = false;
                byte[] sent = new byte[20];
                readFully(peer, sent);
                Assert.Equal(Common.grsiP2Command(0xC5, 0x00, new byte[] { 0x02, 0x41, 0x03, 0x40 }), sent);
            }
            finally
            {
                IDT_Device.setCallbackIP(null, "");
                Profile.closeAllDevices();
                listener.Stop();
            }
        }
    }
}
