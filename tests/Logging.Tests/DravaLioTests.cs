using System.IO;
using Xunit;

namespace Logging.Tests
{
    public class DravaLioTests
    {
        [Fact]
        public void Smoke()
        {
            Assert.False(string.IsNullOrEmpty(DravaLio.DravaLio.DefaultRepositoryName));
        }
    }
}
