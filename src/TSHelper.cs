/*
 * Wraps Windows interop data and supplies the player's transport bar. PropertyVariant mirrors the
 * native PROPVARIANT layout, and PropertyEntry pairs one with its key so callers get a boxed
 * managed value. VolumeNotificationSink receives volume callbacks, copies the native data and its
 * trailing channel array into a VolumeChangeInfo, and hands it to its owner. MediaControlBar
 * paints six round buttons and rebuilds their rectangles on every paint. Its mouse handlers
 * hit-test against those rectangles and raise ButtonClickHandler with a numeric index.
 * FileAssociationRegistrar writes a HKEY_CLASSES_ROOT entry that opens files of one extension with
 * the executable in the application directory.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>
/// Explicit layout reproduces PROPVARIANT. A 16-bit type tag and three reserved 16-bit words fill
/// the first 8 bytes, and every value field overlays the same union at offset 8, so only the member
/// matching valueType holds meaningful data.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct PropertyVariant
{
    /// <summary>
    /// VARTYPE tag; GetValue casts it to VarEnum to choose which overlay to read.
    /// </summary>
    [FieldOffset(0)]
    private short valueType;
    [FieldOffset(2)]
    private short reserved1;
    [FieldOffset(4)]
    private short reserved2;
    [FieldOffset(6)]
    private short reserved3;
    [FieldOffset(8)]
    private sbyte sbyteValue;
    [FieldOffset(8)]
    private byte byteValue;
    [FieldOffset(8)]
    private short shortValue;
    [FieldOffset(8)]
    private ushort ushortValue;
    [FieldOffset(8)]
    private int intValue;
    [FieldOffset(8)]
    private uint uintValue;
    [FieldOffset(8)]
    private long longValue;
    [FieldOffset(8)]
    private ulong ulongValue;
    [FieldOffset(8)]
    private float floatValue;
    [FieldOffset(8)]
    private double doubleValue;
    /// <summary>
    /// For VT_BLOB the union holds a length and a pointer to unmanaged bytes, which ReadBlob copies
    /// out.
    /// </summary>
    [FieldOffset(8)]
    private BlobData blobValue;
    [FieldOffset(8)]
    private DateTime dateValue;
    [FieldOffset(8)]
    private bool boolValue;
    [FieldOffset(8)]
    private int errorCode;
    [FieldOffset(8)]
    private System.Runtime.InteropServices.ComTypes.FILETIME fileTimeValue;
    /// <summary>
    /// Shared by the pointer-based types; GetValue reads it for VT_LPWSTR as a pointer to a UTF-16
    /// string.
    /// </summary>
    [FieldOffset(8)]
    private IntPtr pointerValue;

    /// <summary>
    /// Copies the blob one byte at a time from the native pointer, offsetting by i on each step. A
    /// Length of zero yields an empty array, and the result is a managed array independent of the
    /// native buffer.
    /// </summary>
    internal byte[] ReadBlob()
    {
        byte[] array = new byte[blobValue.Length];
        for (int i = 0; i < blobValue.Length; i++)
        {
            array[i] = Marshal.ReadByte((IntPtr)((long)blobValue.Data + i));
        }
        return array;
    }

    /// <summary>
    /// Boxes the union member that matches the type tag. VT_INT and VT_I4 both read the 32-bit
    /// intValue, and VT_LPWSTR is decoded as a Unicode string. Types not listed return a string
    /// naming the VarEnum value instead of throwing.
    /// </summary>
    public object GetValue()
    {
        VarEnum num = (VarEnum)valueType;
        switch (num)
        {
            case VarEnum.VT_BLOB: return ReadBlob();
            case VarEnum.VT_I1: return sbyteValue;
            case VarEnum.VT_I8: return longValue;
            case VarEnum.VT_LPWSTR: return Marshal.PtrToStringUni(pointerValue);
            case VarEnum.VT_INT: return intValue;
            case VarEnum.VT_I2: return shortValue;
            case VarEnum.VT_I4: return intValue;
            case VarEnum.VT_UI4: return uintValue;
        }
        return "FIXME Type = " + num;
    }
}

/// <summary>
/// Holds a key and its variant; neither is changed after construction, and GetValue delegates to
/// PropertyVariant.GetValue.
/// </summary>
public class PropertyEntry
{
    // Fields
    private PropertyKey key;
    private PropertyVariant value;

    // Methods
    internal PropertyEntry(PropertyKey key, PropertyVariant value)
    {
        this.key = key;
        this.value = value;
    }

    public PropertyKey GetKey()
    {
        return this.key;
    }

    public object GetValue()
    {
        return this.value.GetValue();
    }
}

/// <summary>
/// COM callback target for volume changes. Each notification becomes a VolumeChangeInfo that is
/// forwarded to the StatusServiceWrapper given at construction.
/// </summary>
internal class VolumeNotificationSink : IVolumeNotificationHandler
{
    // Fields
    private StatusServiceWrapper owner;

    // Methods
    internal VolumeNotificationSink(StatusServiceWrapper owner)
    {
        this.owner = owner;
    }

    /// <summary>
    /// PreserveSig hands the int back to the native caller as the raw HRESULT; returning 0 reports
    /// success.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    public int OnVolumeChanged(IntPtr notifyData)
    {
        // PtrToStructure copies only the fixed-size part of the native block. The per-channel
        // volumes follow it in memory and are read separately below.
        VolumeNotificationData data = (VolumeNotificationData)Marshal.PtrToStructure(notifyData, typeof(VolumeNotificationData));
        // The first channel float lies at the block start plus the field offset of ChannelVolume,
        // so the trailing array is read from native memory rather than from the copied struct.
        IntPtr offset = Marshal.OffsetOf(typeof(VolumeNotificationData), "ChannelVolume");
        IntPtr firstChannel = (IntPtr)(((long)notifyData) + ((long)offset));
        float[] channelVolumes = new float[data.ChannelCount];
        for (int i = 0; i < ((long)data.ChannelCount); i++)
        {
            // Each channel is a 4-byte float; with ChannelCount 2 the reads are at firstChannel
            // and firstChannel + 4.
            channelVolumes[i] = (float)Marshal.PtrToStructure((IntPtr)((long)firstChannel + i * sizeof(float)), typeof(float));
        }
        VolumeChangeInfo e = new VolumeChangeInfo(data.EventContext, data.Muted, data.MasterVolume, channelVolumes);
        this.owner.OnVolumeNotification(e);
        return 0;
    }
}

//Custom Control, Transparent Button
public class MediaControlBar : Control
{
    // Fields
    private IContainer components;
    /// <summary>
    /// Multicast delegate of subscribers. It is changed only through AddButtonClick and
    /// RemoveButtonClick and is invoked with ?. in OnMouseUp, so having no subscriber is allowed.
    /// </summary>
    private MediaControlBar.ButtonClickHandler buttonClick;
    /// <summary>
    /// Hit rectangles for the six buttons, rebuilt by DrawButtons on each paint and read by the
    /// mouse handlers. Before the first paint they are empty, and IsInside rejects every point for
    /// them.
    /// </summary>
    private Rectangle openRect;
    private Rectangle stopRect;
    private Rectangle backRect;
    private Rectangle playRect;
    private Rectangle forwardRect;
    private Rectangle fullscreenRect;
    /// <summary>
    /// Gates the stop, back, play, forward and fullscreen clicks in OnMouseUp.
    /// </summary>
    private bool buttonsEnabled;
    /// <summary>
    /// Per-button hover flags. OnMouseMove sets them, OnMouseLeave clears them, and painting reads
    /// them to decide which circle gets the gradient.
    /// </summary>
    private bool hoverOpen;
    private bool hoverStop;
    private bool hoverBack;
    private bool hoverPlay;
    private bool hoverForward;
    private bool hoverFullscreen;
    private bool fullscreen;
    /// <summary>
    /// True from a left-button press until the next mouse-up; it reverses the hover gradient in
    /// FillHover.
    /// </summary>
    private bool mousePressed;
    private bool playing;
    private Color baseColor;
    /// <summary>
    /// Index into captions of the button under the pointer, or -1 when none; a change triggers a
    /// repaint.
    /// </summary>
    private int hoverIndex = -1;
    private ToolTip toolTip = new ToolTip();
    /// <summary>
    /// Tooltip texts in button order 0 to 5. Entries 3 and 5 are replaced when the play or
    /// fullscreen state changes.
    /// </summary>
    private string[] captions = new string[] { "打开", "停止", "后退", "播放", "前进", "全屏" };
    private string currentCaption = "";
    /// <summary>
    /// Alpha from 0 to 255, applied to the icon colour on each paint.
    /// </summary>
    private int opacity = 125;
    private Color iconColor = Color.White;
    private Color gradientStartColor = Color.LightBlue;
    private Color gradientEndColor = Color.DarkBlue;

    // Methods
    public MediaControlBar()
    {
        this.InitializeComponent();
        // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer lets OnPaint draw
        // everything without flicker. ResizeRedraw repaints on resize, and
        // SupportsTransparentBackColor is required for the transparent BackColor set next.
        base.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor | ControlStyles.UserMouse | ControlStyles.UserPaint, true);
        this.BackColor = Color.Transparent;
        this.baseColor = this.BackColor;
        // AutomaticDelay is set first because setting it also recalculates the other delays; the
        // next two lines then override InitialDelay and ReshowDelay.
        this.toolTip.AutomaticDelay = 5000;
        this.toolTip.InitialDelay = 1000;
        this.toolTip.ReshowDelay = 500;
        this.toolTip.ShowAlways = true;
        // Default size is 200 by 41. The buttons are laid out from ClientRectangle, so the height
        // sets each circle's height.
        this.Width = 200;
        this.Height = 0x29;
    }

    protected override void Dispose(bool disposing)
    {
        // components owns the tooltip added in InitializeComponent, so disposing it also disposes
        // the tooltip.
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new Container();
        this.components.Add(this.toolTip);
    }

    /// <summary>
    /// Lock-free add. It reads the current delegate, builds the combined one and publishes it only
    /// if the field is still unchanged, otherwise it retries, so a concurrent add or remove is not
    /// lost.
    /// </summary>
    public void AddButtonClick(MediaControlBar.ButtonClickHandler handler)
    {
        MediaControlBar.ButtonClickHandler current;
        do
        {
            current = this.buttonClick;
        }
        while (Interlocked.CompareExchange(ref this.buttonClick, (MediaControlBar.ButtonClickHandler)Delegate.Combine(current, handler), current) != current);
    }

    /// <summary>
    /// Same compare-and-swap loop as AddButtonClick, but with Delegate.Remove; removing a handler
    /// that is not subscribed leaves the list as it was.
    /// </summary>
    public void RemoveButtonClick(MediaControlBar.ButtonClickHandler handler)
    {
        MediaControlBar.ButtonClickHandler current;
        do
        {
            current = this.buttonClick;
        }
        while (Interlocked.CompareExchange(ref this.buttonClick, (MediaControlBar.ButtonClickHandler)Delegate.Remove(current, handler), current) != current);
    }

    public int GetOpacity()
    {
        return this.opacity;
    }

    /// <summary>
    /// Clamps into 0 to 255. The early return compares the raw argument, so passing 300 while
    /// opacity is 255 still stores 255 and repaints.
    /// </summary>
    public void SetOpacity(int value)
    {
        if (this.opacity == value)
        {
            return;
        }
        this.opacity = Math.Min(255, Math.Max(0, value));
        this.Invalidate();
    }

    public bool GetFullscreen()
    {
        return this.fullscreen;
    }

    /// <summary>
    /// Updates only the icon and the tooltip text. The bar never changes this flag itself; the
    /// fullscreen button just reports 6 or 7 based on it.
    /// </summary>
    public void SetFullscreen(bool value)
    {
        this.fullscreen = value;
        this.captions[5] = this.fullscreen ? "退出全屏" : "全屏";
        this.Invalidate();
    }

    public bool GetPlaying()
    {
        return this.playing;
    }

    /// <summary>
    /// Keeps caption 3 in step with the state, just as OnMouseUp does when the play button toggles
    /// it.
    /// </summary>
    public void SetPlaying(bool value)
    {
        this.playing = value;
        if (this.playing)
        {
            this.captions[3] = "暂停";
        }
        else
        {
            this.captions[3] = "播放";
        }
        this.Invalidate();
    }

    public bool GetButtonsEnabled()
    {
        return this.buttonsEnabled;
    }

    public void SetButtonsEnabled(bool value)
    {
        this.buttonsEnabled = value;
        this.Invalidate();
    }

    public Color GetIconColor()
    {
        return this.iconColor;
    }

    public void SetIconColor(Color value)
    {
        this.iconColor = value;
        this.Invalidate();
    }

    public Color GetBaseColor()
    {
        return this.baseColor;
    }

    public void SetBaseColor(Color value)
    {
        this.baseColor = value;
        this.Invalidate();
    }

    public Color GetGradientStartColor()
    {
        return this.gradientStartColor;
    }

    public void SetGradientStartColor(Color value)
    {
        this.gradientStartColor = value;
        this.Invalidate();
    }

    public Color GetGradientEndColor()
    {
        return this.gradientEndColor;
    }

    public void SetGradientEndColor(Color value)
    {
        this.gradientEndColor = value;
        this.Invalidate();
    }

    /// <summary>
    /// Draws the buttons only while Enabled; base.OnPaint still runs so Paint subscribers are
    /// called.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        if (this.Enabled)
        {
            this.DrawButtons(e.Graphics);
        }
        base.OnPaint(e);
    }

    /// <summary>
    /// Rebuilds every button rectangle from ClientRectangle and draws the buttons left to right.
    /// The alpha changes are written back to the fields: the gradient colours get alpha 100 and the
    /// icon colour gets the current opacity, so any alpha a caller set is replaced at the next
    /// paint.
    /// </summary>
    private void DrawButtons(Graphics graphics)
    {
        this.gradientStartColor = Color.FromArgb(100, this.gradientStartColor);
        this.iconColor = Color.FromArgb(this.opacity, this.iconColor);
        this.gradientEndColor = Color.FromArgb(100, this.gradientEndColor);
        graphics.SmoothingMode = SmoothingMode.HighQuality;
        Rectangle client = this.ClientRectangle;

        using (Pen outline = new Pen(this.iconColor, 2f))
        using (SolidBrush iconBrush = new SolidBrush(this.iconColor))
        {
            // Open: a bar over a triangle
            this.openRect = new Rectangle(client.Left + 5, client.Top + 5, 30, client.Height - 10);
            // openRect is 30 wide and Height - 10 tall, which gives (5, 5, 30, 31) at height 41.
            // Stop, back and forward repeat this at x 45, 85 and 175.
            this.FillHover(graphics, this.openRect, this.openRect, this.hoverOpen);
            graphics.DrawEllipse(outline, this.openRect);
            graphics.DrawLine(outline, this.openRect.Left + 10, this.openRect.Top + 10, this.openRect.Right - 10, this.openRect.Top + 10);
            FillTriangle(graphics, iconBrush,
                new Point(this.openRect.Left + 15, this.openRect.Top + 12),
                new Point(this.openRect.Left + 8, this.openRect.Bottom - 10),
                new Point(this.openRect.Right - 8, this.openRect.Bottom - 10));

            // Stop: a square
            this.stopRect = new Rectangle(client.Left + 45, client.Top + 5, 30, client.Height - 10);
            this.FillHover(graphics, this.stopRect, this.stopRect, this.hoverStop);
            graphics.DrawEllipse(outline, this.stopRect);
            graphics.FillRectangle(iconBrush, new Rectangle(this.stopRect.Left + 10, this.stopRect.Top + 10, 10, 10));

            // Back: a bar and two left-pointing triangles
            this.backRect = new Rectangle(client.Left + 85, client.Top + 5, 30, client.Height - 10);
            this.FillHover(graphics, this.backRect, this.backRect, this.hoverBack);
            graphics.DrawEllipse(outline, this.backRect);
            graphics.DrawLine(outline, this.backRect.Left + 10, this.backRect.Top + 10, this.backRect.Left + 10, this.backRect.Top + 20);
            FillTriangle(graphics, iconBrush,
                new Point(this.backRect.Left + 12, this.backRect.Top + 15),
                new Point(this.backRect.Left + 17, this.backRect.Top + 10),
                new Point(this.backRect.Left + 17, this.backRect.Top + 20));
            FillTriangle(graphics, iconBrush,
                new Point(this.backRect.Left + 18, this.backRect.Top + 15),
                new Point(this.backRect.Left + 23, this.backRect.Top + 10),
                new Point(this.backRect.Left + 23, this.backRect.Top + 20));

            // Play / pause: the large centre button
            this.playRect = new Rectangle(client.Left + 125, client.Top, client.Height - 4, client.Height - 2);
            // The play button is larger and starts at the top edge: Height - 4 by Height - 2, or
            // 37 by 39 at height 41.
            this.FillHover(graphics, this.playRect, this.playRect, this.hoverPlay);
            graphics.DrawEllipse(outline, this.playRect);
            // A triangle is drawn while stopped and two vertical bars while playing.
            if (!this.playing)
            {
                FillTriangle(graphics, iconBrush,
                    new Point(this.playRect.Left + 15, this.playRect.Top + 10),
                    new Point(this.playRect.Left + 28, this.playRect.Top + 20),
                    new Point(this.playRect.Left + 15, this.playRect.Top + 30));
            }
            else
            {
                graphics.DrawLine(outline, this.playRect.Left + 14, this.playRect.Top + 12, this.playRect.Left + 14, this.playRect.Bottom - 12);
                graphics.DrawLine(outline, this.playRect.Right - 14, this.playRect.Top + 12, this.playRect.Right - 14, this.playRect.Bottom - 12);
            }

            // Forward: two right-pointing triangles and a bar
            this.forwardRect = new Rectangle(client.Left + 175, client.Top + 5, 30, client.Height - 10);
            this.FillHover(graphics, this.forwardRect, this.forwardRect, this.hoverForward);
            graphics.DrawEllipse(outline, this.forwardRect);
            graphics.DrawLine(outline, this.forwardRect.Right - 10, this.forwardRect.Top + 10, this.forwardRect.Right - 10, this.forwardRect.Top + 20);
            FillTriangle(graphics, iconBrush,
                new Point(this.forwardRect.Right - 12, this.forwardRect.Top + 15),
                new Point(this.forwardRect.Right - 18, this.forwardRect.Top + 10),
                new Point(this.forwardRect.Right - 18, this.forwardRect.Top + 20));
            FillTriangle(graphics, iconBrush,
                new Point(this.forwardRect.Right - 18, this.forwardRect.Top + 15),
                new Point(this.forwardRect.Right - 23, this.forwardRect.Top + 10),
                new Point(this.forwardRect.Right - 23, this.forwardRect.Top + 20));

            // Fullscreen: corner marks
            this.fullscreenRect = new Rectangle(this.forwardRect.Right + 10, client.Top + 5, client.Height - 10, client.Height - 10);
            this.FillHover(graphics, this.fullscreenRect, this.forwardRect, this.hoverFullscreen);
            graphics.DrawEllipse(outline, this.fullscreenRect);
            // The corner marks are fully opaque only while hovered; otherwise they use alpha 150.
            Color cornerColor = this.hoverFullscreen ? this.iconColor : Color.FromArgb(150, this.iconColor);
            using (Pen cornerPen = new Pen(cornerColor, 2f))
            {
                Rectangle r = this.fullscreenRect;
                // Marks at the top-left and bottom-right corners point outward when not fullscreen
                // and inward when fullscreen.
                if (!this.fullscreen)
                {
                    graphics.DrawLine(cornerPen, new Point(r.Left + 8, r.Top + 8), new Point(r.Left + 15, r.Top + 8));
                    graphics.DrawLine(cornerPen, new Point(r.Left + 8, r.Top + 8), new Point(r.Left + 8, r.Top + 15));
                    graphics.DrawLine(cornerPen, new Point(r.Right - 8, r.Bottom - 8), new Point(r.Right - 15, r.Bottom - 8));
                    graphics.DrawLine(cornerPen, new Point(r.Right - 8, r.Bottom - 8), new Point(r.Right - 8, r.Bottom - 15));
                }
                else
                {
                    graphics.DrawLine(cornerPen, new Point(r.Left + 5, r.Top + 12), new Point(r.Left + 12, r.Top + 12));
                    graphics.DrawLine(cornerPen, new Point(r.Left + 12, r.Top + 12), new Point(r.Left + 12, r.Top + 5));
                    graphics.DrawLine(cornerPen, new Point(r.Right - 5, r.Bottom - 12), new Point(r.Right - 12, r.Bottom - 12));
                    graphics.DrawLine(cornerPen, new Point(r.Right - 12, r.Bottom - 12), new Point(r.Right - 12, r.Bottom - 5));
                }
            }
        }
    }

    /// <summary>
    /// Fills the circle only while hovered. When pressed, the gradient covers bounds from the end
    /// colour to the start colour, the reverse of the unpressed gradient over gradientBounds.
    /// </summary>
    private void FillHover(Graphics graphics, Rectangle bounds, Rectangle gradientBounds, bool hover)
    {
        if (!hover)
        {
            return;
        }
        using (LinearGradientBrush brush = this.mousePressed
            ? new LinearGradientBrush(bounds, this.gradientEndColor, this.gradientStartColor, LinearGradientMode.Vertical)
            : new LinearGradientBrush(gradientBounds, this.gradientStartColor, this.gradientEndColor, LinearGradientMode.Vertical))
        {
            graphics.FillEllipse(brush, bounds);
        }
    }

    private static void FillTriangle(Graphics graphics, Brush brush, Point first, Point second, Point third)
    {
        graphics.FillPolygon(brush, new Point[] { first, second, third });
    }

    /// <summary>
    /// Clears every hover flag so no button stays highlighted once the pointer leaves; hoverIndex
    /// and mousePressed are left as they are.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        this.hoverOpen = false;
        this.hoverStop = false;
        this.hoverBack = false;
        this.hoverPlay = false;
        this.hoverForward = false;
        this.hoverFullscreen = false;
        this.Invalidate();
    }

    /// <summary>
    /// Only the left button marks the bar as pressed. Calling OnMouseMove then refreshes the hover
    /// state and repaints with the pressed gradient.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Button == MouseButtons.Left)
        {
            this.mousePressed = true;
            this.OnMouseMove(e);
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        Point location = e.Location;
        this.hoverOpen = IsInside(location, this.openRect);
        this.hoverStop = IsInside(location, this.stopRect);
        this.hoverBack = IsInside(location, this.backRect);
        this.hoverPlay = IsInside(location, this.playRect);
        this.hoverForward = IsInside(location, this.forwardRect);
        this.hoverFullscreen = IsInside(location, this.fullscreenRect);

        // Uses the same order as captions, so the index found here selects the tooltip text. If
        // rectangles overlapped, the last match would win.
        Rectangle[] buttons = new Rectangle[] { this.openRect, this.stopRect, this.backRect, this.playRect, this.forwardRect, this.fullscreenRect };
        int index = -1;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (IsInside(location, buttons[i]))
            {
                index = i;
            }
        }

        // Entering another button only repaints. The tooltip text is set on a later move within
        // the same button, and only when it differs from currentCaption, so SetToolTip is not
        // called on every move.
        if (this.hoverIndex != index)
        {
            this.hoverIndex = index;
            this.Invalidate();
        }
        else if (this.hoverIndex >= 0 && this.currentCaption != this.captions[this.hoverIndex])
        {
            this.toolTip.SetToolTip(this, this.captions[this.hoverIndex]);
            this.currentCaption = this.captions[this.hoverIndex];
        }

        // While the left button is held, every move repaints so the pressed look follows the
        // pointer.
        if (e.Button == MouseButtons.Left)
        {
            this.Invalidate();
        }
    }

    /// <summary>
    /// Ends the press and raises one event for each button whose rectangle contains the release
    /// point; the press location is not checked. Indices are 0 open, 1 stop, 2 back and 4 forward.
    /// Play toggles playing and sends 5 when it becomes true and 3 when it becomes false.
    /// Fullscreen sends 7 when already fullscreen, otherwise 6.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        this.mousePressed = false;
        Point location = e.Location;
        // Open is tested before the buttonsEnabled check, so it is raised even when the other
        // buttons are disabled.
        if (IsInside(location, this.openRect))
        {
            this.buttonClick?.Invoke(this, new MediaControlBar.ButtonClickEventArgs(0));
        }
        if (this.buttonsEnabled)
        {
            if (IsInside(location, this.stopRect))
            {
                this.buttonClick?.Invoke(this, new MediaControlBar.ButtonClickEventArgs(1));
            }
            if (IsInside(location, this.backRect))
            {
                this.buttonClick?.Invoke(this, new MediaControlBar.ButtonClickEventArgs(2));
            }
            if (IsInside(location, this.forwardRect))
            {
                this.buttonClick?.Invoke(this, new MediaControlBar.ButtonClickEventArgs(4));
            }
            if (IsInside(location, this.playRect))
            {
                // The bar flips its own playing state here, unlike fullscreen, and caption 3
                // follows the new state.
                this.playing = !this.playing;
                if (this.playing)
                {
                    this.captions[3] = "暂停";
                    this.buttonClick?.Invoke(this, new MediaControlBar.ButtonClickEventArgs(5));
                }
                else
                {
                    this.captions[3] = "播放";
                    this.buttonClick?.Invoke(this, new MediaControlBar.ButtonClickEventArgs(3));
                }
            }
            if (IsInside(location, this.fullscreenRect))
            {
                this.buttonClick?.Invoke(this, new MediaControlBar.ButtonClickEventArgs(this.fullscreen ? 7 : 6));
            }
        }
        this.Invalidate();
    }

    /// <summary>
    /// Strict comparisons exclude the border: for openRect (5, 5, 30, 31), X must be 6 to 34 and Y
    /// 6 to 35. An empty rectangle contains no point.
    /// </summary>
    private static bool IsInside(Point point, Rectangle bounds)
    {
        return point.X > bounds.Left && point.X < bounds.Right && point.Y > bounds.Top && point.Y < bounds.Bottom;
    }

    /// <summary>
    /// Builds an open path: right edge down, bottom-right arc, bottom edge, bottom-left arc, left
    /// edge up. Only the bottom corners are rounded and no top edge is added. The right straight
    /// edge stops half of cornerSize.Width above the bottom, the left edge half of
    /// cornerSize.Height. The caller owns the returned GraphicsPath and disposes it.
    /// </summary>
    public static GraphicsPath CreateRoundedRectanglePath(Rectangle bounds, Size cornerSize)
    {
        GraphicsPath path = new GraphicsPath();
        path.AddLine(bounds.Right, bounds.Top, bounds.Right, bounds.Bottom - cornerSize.Width / 2);
        path.AddArc(bounds.Right - cornerSize.Width, bounds.Bottom - cornerSize.Height, cornerSize.Width, cornerSize.Height, 0f, 90f);
        path.AddLine(bounds.Right - cornerSize.Width / 2, bounds.Bottom, bounds.Left + cornerSize.Width / 2, bounds.Bottom);
        path.AddArc(bounds.Left, bounds.Bottom - cornerSize.Height, cornerSize.Width, cornerSize.Height, 90f, 90f);
        path.AddLine(bounds.Left, bounds.Bottom - cornerSize.Height / 2, bounds.Left, bounds.Top);
        return path;
    }

    /// <summary>
    /// Carries the index OnMouseUp assigns to the clicked button, from 0 to 7.
    /// </summary>
    public class ButtonClickEventArgs : EventArgs
    {
        private int buttonIndex;

        public ButtonClickEventArgs(int buttonIndex)
        {
            this.buttonIndex = buttonIndex;
        }

        public int GetButtonIndex()
        {
            return this.buttonIndex;
        }
    }

    public delegate void ButtonClickHandler(object sender, MediaControlBar.ButtonClickEventArgs e);
}

internal class FileAssociationRegistrar
{
    public FileAssociationRegistrar(string extension)
    {
        try
        {
            // Both keys are closed, also when a write fails. Any exception, such as missing write
            // access to HKEY_CLASSES_ROOT, is ignored and the constructor returns normally.
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(extension))
            {
                key.SetValue("", extension);
                key.SetValue("ContentType", "video/*");
                using (RegistryKey command = key.CreateSubKey("shell\\open\\command"))
                {
                    // The executable name is appended directly to BaseDirectory, and both the
                    // executable path and %1 are quoted so paths containing spaces stay whole.
                    command.SetValue("", "\"" + AppDomain.CurrentDomain.BaseDirectory + "TS助手.exe\" \"%1\"");
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
