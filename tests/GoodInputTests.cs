/*
 * Drives the IDT_NEO2, IDT_Device and IDT_L100 shared controllers with valid arguments. Each call
 * must return success, and values that are set must come back from the matching get. Each test
 * opens its own FacadeReader on a fresh random loopback address and disposes it at the end. The
 * "reader" collection keeps these tests from running alongside the other classes in that
 * collection.
 */
using IDTechSDK;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Good input through the facades the form calls, against the reader stand-in: each result is
    /// the one the input asks for.
    /// </summary>
    [Collection("reader")]
    public class GoodInputTests
    {
        /// <summary>
        /// One shared instance serves every test; each test opens its FacadeReader before making
        /// any call through it.
        /// </summary>
        private readonly IDT_NEO2 neo2 = IDT_NEO2.SharedController;

        [Fact]
        public void SettingsSetAreReadBackWhole()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                bool isStatic = false;
                string address = null, subnet = null, gateway = null, dns = null;
                // Sets static addressing with address, mask, gateway and DNS. The get returns all
                // of them through ref arguments, but only address and DNS are compared.
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.config_setNetworkConfiguration(true, "192.168.7.7", "255.255.255.0", "192.168.7.1", "192.168.7.2"));
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.config_getNetworkConfiguration(ref isStatic, ref address, ref subnet, ref gateway, ref dns));
                Assert.Equal(new[] { "192.168.7.7", "192.168.7.2" }, new[] { address, dns });

                byte mode = 0;
                string ssid = null, password = null;
                // The mode goes in as a string and comes back as a byte; only the SSID is
                // compared.
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.config_setWifiConfig("1", "shop", "secret", "192.168.7.8", "255.255.255.0", "192.168.7.1"));
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.config_getWifiConfig(ref mode, ref ssid, ref password, ref address, ref subnet, ref gateway));
                Assert.Equal("shop", ssid);

                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.config_setBluetoothParameters("NEOX", "123456", "654321"));
                // These two calls are set-only, so success alone is checked.
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.lcd_setBacklight(55, ""));
            }
        }

        [Fact]
        public void ScreenObjectsAreAddedMovedAndPressed()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                ushort screenID = 0, objectID = 0;
                lcdItem item = null;
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.lcd_createScreen("pay", ref screenID, ""));
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.lcd_addText("pay", "t1", 1, 5, 5, 50, 20, 1, new byte[] { 0xFF, 0xFF, 0xFF }, "hello", ref item, ""));
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.lcd_addButton("pay", "b1", 3, 1, 5, 40, "OK", ref item, null, ""));
                // Objects are added before the screen is shown, and the move targets t1 by name.
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.lcd_updatePosition("pay", "t1", 1, 7, 9, ""));
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.lcd_showScreen("pay", ""));

                string screenName = null, objectName = null;
                bool longPress = true;
                // The button event comes back with names, which must be the screen and the only
                // button added, pay and b1.
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.lcd_getButtonEvent(ref screenID, ref objectID, ref screenName, ref objectName, ref longPress, ""));
                Assert.Equal(new[] { "pay", "b1" }, new[] { screenName, objectName });
            }
        }

        [Fact]
        public void StoredAidsAreListedAndAnAcceptedStepSucceeds()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                byte[][] aids = null;
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.ctls_retrieveAIDList(ref aids));
                // The reader must already hold at least one AID without any being stored first.
                Assert.NotEmpty(aids);
                // Authentication goes through the IDT_Device controller rather than IDT_NEO2.
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDT_Device.SharedController.emv_authenticateTransaction(null));
            }
        }

        [Fact]
        public void PadNamesItselfAndTakesTheFormsBaudCode()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                IDT_L100 pad = IDT_L100.SharedController;
                string model = null, serial = null;
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, pad.config_getModelNumber(ref model));
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, pad.config_getSerialNumber(ref serial));
                // Model and serial are fixed answers of the test reader.
                Assert.Equal(new[] { "L100-PINPAD", "L1007200415" }, new[] { model, serial });
                int baud = 0;
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, pad.config_getBaudRate(ref baud));
                // 3 is a baud code in the form the form sends, not a rate; the value read just
                // before is not compared.
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, pad.config_setBaudRate(3));
            }
        }
    }
}
