using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The window tests share one display and the Core Audio stand-in shares one endpoint.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class TestSupport
{
    private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

    public static T Field<T>(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, Members);
            if (field != null)
                return (T)field.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    /// <summary>
    /// Calls a protected or private method, such as OnMouseDown, as the framework would.
    /// </summary>
    public static void Call(object target, string name, params object[] args)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(name, Members, null, Array.ConvertAll(args, a => a.GetType()), null);
            if (method != null)
            {
                method.Invoke(target, args);
                return;
            }
        }
        throw new MissingMethodException(target.GetType().Name, name);
    }

    /// <summary>
    /// Paints control once on a bitmap, as a paint message would.
    /// </summary>
    public static void Paint(Control control)
    {
        using (Bitmap canvas = new Bitmap(control.Width, control.Height))
        using (Graphics graphics = Graphics.FromImage(canvas))
            Call(control, "OnPaint", new PaintEventArgs(graphics, control.ClientRectangle));
    }

    public static MouseEventArgs Mouse(MouseButtons button, int x, int y)
    {
        return new MouseEventArgs(button, 1, x, y, 0);
    }

    /// <summary>
    /// Pumps window messages until condition holds or the time runs out.
    /// </summary>
    public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.ElapsedMilliseconds > milliseconds)
                return false;
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return true;
    }
}
