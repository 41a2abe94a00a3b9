/*
 * Checks that the service config read at host start carries the expected values once placed in
 * Context: shop code, endpoint address, charge-bill printer and auto-print interval. It also
 * checks that the stored connection string decrypts with DES to the expected one.
 */
using LanlaRia.PrintService.Core;
using Xunit;

namespace PrintService.Tests
{
    public class HostStartTests
    {
        [Fact]
        public void HostStartReadsServiceConfigIntoContext()
        {
            // As FrmMain_Load does: load both config files, then hand the result to Context.
            ServiceConfigInfo scInfo;
            Assert.True(ServiceConfig.LoadServiceConfig(out scInfo));
            Context.ServiceConfigInfo = scInfo;

            Assert.Equal("001", Context.ServiceConfigInfo.ShopCode);
            Assert.Equal("http://127.0.0.1:8733/PrintService/", Context.ServiceConfigInfo.ServiceAddress);
            Assert.Equal("ChargeBillPrinter", Context.ServiceConfigInfo.ChargeBillPrinter);
            Assert.Equal("10", Context.ServiceConfigInfo.AutoPrintCheckTimespan);
            Assert.Equal("server=127.0.0.1,14330;uid=sa;pwd=sa;database=BrideDor",
                VA.Utils.SecurityHelper.Decrypt(scInfo.DBConnectionString, VA.Utils.CryptProvider.DES));
        }
    }
}
