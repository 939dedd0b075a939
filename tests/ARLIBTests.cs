using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ARLIB;
using Xunit;

namespace Tests
{
    public class ARLIBTests : IDisposable
    {
        private const string Ip = "127.0.0.1";
        private readonly string card = Path.Combine(Path.GetTempPath(), "arlibcard");
        private readonly DeviceStub.Logger logger;

        public ARLIBTests()
        {
            foreach (string folder in new[] { "A1", "B2", "C3" })
            {
                Directory.CreateDirectory(Path.Combine(card, folder));
            }
            // The alias and the channel count given here are what ReadsAliasAndTemperature and
            // ConnectsOnAGivenPort read back.
            logger = new DeviceStub.Logger(card, Ip, "AR-2CH", "Lab-7", "00:0D:E0:00:00:07", 2);
            logger.Start();
        }

        public void Dispose()
        {
            logger.Stop();
            Directory.Delete(card, true);
        }

        /// <summary>
        /// Port 0 lets the system pick an unused port; the listener is stopped at once, so nothing
        /// answers there.
        /// </summary>
        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void ReadsAliasAndTemperature()
        {
            Socket skt = ARCONN.AR_Connection_Create(Ip);
            string alias = "";
            double temperature = 0;
            Assert.Equal(0, ARCONN.AR_Device_GetAlias(skt, ref alias));
            Assert.Equal(0, ARCONN.AR_Device_GetTemperature(skt, ref temperature));
            ARCONN.AR_Connection_Release(skt);
            Assert.Equal("Lab-7", alias);
            Assert.Equal(25.3, temperature);
        }

        [Fact]
        public void RebootsAndReleasesTheConnection()
        {
            Socket skt = ARCONN.AR_Connection_Create(Ip);
            Assert.Equal(0, ARCONN.AR_Device_Reboot(skt));
            Assert.Equal(1, logger.Reboots);
            // The reboot leaves the socket closed, so no release follows.
            Assert.False(skt.Connected);
        }

        [Fact]
        public void FactorySettingResetsTheOverwriteFlag()
        {
            Socket skt = ARCONN.AR_Connection_Create(Ip);
            Assert.Equal(0, ARCONN.AR_SdCard_SetPrmFileOverWrite(skt, true));
            Assert.True(logger.Overwrite);
            Assert.Equal(0, ARCONN.AR_Device_FactorySetting(skt));
            Assert.Equal(1, logger.Factories);
            Assert.False(logger.Overwrite);
            // The factory reset clears the overwrite flag without counting a reboot.
            Assert.Equal(0, logger.Reboots);
        }

        // From index 1 with length 0: the rest of the folders, in the card's order.
        [Fact]
        public void ReadsFolderNamesFromAStartIndex()
        {
            Socket skt = ARCONN.AR_Connection_Create(Ip);
            string[] names = new string[2];
            Assert.Equal(0, ARCONN.AR_SdCard_GetFolderNames(skt, 1, 0, ref names));
            ARCONN.AR_Connection_Release(skt);
            Assert.Equal(new[] { "B2", "C3" }, names);
        }

        [Fact]
        public void ConnectsOnAGivenPort()
        {
            // This connects only because the logger started in the constructor answers on this
            // port.
            Socket skt = ARCONN.AR_Connection_Create(Ip, 51122);
            Assert.NotNull(skt);
            Assert.Equal(2, ARCONN.AR_Device_GetChannelCount(skt));
            ARCONN.AR_Connection_Release(skt);
        }

        [Fact]
        public void CreateGivesNullWithoutALoggerOrAnAddress()
        {
            Assert.Null(ARCONN.AR_Connection_Create(Ip, FreePort()));
            // A null address gives null as well, not an exception.
            Assert.Null(ARCONN.AR_Connection_Create(null));
        }

        // A listener that answers every request with "unsupported command".
        [Fact]
        public void UnsupportedCommandGivesMinusOne()
        {
            byte[] text = Encoding.ASCII.GetBytes("unsupported command");
            // Each reply repeats the first two bytes of the request as a ushort, together with the
            // request head and the text.
            using (FakeLogger fake = new FakeLogger(head => FakeLogger.Reply(BitConverter.ToUInt16(head, 0), head, text)))
            {
                Socket skt = ARCONN.AR_Connection_Create(Ip, fake.Port);
                string alias = "none";
                double temperature = 0;
                Assert.Equal(-1, ARCONN.AR_Device_GetAlias(skt, ref alias));
                Assert.Equal(-1, ARCONN.AR_Device_GetTemperature(skt, ref temperature));
                ARCONN.AR_Connection_Release(skt);
                // On -1 the ref argument keeps the value it came in with.
                Assert.Equal("none", alias);
            }
        }
    }
}
