/*
 * Holds the colours and optional image for a skinned window, starting from built-in blue values.
 * Setting ColorScheme to a different style reads data\skincolor.xml under the application base
 * directory. Each colour named in that style's section is overwritten, and unnamed colours keep
 * their earlier values. The alpha used by the control-box defaults is static and shared by every
 * instance.
 */
using System;
using System.Drawing;
using System.Xml;

public class ThemeColors
{
  /// <summary>
  /// Starts as Blue, so new ThemeColors(ThemeStyle.Blue) takes the setter's no-change early return.
  /// It keeps the hard-coded field values and never reads the XML file.
  /// </summary>
  private ThemeStyle colorScheme = ThemeStyle.Blue;
  /// <summary>
  /// The instance field initializers below read this static value. Changing Alpha through any
  /// instance therefore affects the control-box colours of instances created afterwards, not
  /// colours already built. Form colours use three-argument FromArgb and are always fully opaque.
  /// </summary>
  private static int alpha = 255;
  private Color controlBoxBorderColor = Color.FromArgb(ThemeColors.alpha, 255, 255, 255);
  private Color controlBoxForeColor = Color.FromArgb(ThemeColors.alpha, 255, 255, 255);
  private Color controlBoxUpColor = Color.FromArgb(ThemeColors.alpha, 81, 173, 233);
  private Color controlBoxDownColor = Color.FromArgb(ThemeColors.alpha, 41, 136, 223);
  private Color controlBoxCloseUpColor = Color.FromArgb(ThemeColors.alpha, 230, 148, 78);
  private Color controlBoxCloseDownColor = Color.FromArgb(ThemeColors.alpha, 210, 35, 2);
  private Bitmap image;
  private Color formBorderColor = Color.FromArgb(13, 88, 132);
  private Color formBackColor = Color.FromArgb(243, 249, 252);
  private Color formTitleUpColor = Color.FromArgb(81, 173, 233);
  private Color formTitleDownColor = Color.FromArgb(41, 136, 223);

  public ThemeColors()
  {
  }

  public ThemeColors(ThemeStyle style) => this.ColorScheme = style;

  public ThemeStyle ColorScheme
  {
    get => this.colorScheme;
    set
    {
      // The field is updated before the file is read. If loading throws, ColorScheme already
      // reports the new style while the colours keep their old values. A style outside the five
      // cases changes the field without loading anything.
      if (value == this.colorScheme)
        return;
      this.colorScheme = value;
      switch (this.colorScheme)
      {
        case ThemeStyle.Default:
          this.LoadScheme("Default");
          break;
        case ThemeStyle.Blue:
          this.LoadScheme("Blue");
          break;
        case ThemeStyle.Green:
          this.LoadScheme("Green");
          break;
        case ThemeStyle.Dark:
          this.LoadScheme("Dark");
          break;
        case ThemeStyle.Gray:
          this.LoadScheme("Gray");
          break;
      }
    }
  }

  private void LoadScheme(string schemeName)
  {
    XmlDocument document = new XmlDocument();
    // A null resolver stops the parser from fetching external DTDs or entities referenced in the
    // file.
    document.XmlResolver = null;
    // A missing or malformed file makes Load throw.
    document.Load(AppDomain.CurrentDomain.BaseDirectory + "\\data\\skincolor.xml");
    XmlNodeList elementsByTagName = document.GetElementsByTagName(schemeName);
    // With no element named after the scheme nothing changes; with several, only the first in
    // document order is used.
    if (elementsByTagName.Count <= 0)
      return;
    foreach (XmlNode childNode in elementsByTagName[0].ChildNodes)
    {
      string[] parts;
      switch (childNode.Name)
      {
        case "ControlBoxBorderColor":
          // Text is read as alpha, red, green, blue, so "255,81,173,233" gives an opaque colour
          // with red 81, green 173 and blue 233. Fewer than four parts throw
          // IndexOutOfRangeException, and non-numbers throw FormatException. Values outside 0–255
          // make FromArgb throw ArgumentException, and parts beyond the fourth are ignored.
          // Unlisted element names are skipped.
          parts = childNode.InnerText.Split(',');
          this.ControlBoxBorderColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
          break;
        case "ControlBoxForeColor":
          parts = childNode.InnerText.Split(',');
          this.ControlBoxForeColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
          break;
        case "ControlBoxUpColor":
          parts = childNode.InnerText.Split(',');
          this.ControlBoxUpColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
          break;
        case "ControlBoxDownColor":
          parts = childNode.InnerText.Split(',');
          this.ControlBoxDownColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
          break;
        case "ControlBoxCloseUpColor":
          parts = childNode.InnerText.Split(',');
          this.ControlBoxCloseUpColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
          break;
        case "ControlBoxCloseDownColor":
          parts = childNode.InnerText.Split(',');
          this.ControlBoxCloseDownColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
          break;
        case "FormBorderColor":
          parts = childNode.InnerText.Split(',');
          this.FormBorderColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
          break;
        case "FormBackColor":
          parts = childNode.InnerText.Split(',');
          this.FormBackColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
          break;
        case "FormTitleUpColor":
          parts = childNode.InnerText.Split(',');
          this.FormTitleUpColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
          break;
        case "FormTitleDownColor":
          parts = childNode.InnerText.Split(',');
          this.FormTitleDownColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
          break;
      }
    }
  }

  public int Alpha
  {
    // Reads and writes the static field, so every instance sees the same value.
    get => ThemeColors.alpha;
    set => ThemeColors.alpha = value;
  }

  public Color ControlBoxBorderColor
  {
    get => this.controlBoxBorderColor;
    set => this.controlBoxBorderColor = value;
  }

  public Color ControlBoxForeColor
  {
    get => this.controlBoxForeColor;
    set => this.controlBoxForeColor = value;
  }

  public Color ControlBoxUpColor
  {
    get => this.controlBoxUpColor;
    set => this.controlBoxUpColor = value;
  }

  public Color ControlBoxDownColor
  {
    get => this.controlBoxDownColor;
    set => this.controlBoxDownColor = value;
  }

  public Color ControlBoxCloseUpColor
  {
    get => this.controlBoxCloseUpColor;
    set => this.controlBoxCloseUpColor = value;
  }

  public Color ControlBoxCloseDownColor
  {
    get => this.controlBoxCloseDownColor;
    set => this.controlBoxCloseDownColor = value;
  }

  /// <summary>
  /// Stored as given; nothing in this class loads, copies or disposes the bitmap.
  /// </summary>
  public Bitmap Image
  {
    get => this.image;
    set => this.image = value;
  }

  public Color FormBorderColor
  {
    get => this.formBorderColor;
    set => this.formBorderColor = value;
  }

  public Color FormBackColor
  {
    get => this.formBackColor;
    set => this.formBackColor = value;
  }

  public Color FormTitleUpColor
  {
    get => this.formTitleUpColor;
    set => this.formTitleUpColor = value;
  }

  public Color FormTitleDownColor
  {
    get => this.formTitleDownColor;
    set => this.formTitleDownColor = value;
  }
}
