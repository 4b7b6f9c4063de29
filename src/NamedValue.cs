/*
 * Groups a name, a value and a description into one record filled in by its constructor.
 */
using System.Windows.Forms;

internal class NamedValue {
    internal string Name;
    internal string Value;
    internal string Description;
 internal NamedValue(string name, string value, string description)
 {
  Name = name;
  Value = value;
  Description = description;
 }
}
