/*
 * Paints a three-tab LRTabControl, with the middle tab selected, into a white bitmap. It then
 * checks each tab's rectangle for any pixel near the system highlight colour; only the selected
 * tab may have one.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Obremex.Download.Tests
{
    public class LRTabControlTests
    {
        /// <summary>
        /// Exposes the protected OnPaint so the test can paint into a bitmap's Graphics instead of
        /// onto the screen.
        /// </summary>
        private class Painted : LRTabControl
        {
            public void PaintTo(Graphics g) => OnPaint(new PaintEventArgs(g, ClientRectangle));
        }

        [Fact]
        public void OnlyTheSelectedTabIsDrawnInTheHighlightColour()
        {
            var tabs = new Painted { Dock = DockStyle.Fill };
            // Pages made in code share an empty Name.
            tabs.TabPages.Add("Alpha");
            tabs.TabPages.Add("Beta");
            tabs.TabPages.Add("Gamma");
            tabs.SelectedIndex = 1;
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = Point.Empty, ClientSize = new Size(300, 80) })
            using (var bitmap = new Bitmap(300, 80))
            {
                form.Controls.Add(tabs);
                // Showing the form creates the window handles before painting and before
                // GetTabRect is asked for rectangles.
                form.Show();
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    tabs.PaintTo(g);
                }
                for (int i = 0; i < 3; i++)
                {
                    Rectangle rect = tabs.GetTabRect(i);
                    bool highlighted = false;
                    for (int x = rect.Left; x < rect.Right; x++)
                        for (int y = rect.Top; y < rect.Bottom; y++)
                            highlighted |= close(bitmap.GetPixel(x, y), SystemColors.Highlight);
                    Assert.Equal(i == 1, highlighted);
                }
            }
        }

        /// <summary>
        /// Sums the absolute RGB differences and ignores alpha: (0,120,215) against (10,130,225)
        /// gives 30 and counts as close, while a total of 60 or more does not.
        /// </summary>
        private static bool close(Color a, Color b) => System.Math.Abs(a.R - b.R) + System.Math.Abs(a.G - b.G) + System.Math.Abs(a.B - b.B) < 60;
    }
}
