using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Text;

internal static class NativeMethods
{
	/// <summary>
	/// A closed path around bounds whose four corners are arcs of the given radius.
	/// </summary>
	public static GraphicsPath smethod_1(Rectangle bounds, int radius)
	{
		int diameter = radius * 2;
		GraphicsPath path = new GraphicsPath();
		path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180f, 90f);
		path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270f, 90f);
		path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0f, 90f);
		path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90f, 90f);
		path.CloseFigure();
		return path;
	}

	/// <summary>
	/// The left and top edges are inside, the right and bottom edges outside, as in
	/// Rectangle.Contains.
	/// </summary>
	public static bool smethod_2(Point point, Rectangle bounds)
	{
		return bounds.Contains(point);
	}

	[DllImport("user32.dll")]
	public static extern bool ReleaseCapture();

	[DllImport("user32.dll")]
	public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

	[DllImport("user32.dll")]
	public static extern int ShowCursor(bool show);

	[DllImport("user32.dll")]
	public static extern bool EnumChildWindows(IntPtr parent, NativeMethods.GDelegate2 callback, int lParam);

	[DllImport("user32.dll", CharSet = CharSet.Unicode)]
	public static extern int GetClassNameW(IntPtr hWnd, StringBuilder className, int maxCount);

	[DllImport("user32.dll")]
	public static extern bool EnableWindow(IntPtr hWnd, bool enable);

	public delegate bool GDelegate2(IntPtr hWnd, int lParam);
}
