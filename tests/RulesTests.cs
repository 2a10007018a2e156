/*
 * Tests CheckLine and HTMLProtokoll on their own, without a form. A DoCheck call made from inside
 * the line's own Check handler must not raise Check again. The status link raises Repair only on a
 * NotOK line. The report wraps what is written in html and body tags, and Clear leaves only those
 * tags.
 */
using System;
using InstallerComponent;
using Xunit;

namespace Tests
{
    public class RulesTests
    {
        [Fact]
        public void CheckLineRunsItsCheckOnceWhenReentered()
        {
            using (CheckLine line = new CheckLine())
            {
                int runs = 0;
                // The handler sets OK and calls DoCheck again. That inner call must return true
                // without raising Check a second time, so runs stays at 1.
                line.Check += delegate
                {
                    runs++;
                    line.Status = CheckLine.Stati.OK;
                    Assert.True(line.DoCheck());
                };
                Assert.True(line.DoCheck());
                Assert.Equal(1, runs);
            }
        }

        [Theory]
        [InlineData(CheckLine.Stati.Check, 0)]
        [InlineData(CheckLine.Stati.OK, 0)]
        [InlineData(CheckLine.Stati.NotOK, 1)]
        public void CheckLineRepairsOnlyAFailedLine(CheckLine.Stati status, int repairs)
        {
            using (CheckLine line = new CheckLine())
            {
                int runs = 0;
                line.Repair += delegate { runs++; };
                line.Status = status;
                StandIns.Click(line, "linkStatus");
                Assert.Equal(repairs, runs);
            }
        }

        [Fact]
        public void ProtokollWrapsClearsAndHandsOnItsReport()
        {
            // The protokoll is built with null and gets its output browser later; Write takes a
            // format string and arguments.
            using (HTMLProtokoll protokoll = new HTMLProtokoll(null))
            using (System.Windows.Forms.WebBrowser browser = new System.Windows.Forms.WebBrowser())
            {
                protokoll.Write("<h2>{0}</h2>", "A");
                Assert.Equal("<html><body><h2>A</h2></body></html>", protokoll.DocumentText);
                protokoll.Output = browser;
                Assert.Same(browser, protokoll.Output);
                protokoll.Clear();
                Assert.Equal("<html><body></body></html>", protokoll.DocumentText);
            }
        }
    }
}
