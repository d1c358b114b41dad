using System.Drawing;

/// <summary>
/// One cell of a MenuButton: its caption and an optional bitmap, null for none.
/// </summary>
public class MenuEntry
{
	private string text = "";

	private Bitmap image;

	public string method_0()
	{
		return this.text;
	}

	public void method_1(string value)
	{
		this.text = value;
	}

	public Bitmap method_2()
	{
		return this.image;
	}

	public void method_3(Bitmap value)
	{
		this.image = value;
	}
}
