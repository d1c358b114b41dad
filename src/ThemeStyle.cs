/// <summary>
/// The colour schemes of data\skincolor.xml; ThemeColors loads the element of the same name.
/// </summary>
public enum ThemeStyle
{
  Default,
  Blue,
  Green,
  Dark,
  Gray
}
