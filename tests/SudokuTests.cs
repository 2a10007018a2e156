/*
 * Reads three static settings of AdditionalConfiguration and expects fixed values, with the
 * homepage flag off.
 */
using Sudoku;
using Xunit;

namespace Tests
{
    public class SudokuTests
    {
        [Fact]
        public void SellerSettingsComeFromTheStaticConstructor()
        {
            Assert.Equal("Pocketland", AdditionalConfiguration.Platform);
            Assert.False(AdditionalConfiguration.HomepageVisible);
            Assert.Equal("http://pocketland.de/30119", AdditionalConfiguration.SellerUrl);
        }
    }
}
