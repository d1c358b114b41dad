using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// A custom-drawn horizontal slider: a rounded bar, the elapsed part up to the value, and a thumb.
/// A left click or drag moves the value to the pointer; the wheel steps by SmallChange.
/// </summary>
public class SliderControl : Control
{
    private ScrollEventHandler scroll;
    private int minimum;
    private int maximum = 100;
    private int value;
    private uint smallChange = 1;
    private uint largeChange = 5;
    private Color barInnerColor = Color.Silver;
    private Color barOuterColor = Color.Silver;
    private Color barPenColor = Color.Transparent;
    private Color elapsedInnerColor = Color.White;
    private Color elapsedOuterColor = Color.White;
    private Color thumbInnerColor = Color.White;
    private Color thumbPenColor = Color.Gray;
    private Size borderRoundRectSize = new Size(8, 8);
    private Size thumbRoundRectSize = new Size(8, 8);

    public SliderControl()
    {
        base.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
    }

    public void AddScroll(ScrollEventHandler handler)
    {
        ScrollEventHandler current;
        do
        {
            current = this.scroll;
        }
        while (Interlocked.CompareExchange(ref this.scroll, (ScrollEventHandler)Delegate.Combine(current, handler), current) != current);
    }

    public void RemoveScroll(ScrollEventHandler handler)
    {
        ScrollEventHandler current;
        do
        {
            current = this.scroll;
        }
        while (Interlocked.CompareExchange(ref this.scroll, (ScrollEventHandler)Delegate.Remove(current, handler), current) != current);
    }

    public int GetValue()
    {
        return this.value;
    }

    /// <summary>
    /// The value is kept between the minimum and the maximum.
    /// </summary>
    public void SetValue(int value)
    {
        this.value = Math.Min(this.maximum, Math.Max(this.minimum, value));
        this.Invalidate();
    }

    public void SetMinimum(int value)
    {
        this.minimum = value;
        this.SetValue(this.value);
    }

    public void SetMaximum(int value)
    {
        this.maximum = value;
        this.SetValue(this.value);
    }

    public void SetSmallChange(uint value)
    {
        this.smallChange = value;
    }

    public void SetLargeChange(uint value)
    {
        this.largeChange = value;
    }

    public void SetBarInnerColor(Color value)
    {
        this.barInnerColor = value;
        this.Invalidate();
    }

    public void SetBarOuterColor(Color value)
    {
        this.barOuterColor = value;
        this.Invalidate();
    }

    public void SetBarPenColor(Color value)
    {
        this.barPenColor = value;
        this.Invalidate();
    }

    public void SetElapsedInnerColor(Color value)
    {
        this.elapsedInnerColor = value;
        this.Invalidate();
    }

    public void SetElapsedOuterColor(Color value)
    {
        this.elapsedOuterColor = value;
        this.Invalidate();
    }

    public void SetThumbInnerColor(Color value)
    {
        this.thumbInnerColor = value;
        this.Invalidate();
    }

    public void SetThumbPenColor(Color value)
    {
        this.thumbPenColor = value;
        this.Invalidate();
    }

    public void SetBorderRoundRectSize(Size value)
    {
        this.borderRoundRectSize = value;
        this.Invalidate();
    }

    public void SetThumbRoundRectSize(Size value)
    {
        this.thumbRoundRectSize = value;
        this.Invalidate();
    }

    /// <summary>
    /// The thumb is as wide as the control is high, and its left edge runs from 0 at the minimum
    /// to Width - Height at the maximum.
    /// </summary>
    private int ThumbLeft()
    {
        int range = this.maximum - this.minimum;
        return range <= 0 ? 0 : (int)((long)(this.value - this.minimum) * (this.Width - this.Height) / range);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics graphics = e.Graphics;
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        Rectangle bar = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
        if (bar.Width > 0 && bar.Height > 0)
        {
            int thumbLeft = this.ThumbLeft();
            using (GraphicsPath path = NativeMethods.smethod_1(bar, this.borderRoundRectSize.Height / 2))
            using (Brush brush = new LinearGradientBrush(bar, this.barInnerColor, this.barOuterColor, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(this.barPenColor))
            {
                graphics.FillPath(brush, path);
                graphics.DrawPath(pen, path);
            }
            Rectangle elapsed = new Rectangle(0, 0, thumbLeft + this.Height / 2, bar.Height);
            if (elapsed.Width > 0)
            {
                using (GraphicsPath path = NativeMethods.smethod_1(elapsed, this.borderRoundRectSize.Height / 2))
                using (Brush brush = new LinearGradientBrush(bar, this.elapsedInnerColor, this.elapsedOuterColor, LinearGradientMode.Vertical))
                {
                    graphics.FillPath(brush, path);
                }
            }
            using (GraphicsPath path = NativeMethods.smethod_1(new Rectangle(thumbLeft, 0, bar.Height, bar.Height), this.thumbRoundRectSize.Height / 2))
            using (Brush brush = new SolidBrush(this.thumbInnerColor))
            using (Pen pen = new Pen(this.thumbPenColor))
            {
                graphics.FillPath(brush, path);
                graphics.DrawPath(pen, path);
            }
        }
        base.OnPaint(e);
    }

    private void ScrollTo(int value, ScrollEventType type)
    {
        this.SetValue(value);
        if (this.scroll != null)
        {
            this.scroll(this, new ScrollEventArgs(type, this.value));
        }
    }

    private void ScrollToPointer(int x, ScrollEventType type)
    {
        int track = this.Width - this.Height;
        int value = track <= 0 ? this.minimum : this.minimum + (int)((long)(x - this.Height / 2) * (this.maximum - this.minimum) / track);
        this.ScrollTo(value, type);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Button == MouseButtons.Left)
        {
            this.ScrollToPointer(e.X, ScrollEventType.ThumbPosition);
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (e.Button == MouseButtons.Left)
        {
            this.ScrollToPointer(e.X, ScrollEventType.ThumbTrack);
        }
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        if (e.Delta > 0)
        {
            this.ScrollTo(this.value + (int)this.smallChange, ScrollEventType.SmallIncrement);
        }
        else if (e.Delta < 0)
        {
            this.ScrollTo(this.value - (int)this.smallChange, ScrollEventType.SmallDecrement);
        }
    }
}
