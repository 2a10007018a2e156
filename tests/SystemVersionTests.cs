/*
 * Table tests for SystemVersion. OSName comes from the platform id, major, minor and build.
 * FullOSName adds the service pack text after a space, or nothing when the text is null. The four
 * platform flags follow the platform and version.
 */
using System.Rapi;
using Xunit;

namespace Tests
{
    public class SystemVersionTests
    {
        /// <summary>
        /// For platform 1 version 4.0, build 950 is Win95, 951 to 1080 is SP1 and 1081 is unknown.
        /// With minor 3, build 1081 gives OSR2 and 1080 gives unknown. 4.20 gives "16-bit " with a
        /// trailing space. Platform 2 names 3.51 through 5.2, and 5.3 and 6.1 are unknown. Platform
        /// 3 gives "WinCE major.minor", and platform 4 is unknown.
        /// </summary>
        [Theory]
        [InlineData(0u, 1u, 0u, 0u, "Win 3.1")]
        [InlineData(1u, 5u, 0u, 950u, "unknown")]
        [InlineData(1u, 4u, 0u, 950u, "Win95")]
        [InlineData(1u, 4u, 0u, 951u, "Win95 SP1")]
        [InlineData(1u, 4u, 0u, 1080u, "Win95 SP1")]
        [InlineData(1u, 4u, 0u, 1081u, "Win95 unknown")]
        [InlineData(1u, 4u, 3u, 1081u, "Win95 OSR2")]
        [InlineData(1u, 4u, 3u, 1080u, "Win95 unknown")]
        [InlineData(1u, 4u, 10u, 1998u, "Win98")]
        [InlineData(1u, 4u, 10u, 2137u, "Win98 SP1")]
        [InlineData(1u, 4u, 10u, 2222u, "Win98 unknown")]
        [InlineData(1u, 4u, 90u, 3000u, "WinME")]
        [InlineData(1u, 4u, 90u, 3001u, "WinME unknown")]
        [InlineData(1u, 4u, 20u, 0u, "16-bit ")]
        [InlineData(2u, 3u, 51u, 1057u, "NT 3.51")]
        [InlineData(2u, 4u, 0u, 1381u, "NT 4.0")]
        [InlineData(2u, 5u, 0u, 2195u, "Win 2000")]
        [InlineData(2u, 5u, 1u, 2600u, "WinXP")]
        [InlineData(2u, 5u, 2u, 3790u, "Win2003")]
        [InlineData(2u, 5u, 3u, 0u, "unknown")]
        [InlineData(2u, 6u, 1u, 7601u, "unknown")]
        [InlineData(3u, 5u, 1u, 0u, "WinCE 5.1")]
        [InlineData(4u, 5u, 1u, 0u, "unknown")]
        public void OSNameFollowsPlatformVersionAndBuild(uint platform, uint major, uint minor, uint build, string name)
        {
            Assert.Equal(name, new SystemVersion(platform, major, minor, build, null).OSName);
        }

        [Fact]
        public void FullOSNameAppendsTheServicePackText()
        {
            Assert.Equal("WinXP Service Pack 2", new SystemVersion(2, 5, 1, 2600, "Service Pack 2").FullOSName);
            Assert.Equal("WinXP", new SystemVersion(2, 5, 1, 2600, null).FullOSName);
        }

        /// <summary>
        /// IsCE holds only for platform 3, IsXP only for 2/5.1 and Is2003 only for 2/5.2. Is16Bit
        /// holds for the platform 0 and 1 rows, including 1/5.1.
        /// </summary>
        [Theory]
        [InlineData(0u, 1u, 0u, false, false, false, true)]
        [InlineData(1u, 4u, 10u, false, false, false, true)]
        [InlineData(2u, 5u, 1u, false, true, false, false)]
        [InlineData(2u, 5u, 2u, false, false, true, false)]
        [InlineData(1u, 5u, 1u, false, false, false, true)]
        [InlineData(3u, 5u, 2u, true, false, false, false)]
        public void PlatformFlags(uint platform, uint major, uint minor, bool ce, bool xp, bool w2003, bool bit16)
        {
            SystemVersion v = new SystemVersion(platform, major, minor, 0, null);
            Assert.Equal(new[] { ce, xp, w2003, bit16 }, new[] { v.IsCE, v.IsXP, v.Is2003, v.Is16Bit });
        }
    }
}
