/*
 * A borderless window base that paints its own header, title, footer, outline and a row of up to
 * four caption buttons. Its mouse handlers turn pointer input into hover, press and window-state
 * changes. OnPaint draws the background first and then the buttons. DrawButtons records
 * buttonsRect and buttonRects, which OnMouseMove and OnMouseUp later test the pointer against, so
 * input always follows the last painted layout. The painter and the mouse handlers share
 * hoverIndex, isMouseOverButtons and isMouseDown. Every change to these, or to an appearance
 * property, calls Invalidate so the form repaints.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

public class FormBase : Form
{
	/// <summary>
	/// Only gates the edge bands in OnMouseMove; the title band and the maximize toggle ignore it.
	/// </summary>
	private bool isResizable = true;

	private bool isMouseOverButtons;

	/// <summary>
	/// A slot index 0–3 into buttonVisible and buttonTips, not a position in buttonRects; -1 means
	/// no button is hovered.
	/// </summary>
	private int hoverIndex = -1;

	private bool isMouseDown;

	/// <summary>
	/// Set by DrawButtons; its Left also ends the title bands used by the double-click and move
	/// handlers.
	/// </summary>
	private Rectangle buttonsRect = Rectangle.Empty;

	/// <summary>
	/// The double-click handler and the maximize button keep this in step with WindowState, but the
	/// IsMaximized setter changes only this flag.
	/// </summary>
	private bool isMaximized;

	private Image icon;

	/// <summary>
	/// Rebuilt on each button paint with one entry per visible button in slot order, so entry k
	/// belongs to the k-th visible slot; the mouse handlers recover it by counting visible slots
	/// the same way.
	/// </summary>
	private List<Rectangle> buttonRects = new List<Rectangle>();

	private IContainer components;

	private ToolTip toolTip = new ToolTip();

	/// <summary>
	/// Tooltip text per slot, in the same order as buttonVisible; entry 2 is swapped between two
	/// texts as the window maximizes and restores.
	/// </summary>
	private string[] buttonTips = new string[]
	{
		"菜单",
		"最小化",
		"最大化",
		"关闭"
	};

	private bool[] buttonVisible = new bool[]
	{
		true,
		true,
		true,
		true
	};

	private bool showHeaderGradient = true;

	/// <summary>
	/// Height in pixels of the header gradient only; the title band the mouse handlers use has
	/// fixed coordinates.
	/// </summary>
	private int headerHeight = 100;

	private int footerHeight = 30;

	private ThemeColors themeColors = new ThemeColors();

	private bool showFooter = true;

	private bool showButtons = true;

	public FormBase()
	{
		this.InitializeComponent();
		// Every hover or press repaints the whole form, so double buffering with all painting in
		// WM_PAINT keeps those repaints from flickering.
		base.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		// Setting AutomaticDelay also derives the other delays from it, so the explicit
		// InitialDelay and ReshowDelay must come after it; AutoPopDelay ends at 50000 ms,
		// InitialDelay at 1000 ms.
		this.toolTip.AutomaticDelay = 5000;
		this.toolTip.InitialDelay = 1000;
		this.toolTip.ReshowDelay = 500;
		this.toolTip.ShowAlways = true;
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		// Buttons are drawn after the background so the header gradient does not cover them.
		this.DrawBackground(e.Graphics);
		if (this.showButtons)
		{
			this.DrawButtons(e.Graphics);
		}
		base.OnPaint(e);
	}

	protected override void OnLoad(EventArgs e)
	{
		this.Invalidate();
		base.OnLoad(e);
	}

	protected override void OnTextChanged(EventArgs e)
	{
		base.OnTextChanged(e);
		this.Invalidate();
	}

	protected override void OnMouseDoubleClick(MouseEventArgs e)
	{
		base.OnMouseDoubleClick(e);
		// Only double-clicks in the title band toggle: x from 30, past the icon, up to the
		// buttons' left edge, and y from 1 to 24; with the default 555-wide client and all buttons
		// shown, the band ends at x 450.
		if (NativeMethods.smethod_2(e.Location, new Rectangle(30, 1, this.buttonsRect.Left - 30, 24)))
		{
			if (base.WindowState != FormWindowState.Maximized)
			{
				base.WindowState = FormWindowState.Maximized;
				this.isMaximized = true;
				this.Invalidate();
			}
			else
			{
				base.WindowState = FormWindowState.Normal;
				this.isMaximized = false;
				this.Invalidate();
			}
			// The slot-2 tip follows the new state, so the maximize button's tooltip matches it.
			if (this.isMaximized)
			{
				this.buttonTips[2] = "还原";
				return;
			}
			this.buttonTips[2] = "最大化";
		}
	}

	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		// The window region, footer position and button layout all depend on the client size, so
		// each resize repaints them.
		this.Invalidate();
	}

	private void DrawBackground(Graphics graphics)
	{
		Rectangle bounds = base.ClientRectangle;
		// A zero-height client area has nothing to draw; returning here also leaves the window
		// region as it was.
		if (bounds.Height == 0)
		{
			return;
		}
		graphics.SmoothingMode = SmoothingMode.HighQuality;
		// The theme background fills only when BackColor is Transparent; any other BackColor is
		// left as painted.
		if (this.BackColor == Color.Transparent)
		{
			graphics.Clear(this.themeColors.FormBackColor);
		}
		if (this.BackgroundImage != null)
		{
			// Stretches the whole image to the client area without keeping its aspect ratio.
			graphics.DrawImage(this.BackgroundImage, new Rectangle(0, 0, base.ClientRectangle.Width, base.ClientRectangle.Height), new Rectangle(0, 0, this.BackgroundImage.Width, this.BackgroundImage.Height), GraphicsUnit.Pixel);
		}
		Rectangle area = base.ClientRectangle;
		LinearGradientBrush linearGradientBrush = null;
		if (this.showHeaderGradient)
		{
			// The header gradient spans headerHeight rows from the top; area keeps that height
			// until the footer code overwrites it.
			area.Height = this.headerHeight;
			linearGradientBrush = new LinearGradientBrush(area, this.themeColors.FormTitleUpColor, this.themeColors.FormTitleDownColor, LinearGradientMode.Vertical);
		}
		if (linearGradientBrush != null)
		{
			graphics.FillRectangle(linearGradientBrush, area);
		}
		if (this.icon != null)
		{
			graphics.DrawImage(this.icon, new Rectangle(5, 3, 24, 24), new Rectangle(0, 0, this.icon.Width, this.icon.Height), GraphicsUnit.Pixel);
			// With an icon the title starts at x 30 in the border color; without one it starts at
			// x 5 in ForeColor.
			if (this.Text != null)
			{
				using (SolidBrush brush = new SolidBrush(this.themeColors.FormBorderColor))
				{
					graphics.DrawString(this.Text, this.Font, brush, new PointF(30f, 6f));
				}
			}
		}
		else
		{
			if (this.Text != null)
			{
				using (SolidBrush brush = new SolidBrush(this.ForeColor))
				{
					graphics.DrawString(this.Text, this.Font, brush, new PointF(5f, 6f));
				}
			}
		}
		if (this.showFooter)
		{
			area.Height = this.footerHeight;
			// The footer's Y uses the form Height rather than ClientRectangle; with
			// FormBorderStyle.None the two are equal.
			area.Y = this.Height - this.footerHeight;
			if (linearGradientBrush != null)
			{
				linearGradientBrush.Dispose();
			}
			linearGradientBrush = new LinearGradientBrush(area, this.themeColors.FormTitleUpColor, this.themeColors.FormTitleDownColor, LinearGradientMode.BackwardDiagonal);
			graphics.FillRectangle(linearGradientBrush, area);
			// A half-pixel line in the border color marks the footer's top edge.
			using (Pen pen = new Pen(this.themeColors.FormBorderColor, 0.5f))
			{
				graphics.DrawLine(pen, new Point(area.Left, area.Top), new Point(area.Right, area.Top));
			}
		}
		// The header brush is disposed above when the footer replaces it, so this disposes the
		// last one.
		if (linearGradientBrush != null)
		{
			linearGradientBrush.Dispose();
		}
		Rectangle outline = base.ClientRectangle;
		// smethod_1's path for the full client rectangle becomes the window region, which limits
		// what the window shows; the old region is disposed only after the new one is assigned.
		GraphicsPath path = NativeMethods.smethod_1(outline, 3);
		Region region = base.Region;
		base.Region = new Region(path);
		if (region != null)
		{
			region.Dispose();
		}
		path.Dispose();
		// GDI+ outlines reach one pixel past Width and Height, so shrinking by one keeps the right
		// and bottom border inside the region.
		outline.Width--;
		outline.Height--;
		path = NativeMethods.smethod_1(outline, 3);
		using (Pen pen = new Pen(this.themeColors.FormBorderColor, 1.5f))
		{
			graphics.DrawPath(pen, path);
		}
		path.Dispose();
	}

	public bool IsMaximized
	{
		get
		{
			return this.isMaximized;
		}
		set
		{
			// Only the flag, the tip and the paint change; WindowState stays as it is.
			this.isMaximized = value;
			this.buttonTips[2] = (this.isMaximized ? "还原" : "最大化");
			this.Invalidate();
		}
	}

	public bool IsResizable
	{
		get
		{
			return this.isResizable;
		}
		set
		{
			this.isResizable = value;
		}
	}

	public ThemeStyle Theme
	{
		get
		{
			return this.themeColors.ColorScheme;
		}
		set
		{
			// An equal value skips the settings write, the scheme change and the repaint.
			if (this.themeColors.ColorScheme != value)
			{
				TSHelper.Properties.Settings.Default.Theme = value;
				this.themeColors.ColorScheme = value;
				this.Invalidate();
			}
		}
	}

	public bool ShowHeaderGradient
	{
		get
		{
			return this.showHeaderGradient;
		}
		set
		{
			this.showHeaderGradient = value;
			this.Invalidate();
		}
	}

	public int HeaderHeight
	{
		get
		{
			return this.headerHeight;
		}
		set
		{
			this.headerHeight = value;
			this.Invalidate();
		}
	}

	public int FooterHeight
	{
		get
		{
			return this.footerHeight;
		}
		set
		{
			this.footerHeight = value;
			this.Invalidate();
		}
	}

	public bool ShowFooter
	{
		get
		{
			return this.showFooter;
		}
		set
		{
			this.showFooter = value;
			this.Invalidate();
		}
	}

	public bool ShowButtons
	{
		get
		{
			return this.showButtons;
		}
		set
		{
			this.showButtons = value;
			this.Invalidate();
		}
	}

	public new Image Icon
	{
		get
		{
			return this.icon;
		}
		set
		{
			this.icon = value;
			this.Invalidate();
		}
	}

	public bool ShowMenuButton
	{
		get
		{
			return this.buttonVisible[0];
		}
		set
		{
			this.buttonVisible[0] = value;
			this.Invalidate();
		}
	}

	public bool ShowMinimizeButton
	{
		get
		{
			return this.buttonVisible[1];
		}
		set
		{
			this.buttonVisible[1] = value;
			this.Invalidate();
		}
	}

	public bool ShowMaximizeButton
	{
		get
		{
			return this.buttonVisible[2];
		}
		set
		{
			this.buttonVisible[2] = value;
			this.Invalidate();
		}
	}

	public bool ShowCloseButton
	{
		get
		{
			return this.buttonVisible[3];
		}
		set
		{
			this.buttonVisible[3] = value;
			this.Invalidate();
		}
	}

	private void DrawButtons(Graphics graphics)
	{
		// Width pass: 2 pixels of padding plus 23 per visible button, and 7 more when the close
		// slot is visible because it is drawn 30 wide. All four visible gives 2 + 92 + 7 = 101;
		// none visible leaves 2 and nothing is drawn.
		int totalWidth = 2;
		int index = 0;
		bool[] visible = this.buttonVisible;
		for (int i = 0; i < visible.Length; i++)
		{
			if (visible[i])
			{
				totalWidth += 23;
				if (index == 3)
				{
					totalWidth += 7;
				}
			}
			index++;
		}
		if (totalWidth == 2)
		{
			return;
		}
		graphics.SmoothingMode = SmoothingMode.HighQuality;
		Rectangle clientRectangle = base.ClientRectangle;
		// Right-aligned 5 pixels in from the client edge, then trimmed: at a 555-wide client with
		// all buttons, (449,0,101,20) becomes (450,0,99,19), whose right edge 549 matches the
		// close button's right edge (519 + 30).
		this.buttonsRect = new Rectangle(clientRectangle.Width - totalWidth - 5, 0, totalWidth, 20);
		this.buttonsRect.Width -= 2;
		this.buttonsRect.Height--;
		this.buttonsRect.X++;
		Pen pen = new Pen(this.themeColors.ControlBoxBorderColor, 1f);
		Pen pen2 = new Pen(this.themeColors.ControlBoxBorderColor, 1f);
		LinearGradientBrush linearGradientBrush = null;
		index = 0;
		int visibleIndex = -1;
		this.buttonRects.Clear();
		visible = this.buttonVisible;
		for (int i = 0; i < visible.Length; i++)
		{
			if (visible[i])
			{
				visibleIndex++;
				// Buttons are placed by visible position, not by slot, so hiding one shifts the
				// later ones left; each is 23 wide and inset one pixel top and bottom.
				Rectangle rectangle = new Rectangle(this.buttonsRect.Left + 23 * visibleIndex, this.buttonsRect.Top + 1, 23, this.buttonsRect.Height - 2);
				Rectangle fillRect;
				if (index == 3)
				{
					rectangle.Width = 30;
					// The fill is inset one pixel on each side, so neighbouring hover fills do not
					// touch.
					fillRect = rectangle;
					fillRect.Width -= 2;
					fillRect.X++;
					linearGradientBrush = new LinearGradientBrush(fillRect, this.themeColors.ControlBoxCloseUpColor, this.themeColors.ControlBoxCloseDownColor, LinearGradientMode.Vertical);
				}
				else
				{
					fillRect = rectangle;
					fillRect.Width -= 2;
					fillRect.X++;
					linearGradientBrush = new LinearGradientBrush(fillRect, this.themeColors.ControlBoxUpColor, this.themeColors.ControlBoxDownColor, LinearGradientMode.Vertical);
				}
				this.buttonRects.Add(rectangle);
				// Only the hovered button gets a fill; while pressed, non-close buttons swap the
				// gradient ends, and the close button is rebuilt with the same colors.
				if (this.hoverIndex == index && this.isMouseOverButtons)
				{
					if (this.isMouseDown)
					{
						linearGradientBrush.Dispose();
						if (index == 3)
						{
							linearGradientBrush = new LinearGradientBrush(fillRect, this.themeColors.ControlBoxCloseUpColor, this.themeColors.ControlBoxCloseDownColor, LinearGradientMode.Vertical);
						}
						else
						{
							linearGradientBrush = new LinearGradientBrush(fillRect, this.themeColors.ControlBoxDownColor, this.themeColors.ControlBoxUpColor, LinearGradientMode.Vertical);
						}
					}
					graphics.FillRectangle(linearGradientBrush, fillRect);
				}
				if (index == 0)
				{
					// Menu glyph: a framed box with a bar along its top in the border color, then
					// a filled three-point arrow inside it.
					graphics.DrawRectangle(pen2, new Rectangle(rectangle.Left + 6, rectangle.Top + 4, rectangle.Width - 13, rectangle.Height - 8));
					graphics.DrawLine(pen2, rectangle.Left + 6, rectangle.Top + 5, rectangle.Right - 7, rectangle.Top + 5);
					Point[] arrow = new Point[3];
					pen2.Dispose();
					pen2 = new Pen(this.themeColors.ControlBoxForeColor, 2f);
					arrow[0] = new Point(rectangle.Left + 8, rectangle.Top + 8);
					arrow[1] = new Point(rectangle.Left + 11, rectangle.Top + 11);
					arrow[2] = new Point(rectangle.Left + 14, rectangle.Top + 8);
					using (SolidBrush brush = new SolidBrush(this.themeColors.ControlBoxForeColor))
					{
						graphics.FillPolygon(brush, arrow);
					}
				}
				// pen2 carries over from the previous button, so this line uses the 2-pixel
				// fore-color pen after the menu glyph, or the 1-pixel border-color pen when the
				// menu is hidden.
				if (index == 1)
				{
					graphics.DrawLine(pen2, rectangle.Left + 8, rectangle.Top + 10, rectangle.Left + 16, rectangle.Top + 10);
				}
				if (index == 2)
				{
					// The normal state draws one framed box; the maximized state draws a smaller
					// box with the pen left over, plus two 1-pixel lines forming the corner of a
					// second box behind it.
					if (!this.isMaximized)
					{
						pen2.Dispose();
						pen2 = new Pen(this.themeColors.ControlBoxForeColor, 1f);
						graphics.DrawRectangle(pen2, new Rectangle(rectangle.Left + 6, rectangle.Top + 4, rectangle.Width - 13, rectangle.Height - 8));
						graphics.DrawLine(pen2, rectangle.Left + 6, rectangle.Top + 5, rectangle.Right - 7, rectangle.Top + 5);
					}
					else
					{
						graphics.DrawRectangle(pen2, new Rectangle(rectangle.Left + 8, rectangle.Top + 6, rectangle.Width - 18, rectangle.Height - 12));
						pen2.Dispose();
						pen2 = new Pen(this.themeColors.ControlBoxForeColor, 1f);
						graphics.DrawLine(pen2, rectangle.Left + 10, rectangle.Top + 4, rectangle.Left + 15, rectangle.Top + 4);
						graphics.DrawLine(pen2, rectangle.Left + 15, rectangle.Top + 4, rectangle.Left + 15, rectangle.Top + 9);
					}
				}
				if (index == 3)
				{
					pen2.Dispose();
					pen2 = new Pen(this.themeColors.ControlBoxForeColor, 2f);
					graphics.DrawLine(pen2, rectangle.Left + 13, rectangle.Top + 5, rectangle.Left + 19, rectangle.Top + 12);
					graphics.DrawLine(pen2, rectangle.Left + 13, rectangle.Top + 12, rectangle.Left + 19, rectangle.Top + 5);
				}
				// Each visible button creates and disposes its own brush.
				linearGradientBrush.Dispose();
			}
			index++;
		}
		pen.Dispose();
		pen2.Dispose();
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		base.OnMouseLeave(e);
		// Leaving the form clears hover so no button stays highlighted.
		this.isMouseOverButtons = false;
		this.hoverIndex = -1;
		this.Invalidate();
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		// Only the left button sets the pressed look; OnMouseUp clears it for any button.
		if (e.Button == MouseButtons.Left)
		{
			this.isMouseDown = true;
			this.Invalidate();
		}
	}

	protected override void OnGotFocus(EventArgs e)
	{
		base.OnGotFocus(e);
		this.Invalidate();
	}

	protected override void OnEnter(EventArgs e)
	{
		base.OnEnter(e);
		this.Invalidate();
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		// The resize bands below set a sizing cursor again; everywhere else the default one shows.
		this.Cursor = Cursors.Default;
		// buttonsRect comes from the last paint, so hit-testing follows the layout that was last
		// drawn. Hidden buttons are not hit.
		if (this.showButtons && NativeMethods.smethod_2(e.Location, this.buttonsRect))
		{
			this.isMouseOverButtons = true;
			int index = 0;
			int visibleIndex = -1;
			bool[] visible = this.buttonVisible;
			for (int i = 0; i < visible.Length; i++)
			{
				if (visible[i])
				{
					visibleIndex++;
					// Only a change of hovered slot updates the tooltip and repaints, so moving
					// within one button does no work; gaps such as the top pixel row keep the
					// previous hoverIndex.
					if (NativeMethods.smethod_2(e.Location, this.buttonRects[visibleIndex]) && this.hoverIndex != index)
					{
						this.hoverIndex = index;
						this.toolTip.SetToolTip(this, this.buttonTips[this.hoverIndex]);
						this.Invalidate();
					}
				}
				index++;
			}
		}
		else
		{
			// Outside the buttons the tooltip is removed and hover cleared, with a repaint only if
			// a button was highlighted.
			this.toolTip.RemoveAll();
			if (this.isMouseOverButtons)
			{
				this.isMouseOverButtons = false;
				this.Invalidate();
			}
			this.hoverIndex = -1;
			// This title band starts at y 5, below the top edge band, and leaves out the icon and
			// the buttons. With the left button held, it releases capture and sends the handle a
			// message; nothing happens while maximized.
			if (NativeMethods.smethod_2(e.Location, new Rectangle(30, 5, this.buttonsRect.Left - 30, 24)) && base.WindowState != FormWindowState.Maximized)
			{
				if (e.Button == MouseButtons.Left)
				{
					NativeMethods.ReleaseCapture();
					NativeMethods.SendMessage(base.Handle, 274, 61449, 0);
				}
			}
			else
			{
				// Bands are checked in order and the first match wins: the left 5-pixel strip, the
				// right strip stopping 5 above the bottom, the top strip, then the 5x5
				// bottom-right corner. The top corners therefore take the side strips' cursor.
				// Each band sends its own code when the left button is held, and none apply while
				// maximized.
				if (this.isResizable)
				{
					if (NativeMethods.smethod_2(e.Location, new Rectangle(0, 0, 5, base.ClientRectangle.Height)) && base.WindowState != FormWindowState.Maximized)
					{
						this.Cursor = Cursors.SizeWE;
						if (e.Button == MouseButtons.Left)
						{
							NativeMethods.ReleaseCapture();
							NativeMethods.SendMessage(base.Handle, 274, 61441, 0);
						}
					}
					else
					{
						if (NativeMethods.smethod_2(e.Location, new Rectangle(base.ClientRectangle.Right - 5, 0, 5, base.ClientRectangle.Bottom - 5)) && base.WindowState != FormWindowState.Maximized)
						{
							this.Cursor = Cursors.SizeWE;
							if (e.Button == MouseButtons.Left)
							{
								NativeMethods.ReleaseCapture();
								NativeMethods.SendMessage(base.Handle, 274, 61442, 0);
							}
						}
						else
						{
							if (NativeMethods.smethod_2(e.Location, new Rectangle(0, 0, base.ClientRectangle.Width, 5)) && base.WindowState != FormWindowState.Maximized)
							{
								this.Cursor = Cursors.SizeNS;
								if (e.Button == MouseButtons.Left)
								{
									NativeMethods.ReleaseCapture();
									NativeMethods.SendMessage(base.Handle, 274, 61443, 0);
								}
							}
							else
							{
								if (NativeMethods.smethod_2(e.Location, new Rectangle(base.ClientRectangle.Right - 5, base.ClientRectangle.Bottom - 5, 5, 5)) && base.WindowState != FormWindowState.Maximized)
								{
									this.Cursor = Cursors.SizeNWSE;
									if (e.Button == MouseButtons.Left)
									{
										NativeMethods.ReleaseCapture();
										NativeMethods.SendMessage(base.Handle, 274, 61448, 0);
									}
								}
							}
						}
					}
				}
			}
		}
		base.OnMouseMove(e);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		this.isMouseDown = false;
		int index = 0;
		int visibleIndex = -1;
		bool[] visible = this.buttonVisible;
		for (int i = 0; i < visible.Length; i++)
		{
			if (visible[i])
			{
				visibleIndex++;
				// An action fires only when the release lands inside the button of the slot
				// currently hovered.
				if (index == this.hoverIndex && NativeMethods.smethod_2(e.Location, this.buttonRects[visibleIndex]))
				{
					switch (index)
					{
					case 0:
						if (this.ContextMenuStrip != null)
						{
							// Opens the form's ContextMenuStrip at the cursor; with none assigned
							// the menu button does nothing.
							this.ContextMenuStrip.Show(Control.MousePosition);
						}
						break;
					case 1:
						base.WindowState = FormWindowState.Minimized;
						break;
					case 2:
						// The flag and tip flip first, then WindowState follows them.
						this.isMaximized = !this.isMaximized;
						if (this.isMaximized)
						{
							this.buttonTips[2] = "还原";
							base.WindowState = FormWindowState.Maximized;
						}
						else
						{
							this.buttonTips[2] = "最大化";
							base.WindowState = FormWindowState.Normal;
						}
						break;
					case 3:
						base.Close();
						break;
					}
					this.Invalidate();
				}
			}
			index++;
		}
	}

	protected override void OnClosing(CancelEventArgs e)
	{
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		if (disposing)
		{
			// toolTip is not held in components, so it is disposed here on its own.
			this.toolTip.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// With no system border all chrome is drawn by this class; the 555x265 client size gives the
	/// default layout used in the examples above.
	/// </summary>
	private void InitializeComponent()
	{
		this.SuspendLayout();
		this.BackColor = Color.FromArgb(230, 240, 237);
		this.ClientSize = new Size(555, 265);
		this.Font = new Font("新宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
		this.ForeColor = SystemColors.Control;
		this.FormBorderStyle = FormBorderStyle.None;
		this.Margin = new Padding(3, 4, 3, 4);
		this.Name = "FormBase";
		this.ResumeLayout(false);
	}
}
