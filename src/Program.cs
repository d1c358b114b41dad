using System;
using System.Windows.Forms;

internal static class Program
{
	[STAThread]
	private static void Main(string[] args)
	{
		// Registers .ts files to open with this program; its own failures are ignored.
		new FileAssociationRegistrar(".ts");
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		Application.Run(new MainForm(args));
	}
}
