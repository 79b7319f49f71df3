/*
 * A tab control that draws its own tab captions: the selected page's caption in a bold highlight
 * color, the caption under the mouse in the highlight color, and all other captions in black,
 * followed by two light divider lines. The constructor sets user painting and double buffering, so
 * the control draws its tabs only through OnPaint, which calls paint before the base handler.
 * paint gets hover from the live cursor position rather than stored state. The mouse handlers
 * therefore only invalidate the control. Dispose releases the drawing objects held in fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;

namespace Obremex.Download
{
    public class LRTabControl : TabControl
    {
        private const int WM_CREATE = 0x0001;
        private const int WM_GETTEXTLENGTH = 0x000E;
        private const int WM_GETTEXT = 0x000D;
        private const int WM_SIZE = 0x0005;
        private const int WM_MOVE = 0x0003;
        private const int WM_SETREDRAW = 0x000B;
        private const int WM_PAINT = 0x000F;
        private const int WM_ERASEBKGND = 0x0014;
        private const int WM_NCHITTEST = 0x0084;
        private const int WM_NCCREATE = 0x0081;
        private const int WM_NCCALCSIZE = 0x0083;
        private const int WM_NCPAINT = 0x0085;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_PARENTNOTIFY = 0x0210;
        private const int WM_SETCURSOR = 0x0020;
        private const int WM_MOUSEHOVER = 0x02A1;
        private const int WM_MOUSELEAVE = 0x02A3;
        private const int WM_STYLECHANGING = 0x007C;
        private const int WM_STYLECHANGED = 0x007D;
        private const int WM_SETFONT = 0x0030;
        private const int WM_WINDOWPOSCHANGING = 0x0046;
        private const int WM_WINDOWPOSCHANGED = 0x0047;
        private const int WM_UNKNOWN1 = 0xC21B;
        private const int WM_UNKNOWN2 = 0x2055;
        private const int WM_UNKNOWN3 = 0x133E;
        private const int WM_UNKNOWN4 = 0x1328;
        private const int WM_UNKNOWN5 = 0x130B;
        private const int WM_UNKNOWN6 = 0x0127;
        private const int WM_UNKNOWN7 = 0x0128;
        private const int WM_UNKNOWN8 = 0x2210;
        private const int WM_UNKNOWN9 = 0x133D;
        private const int WM_UNKNOWN10 = 0x1329;
        private const int WM_UNKNOWN11 = 0x202B;
        private const int WM_UNKNOWN12 = 0x130A;
        private const int WM_UNKNOWN13 = 0xC36A;
        /// <summary>
        /// These drawing objects are created once per control, reused on every paint and released
        /// in Dispose(bool).
        /// </summary>
        private SolidBrush brush_tc_font = new SolidBrush(Color.Black);
        private SolidBrush brush_tc_bg = new SolidBrush(Color.White);
        private Font font_select = new Font("宋体", 9, FontStyle.Bold);
        /// <summary>
        /// FromArgb(200, 200, 200, 200) is alpha 200 of 255 over gray 200, so the divider lines are
        /// a partly transparent light gray.
        /// </summary>
        private Pen pen_line = new Pen(Color.FromArgb(200, 200, 200, 200));
        /// <summary>
        /// True when the previous mouse move was over a tab; OnMouseMove compares it with the
        /// current move.
        /// </summary>
        private bool isInTab = false;
        public LRTabControl()
        {
            SetStyles();
        }
        private void SetStyles()
        {
            // With UserPaint the tabs are drawn by this class instead of the system.
            // AllPaintingInWmPaint with OptimizedDoubleBuffer paints into a buffer in one pass,
            // which stops flicker. ResizeRedraw repaints after each resize. UpdateStyles then
            // applies the new styles to the window.
            SetStyle(
              ControlStyles.UserPaint |
              ControlStyles.ResizeRedraw |
              ControlStyles.SupportsTransparentBackColor |
              ControlStyles.AllPaintingInWmPaint |
              ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
        }
        private void paint(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;
            // foreach gives no index, so i feeds GetTabRect; it is incremented right after that
            // call so the continue for the selected tab cannot skip it.
            int i = 0;
            
            Point lineTop = new Point();
            Point lineBottom = new Point();
            lineTop.Y = 3;

            // Horizontal line inset 5 pixels and raised 4 from the bottom; for a 400 by 300
            // control it runs from (5,296) to (395,296).
            Point lineFirst = new Point(5, this.Height - 4);
            Point lineEnd = new Point(this.Width - 5, this.Height - 4);

            foreach (TabPage p in this.TabPages)
            {
                bool isHover = false;
                Rectangle theRect = this.GetTabRect(i);
                i++;
                // X is overwritten on every page, so the vertical line ends up at the right edge
                // of the last tab. If that edge is 180, the line runs from (180,3) to
                // (180,Height-5). With no pages both points stay near (0,0).
                lineTop.X = lineBottom.X = theRect.Right;
                lineBottom.Y = this.Height - 5;
                // Selection is matched by the page itself, so pages that share a Name (a page made
                // in code has an empty one) are not all drawn as selected.
                if (this.SelectedTab == p)
                {
                    // The continue skips the hover test, so the selected tab never takes the hover
                    // style.
                    g.DrawString(p.Text, font_select, System.Drawing.SystemBrushes.Highlight, theRect, sf);
                    continue;
                }
                else
                {

                    // MousePosition is in screen coordinates, so the tab rectangle is converted to
                    // match. The strict comparisons leave the tab's border pixels out of the
                    // hover.
                    Rectangle tabRect = RectangleToScreen(theRect);
                    if (MousePosition.X > tabRect.Left)
                    {
                        if (MousePosition.X < tabRect.Right)
                        {
                            if (MousePosition.Y > tabRect.Top)
                            {
                                if (MousePosition.Y < tabRect.Bottom)
                                {
                                    isHover = true;
                                }
                            }
                        }
                    }
                }
                if (isHover)
                {
                    g.DrawString(p.Text, this.Font, System.Drawing.SystemBrushes.Highlight, theRect, sf);
                }
                else
                {
                    g.DrawString(p.Text, this.Font, brush_tc_font, theRect, sf);
                }
            }
             
            g.DrawLine(pen_line, lineTop, lineBottom);
            g.DrawLine(pen_line, lineFirst, lineEnd);
            sf.Dispose();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint raises the Paint event, so any handlers draw on top of the custom
            // captions.
            paint(e.Graphics);
            base.OnPaint(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            int i = 0;
            bool inTab = false;
            foreach (TabPage tp in this.TabPages)
            {
                // e.X and e.Y are client coordinates, the same space GetTabRect uses, so no
                // conversion is needed here.
                Rectangle PageRect = this.GetTabRect(i);
                // A repaint is requested while the pointer is inside a tab, and once more when it
                // moves on to the empty strip area, which clears the stale hover.
                if (e.X > PageRect.Left && e.X < PageRect.Right)
                    if (e.Y > PageRect.Top && e.Y < PageRect.Bottom)
                    {
                        inTab = true;
                        this.Invalidate();
                    }
                i++;
            }
            if (isInTab && !inTab)
            {
                this.Invalidate();
            }
            // Kept for the next move, so the extra repaint fires only once per exit from the tabs.
            isInTab = inTab;
            base.OnMouseMove(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            // paint rechecks the cursor position, so this repaint clears any hover once the
            // pointer has left the control.
            this.Invalidate();
            base.OnMouseLeave(e);
        }
        protected override void Dispose(bool disposing)
        {
            // The drawing objects are released only on an explicit dispose and not from the
            // finalizer path.
            if (disposing)
            {
                brush_tc_font.Dispose();
                brush_tc_bg.Dispose();
                font_select.Dispose();
                pen_line.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
