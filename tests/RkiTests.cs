/*
 * Runs remote key injection through IDT_NEO2.device_startRKI against a KeyServer.Server on port
 * 7192 and a FacadeReader opened per test. The constructor starts the server and installs a
 * library callback that queues the bytes of each Message event as ASCII text. nextStageResult then
 * takes from that queue until a message containing <stage> or <error> appears, and Dispose stops
 * the server and closes the reader.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using IDTechSDK;
using Xunit;

namespace Tests
{
    [Collection("reader")]
    public class RkiTests : IDisposable
    {
        private readonly FacadeReader reader = new FacadeReader(ReaderFixture.RandomAddress());
        private readonly KeyServer.Server server = new KeyServer.Server(7192);
        private readonly BlockingCollection<string> logged = new BlockingCollection<string>();

        public RkiTests()
        {
            server.Start();
            IDT_Device.setCallbackIP((state, data, cardData, emvCallback, rc, ip) =>
            {
                if (state == DeviceState.Message && data != null)
                    logged.Add(Encoding.ASCII.GetString(data));
            }, "");
        }

        public void Dispose()
        {
            server.Stop();
            reader.Dispose();
        }

        private string nextStageResult()
        {
            string text;
            // Waits up to 30 s for each message and skips those without a stage or error; 30 s of
            // silence returns an empty string, so the following Contains fails.
            while (logged.TryTake(out text, TimeSpan.FromSeconds(30)))
            {
                if (text.Contains("<stage>") || text.Contains("<error>"))
                    return text;
            }
            return "";
        }

        [Fact]
        public void DemoInjectionRunsEveryStageToDone()
        {
            // The demo flow must run through to the done stage, while the flow started with false
            // below must end in an error about the missing token.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDT_NEO2.SharedController.device_startRKI(true, ""));
            Assert.Contains("<stage>done</stage>", nextStageResult());
        }

        [Fact]
        public void InitWithoutTokenIsRefusedAndEndsTheFlow()
        {
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDT_NEO2.SharedController.device_startRKI(false, ""));
            string text = nextStageResult();
            Assert.Contains("<error>", text);
            Assert.Contains("init needs a token", text);
        }
    }
}
