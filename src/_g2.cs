/// <summary>
/// The edition the program runs as. The default value, REGULAR_VERSION, is the Free Edition:
/// _g20 applies its line limits and shows "(Free Edition)" in the main window's title.
/// </summary>
internal enum _g2
{
	REGULAR_VERSION = 0
}
