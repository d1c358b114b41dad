/*
 * Paints the cells in OnPaint and tracks pointer state through mouse overrides, each of which
 * invalidates so that the next paint shows it. A cell is filled with the highlight colour when it
 * holds the pointer or is the selected index, and shows the Bitmap from its entry's method_2 and
 * the string from its method_0. The selection is set on mouse down, by SetSelectedIndex, or in
 * OnPaint while the pressed flag is set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


/// <summary>
/// A horizontal bar of equal-width cells, one per MenuEntry. A press selects the cell under the
/// pointer.
/// </summary>
[DefaultEvent("Click"), DefaultProperty("MenuItems")]
public class MenuButton : UserControl
{
	public MenuButton()
	{
		this.InitializeComponent();
		SetStyle(ControlStyles.ResizeRedraw, true);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.UserPaint, true);
		SetStyle(ControlStyles.SupportsTransparentBackColor, true);
	}

    /// <summary>
    /// Set only through SetIsPressed in this class; OnPaint consumes it, turning it into a
    /// selection of the hovered cell and clearing it.
    /// </summary>
    private bool isPressed;

    private MenuEntry[] menuItems;
    
    private bool isHovered;

    private Image icon;
    
    /// <summary>
    /// -1 means no selection; OnPaint compares it with each index, so any out-of-range value
    /// highlights nothing.
    /// </summary>
    private int selectedIndex = -1;

	private IContainer components;

	/// <summary>
	/// (-1,-1) lies outside every cell, so no hover fill is drawn while the pointer is away.
	/// </summary>
	private Point mousePosition = new Point(-1, -1);

	private Color highlightColor = Color.FromArgb(37, 120, 195);
    
	public MenuEntry[] GetMenuItems()
	{
		return this.menuItems;
	}

	public void SetMenuItems(MenuEntry[] items)
	{
		this.menuItems = items;
		base.Invalidate();
	}

	public int GetSelectedIndex()
	{
		return this.selectedIndex;
	}

	public void SetSelectedIndex(int index)
	{
		this.selectedIndex = index;
		base.Invalidate();
	}

	public bool GetIsPressed()
	{
		return this.isPressed;
	}

	public void SetIsPressed(bool value)
	{
		this.isPressed = value;
		base.Invalidate();
	}

	public Color GetHighlightColor()
	{
		return this.highlightColor;
	}

	public void SetHighlightColor(Color color)
	{
		this.highlightColor = color;
		base.Invalidate();
	}

	public bool GetIsHovered()
	{
		return this.isHovered;
	}

	public void SetIsHovered(bool value)
	{
		this.isHovered = value;
		base.Invalidate();
	}

	public Image GetIcon()
	{
		return this.icon;
	}

	public void SetIcon(Image image)
	{
		this.icon = image;
		base.Invalidate();
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		// Selects the cell under the pointer at once, so that Click handlers read the new selection.
		// Pixels left over by the division belong to the last cell.
		if (this.GetMenuItems() != null && this.GetMenuItems().Length > 0)
		{
			// Width 351 with 4 items gives 87-pixel cells: X 300 picks 3, and X 350 gives 4,
			// clamped to 3. Math.Max keeps the divisor at 1 for very narrow controls.
			int cellWidth = Math.Max(1, base.ClientRectangle.Width / this.GetMenuItems().Length);
			this.selectedIndex = Math.Min(e.X / cellWidth, this.GetMenuItems().Length - 1);
		}
		base.Invalidate();
		base.OnMouseDown(e);
	}

	protected override void OnMouseEnter(EventArgs e)
	{
		this.isHovered = true;
		base.Invalidate();
		base.OnMouseEnter(e);
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		this.mousePosition = e.Location;
		base.Invalidate();
		base.OnMouseMove(e);
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		this.isHovered = false;
		// Leaving also drops a pending press, so a later paint cannot turn it into a selection.
		this.isPressed = false;
		this.mousePosition = new Point(-1, -1);
		base.Invalidate();
		base.OnMouseLeave(e);
	}
    
	protected override void OnPaint(PaintEventArgs e)
	{
		Rectangle clientRectangle = base.ClientRectangle;
		// With zero height or no items nothing is drawn and base.OnPaint is not called, so Paint
		// handlers are not raised.
		if (clientRectangle.Height != 0 && this.GetMenuItems() != null && this.GetMenuItems().Length > 0)
		{
            Rectangle rectangle = this.ClientRectangle;
            // Cell width is integer division, e.g. width 351 with 4 items gives 87 per cell and a
            // remainder of 3 that no cell covers.
            int num = rectangle.Width / this.GetMenuItems().Length;
			Graphics graphics = e.Graphics;
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			StringFormat stringFormat = new StringFormat();
			stringFormat.LineAlignment = StringAlignment.Center;
			SolidBrush highlightBrush = new SolidBrush(this.highlightColor);
			SolidBrush backBrush = new SolidBrush(this.BackColor);
			SolidBrush textBrush = new SolidBrush(this.ForeColor);
			for (int i = 0; i < this.GetMenuItems().Length; i++)
			{
                Rectangle rectangle2 = new Rectangle(i * num, 0, num, this.ClientRectangle.Height);
				if (rectangle2.Contains(this.mousePosition))
				{
					// A pending press becomes a selection here: the first cell under the pointer
					// takes it and the flag is cleared.
					if (this.isPressed)
					{
						this.isPressed = false;
						this.selectedIndex = i;
					}
					graphics.FillRectangle(highlightBrush, rectangle2);
				}
				else
				{
					graphics.FillRectangle(backBrush, rectangle2);
				}
				// Runs after the hover fill, so the selected cell shows the highlight colour
				// whether or not it is hovered.
				if (i == this.GetSelectedIndex())
				{
					graphics.FillRectangle(highlightBrush, rectangle2);
				}
				if (this.GetMenuItems()[i].method_2() != null)
				{
					Graphics graphics2 = graphics;
					Bitmap image = this.GetMenuItems()[i].method_2();
					int x = 20 + i * num;
					rectangle = this.ClientRectangle;
					// The 26x26 top-left corner of the bitmap is drawn 20 pixels into the cell and
					// centred vertically; larger bitmaps are cropped, not scaled.
					graphics2.DrawImage(image, new Rectangle(x, (rectangle.Height - 26) / 2, 26, 26), new Rectangle(0, 0, 26, 26), GraphicsUnit.Pixel);
				}
				if (this.GetMenuItems()[i].method_0() != "")
				{
					// Text starts 30 pixels into the cell and is centred vertically, so with
					// 87-pixel cells it gets 57 pixels of width.
					graphics.DrawString(this.GetMenuItems()[i].method_0(), this.Font, textBrush, new Rectangle(30 + i * num, 0, num - 30, this.ClientRectangle.Height), stringFormat);
				}
			}
			stringFormat.Dispose();
			highlightBrush.Dispose();
			backBrush.Dispose();
			textBrush.Dispose();
			base.OnPaint(e);
			return;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		base.SuspendLayout();
        this.components = new System.ComponentModel.Container();
        this.Name = "MenuButton";
        this.Size = new System.Drawing.Size(351, 85);
        base.ResumeLayout(false);
	}
}
