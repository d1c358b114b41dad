/*
 * Drives FormBase and two NativeMethods helpers with no shown window, reading private fields and
 * invoking protected handlers through TestSupport reflection. One paint lays out the caption
 * buttons before mouse events are sent.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TSHelper.Properties;
using Xunit;

public class WindowTests
{
    [Fact]
    public void ThemeLoadsItsSchemeAndIsStoredInTheSettings()
    {
        using (FormBase form = new FormBase())
        {
            form.Theme = ThemeStyle.Dark;
            ThemeColors colors = TestSupport.Field<ThemeColors>(form, "themeColors");
            Assert.Equal(Color.FromArgb(255, 20, 20, 20), colors.FormBorderColor);
            Assert.Equal(Color.FromArgb(255, 30, 30, 30), colors.FormTitleDownColor);
            // Settings.Default is shared, so this test leaves Theme at Gray afterwards.
            Assert.Equal(ThemeStyle.Dark, Settings.Default.Theme);

            // Setting the current theme again writes nothing.
            Settings.Default.Theme = ThemeStyle.Gray;
            form.Theme = ThemeStyle.Dark;
            Assert.Equal(ThemeStyle.Gray, Settings.Default.Theme);
        }
    }

    [Fact]
    public void EdgeCursorAndMaximiseButtonWithItsTooltip()
    {
        using (FormBase form = new FormBase())
        {
            // The buttons are laid out by a paint: on the 555 pixel client, maximise is the third, from x 496.
            TestSupport.Paint(form);
            ToolTip toolTip = TestSupport.Field<ToolTip>(form, "toolTip");
            // x 2 lies in the left resize band, while x 300 in the client middle brings back the
            // default cursor.
            TestSupport.Call(form, "OnMouseMove", TestSupport.Mouse(MouseButtons.None, 2, 150));
            Assert.Equal(Cursors.SizeWE, form.Cursor);
            TestSupport.Call(form, "OnMouseMove", TestSupport.Mouse(MouseButtons.None, 300, 150));
            Assert.Equal(Cursors.Default, form.Cursor);

            TestSupport.Call(form, "OnMouseMove", TestSupport.Mouse(MouseButtons.None, 505, 8));
            Assert.Equal("最大化", toolTip.GetToolTip(form));
            // Releasing the left button over maximise toggles the state without a preceding
            // OnMouseDown.
            TestSupport.Call(form, "OnMouseUp", TestSupport.Mouse(MouseButtons.Left, 505, 8));
            Assert.Equal(FormWindowState.Maximized, form.WindowState);
            Assert.True(form.IsMaximized);

            // The mouse moves off the buttons and back so maximise is entered afresh before its
            // tooltip is read.
            TestSupport.Call(form, "OnMouseMove", TestSupport.Mouse(MouseButtons.None, 300, 150));
            TestSupport.Call(form, "OnMouseMove", TestSupport.Mouse(MouseButtons.None, 505, 8));
            Assert.Equal("还原", toolTip.GetToolTip(form));
            TestSupport.Call(form, "OnMouseUp", TestSupport.Mouse(MouseButtons.Left, 505, 8));
            Assert.Equal(FormWindowState.Normal, form.WindowState);
            Assert.False(form.IsMaximized);
        }
    }

    [Fact]
    public void RoundedPathAndHitTestAtARectanglesEdge()
    {
        using (GraphicsPath path = NativeMethods.smethod_1(new Rectangle(0, 0, 100, 50), 10))
        {
            // With a 10 pixel radius, mid-edge points stay inside, while points one pixel from a
            // corner fall in the cut-away arc.
            Assert.True(path.IsVisible(1, 25));
            Assert.True(path.IsVisible(50, 1));
            Assert.False(path.IsVisible(1, 1));
            Assert.False(path.IsVisible(99, 49));
        }
        Rectangle band = new Rectangle(0, 0, 5, 20);
        // The band covers x 0 to 4 and y 0 to 19, so points at x 5 or y 20 are outside.
        Assert.True(NativeMethods.smethod_2(new Point(0, 0), band));
        Assert.True(NativeMethods.smethod_2(new Point(4, 19), band));
        Assert.False(NativeMethods.smethod_2(new Point(5, 0), band));
        Assert.False(NativeMethods.smethod_2(new Point(0, 20), band));
    }
}
