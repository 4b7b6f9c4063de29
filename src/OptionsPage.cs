/*
 * Pairs an options page title with its image, which may be null.
 */
using System.Drawing;

internal class OptionsPage {
    public string Title;
    public Bitmap Image;
 public OptionsPage(string title, Bitmap image)
 {
  Title = title;
  Image = image;
 }
}
