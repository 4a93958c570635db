/*
 * Owner-draws classic WinForms menu items with a 24-pixel left gutter, an optional icon, a check
 * mark and separators. MeasureItems sizes an item and DrawItems paints it, both from GetRealText's
 * output and the shared font, so measured and drawn text match. An item whose Text is exactly "-"
 * is treated as a separator.
 */
using System;
using Microsoft.VisualBasic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace DortaRio.UI.Graphics
{
	public sealed class IconMenu
	{

		/// <summary>
		/// Shared by measuring and drawing so that the widths reported in MeasureItems fit the text
		/// DrawItems renders.
		/// </summary>
		private static Font m_Font = new Font("Arial", 8f);

		public static void MeasureItems(MeasureItemEventArgs EvMeasureItem, MenuItem Mi)
		{
			StringFormat sf = new StringFormat();
			sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			// The first tab stop sits 60 pixels into the text, which lines up the shortcut text
			// that GetRealText puts after a tab.
			sf.SetTabStops(60f, new float[] { 0.0f });
			// Separators are 3 pixels tall and other items 22; the width is still measured for
			// both.
			if (Mi.Text != "-") {
				EvMeasureItem.ItemHeight = 22;
			} else {
				EvMeasureItem.ItemHeight = 3;
			}
			SizeF size = EvMeasureItem.Graphics.MeasureString(GetRealText(Mi), m_Font, 10000, sf);
			// The 28 covers the 25-pixel text offset used in DrawItems plus a margin; e.g. text
			// measuring 100.4 gives Convert.ToInt32(128.4) = 128.
			EvMeasureItem.ItemWidth = System.Convert.ToInt32(System.Convert.ToDouble(size.Width) + 28);
			sf.Dispose();
			sf = null;
		}

		public static void DrawItems(DrawItemEventArgs EvDrawItems, MenuItem Mi, Icon icon)
		{
			Brush brush;
			var rect = EvDrawItems.Bounds;
			Pen p;
			if ((EvDrawItems.State & DrawItemState.Selected) != 0) {
				brush = new SolidBrush(Color.LightBlue);
				EvDrawItems.Graphics.FillRectangle(brush, rect);
				brush.Dispose();
				brush = null;
				Rectangle r1 = rect;
				// DrawRectangle strokes one pixel past the given width and height, so shrinking by
				// one keeps the border inside the item bounds.
				r1.Width -= 1;
				r1.Height -= 1;
				p = new Pen(Color.RoyalBlue);
				EvDrawItems.Graphics.DrawRectangle(p, r1);
				p.Dispose();
				p = null;
			} else {
				// System brushes are shared stock objects, so they are dropped without Dispose,
				// unlike the brushes created with new.
				brush = SystemBrushes.ControlLightLight;
				EvDrawItems.Graphics.FillRectangle(brush, rect);
				brush = null;
				Rectangle rLeft = rect;
				rLeft.Width = 24;
				brush = SystemBrushes.Control;
				EvDrawItems.Graphics.FillRectangle(brush, rLeft);
				brush = null;
			}
			if (!(icon == null)) {
				if (!Mi.Checked) {
					EvDrawItems.Graphics.DrawIcon(icon, EvDrawItems.Bounds.Left + 3, EvDrawItems.Bounds.Top + 3);
				} else {
					// A checked item with an icon keeps the icon and shows its state with two
					// nested frames, gray when enabled and dark gray when disabled.
					EvDrawItems.Graphics.DrawIcon(icon, EvDrawItems.Bounds.Left + 3, EvDrawItems.Bounds.Top + 3);
					if (!Mi.Enabled) {
						p = new Pen(Color.DarkGray);
					} else {
						p = new Pen(Color.Gray);
					}
					EvDrawItems.Graphics.DrawRectangle(p, 1, EvDrawItems.Bounds.Top, 20, 20);
					EvDrawItems.Graphics.DrawRectangle(p, 3, EvDrawItems.Bounds.Top + 2, 16, 16);
					p.Dispose();
					p = null;
				}
			} else if (Mi.Checked) {
				// Without an icon, a checked item gets a 19x19 box whose fill follows the
				// selection state.
				var rCheck = new Rectangle();
				rCheck.X = EvDrawItems.Bounds.Left + 1;
				rCheck.Width = 19;
				rCheck.Y = EvDrawItems.Bounds.Top + 1;
				rCheck.Height = 19;
				if ((EvDrawItems.State & DrawItemState.Selected) != 0) {
					brush = new SolidBrush(Color.LightSteelBlue);
				} else {
					brush = new SolidBrush(Color.AliceBlue);
				}
				EvDrawItems.Graphics.FillRectangle(brush, rCheck);
				brush.Dispose();
				brush = null;
				if (Mi.Enabled) {
					p = new Pen(Color.RoyalBlue);
				} else {
					p = new Pen(Color.DarkGray);
				}
				EvDrawItems.Graphics.DrawRectangle(p, rCheck.X, rCheck.Y, rCheck.Width, rCheck.Height);
				p.Dispose();
				p = null;
				rCheck = new Rectangle();
				if (Mi.Enabled) {
					// The enabled check is the 14→8→5 polyline drawn twice, one pixel apart, to
					// thicken it; disabled items get one gray stroke.
					Point[] CheckMarkShapeShadow = {
						new Point(14, EvDrawItems.Bounds.Top + 7),
						new Point(8, EvDrawItems.Bounds.Top + 13),
						new Point(5, EvDrawItems.Bounds.Top + 10)
					};
					EvDrawItems.Graphics.DrawLines(Pens.Black, CheckMarkShapeShadow);
					CheckMarkShapeShadow = new Point[] {
						new Point(14, EvDrawItems.Bounds.Top + 8),
						new Point(8, EvDrawItems.Bounds.Top + 14),
						new Point(5, EvDrawItems.Bounds.Top + 11)
					};
					EvDrawItems.Graphics.DrawLines(Pens.Black, CheckMarkShapeShadow);
				} else {
					Point[] CheckMarkShape = {
						new Point(14, EvDrawItems.Bounds.Top + 7),
						new Point(8, EvDrawItems.Bounds.Top + 13),
						new Point(5, EvDrawItems.Bounds.Top + 10)
					};
					EvDrawItems.Graphics.DrawLines(Pens.Gray, CheckMarkShape);
				}
			}
			if (!(Mi.Text == "-")) {
				StringFormat sf = new StringFormat();
				sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				sf.SetTabStops(60f, new float[] { 0.0f });
				if (Mi.Enabled) {
					if ((EvDrawItems.State & DrawItemState.Selected) != 0) {
						brush = new SolidBrush(Color.Black);
					} else {
						brush = new SolidBrush(EvDrawItems.ForeColor);
					}
				} else {
					brush = new SolidBrush(Color.Gray);
				}
				// The text starts at 25 pixels, just right of the 24-pixel gutter painted earlier.
				EvDrawItems.Graphics.DrawString(GetRealText(Mi), m_Font, brush, EvDrawItems.Bounds.Left + 25, EvDrawItems.Bounds.Top + 2, sf);
				sf.Dispose();
				sf = null;
				brush.Dispose();
				brush = null;
			} else {
				p = new Pen(Color.Gray);
				// The separator line begins at the gutter edge and runs to the right bound,
				// leaving the gutter unbroken.
				EvDrawItems.Graphics.DrawLine(p, EvDrawItems.Bounds.Left + 24, EvDrawItems.Bounds.Top + 1, EvDrawItems.Bounds.Right, EvDrawItems.Bounds.Top + 1);
				p.Dispose();
				p = null;
			}
		}

		public static string GetRealText(MenuItem Mi)
		{
			string strRes = Mi.Text;
			// Text is returned unchanged when ShowShortcut is false or no shortcut is set.
			if (Mi.ShowShortcut & !(Mi.Shortcut == System.Windows.Forms.Shortcut.None)) {
				// The tab is what the tab stop aligns; the Keys converter turns the shortcut into
				// display text.
				strRes += ControlChars.Tab + System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Windows.Forms.Keys)).ConvertToString((System.Windows.Forms.Keys)Mi.Shortcut);
			}
			return strRes;
		}
	}
}
