using System.Drawing;
using System.Windows.Forms;
using InstallerComponent;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class WindowTests
    {
        [Fact]
        public void FormCheckBuildsWithHeaderIconAndThreeLines()
        {
            using (FormCheck form = new FormCheck())
            {
                PictureBox header = (PictureBox)form.Controls["pictureBox1"];
                Assert.Equal(new Size(500, 70), header.Image.Size);
                Assert.Equal(new Size(16, 16), form.Icon.Size);

                // The colours are indexed by (int)status, so this array's order must match the
                // enum values of Check, OK and NotOK. Pixel (8, 8) is sampled from each status
                // image.
                Color[] colours = { Color.FromArgb(255, 191, 0), Color.FromArgb(0, 160, 0), Color.FromArgb(208, 0, 0) };
                string[] lines = { "checkActiveSync", "checkConnection", "checkRuntime" };
                foreach (string name in lines)
                {
                    CheckLine line = (CheckLine)form.Controls[name];
                    PictureBox status = (PictureBox)line.Controls["StatusImage"];
                    foreach (CheckLine.Stati s in new[] { CheckLine.Stati.Check, CheckLine.Stati.OK, CheckLine.Stati.NotOK })
                    {
                        line.Status = s;
                        Assert.Equal(colours[(int)s].ToArgb(), ((Bitmap)status.Image).GetPixel(8, 8).ToArgb());
                    }
                }
                // The runtime line's Thema ends with a space.
                Assert.Equal(new[] { "ActiveSync", "Connection", ".Net Runtime " },
                    new[] { ((CheckLine)form.Controls[lines[0]]).Thema, ((CheckLine)form.Controls[lines[1]]).Thema, ((CheckLine)form.Controls[lines[2]]).Thema });
            }
        }
    }
}
