/*
 * Checks that connecting to a pipe name no server serves returns false.
 */
using Xunit;

namespace UserTestWindow.Tests
{
    public class IpcClientTests
    {
        [Fact]
        public void ConnectToPipeNobodyServesReturnsFalse()
        {
            IPCClient client = new IPCClient("UserTestWindow.Tests.nobody");

            Assert.False(client.connectToPipe());
        }
    }
}
