/*
 * Bundles a conversion's source, destination, name and group with values read from shared static
 * state when the job is made. HasGroup is true only for a non-empty group name.
 */
using System.Collections.Generic;
using System.Windows.Forms;

internal class ConversionJob {
    internal string Source;
    internal string Destination;
    internal string Name;
    internal string GroupName;
    internal bool HasGroup;
    internal int GroupIndex;
    internal string CurrentSetting;
    internal List<string> Items;
    internal List<string> ItemsCopy;
 internal ConversionJob(string source, string destination, string name, string groupName)
 {
  Source = source;
  Destination = destination;
  Name = name;
  HasGroup = groupName.Length > 0;
  GroupIndex = _g918._g928(groupName);
  GroupName = groupName;
  CurrentSetting = _g1256._g1306;
  // Items refers to the same list object as its source, while ItemsCopy is a new copy of a
  // different list, or null when that list is null.
  Items = _g613._g633;
  if (_g1256._g1293 == null)
   ItemsCopy = null;
  else
   ItemsCopy = new List<string>(_g1256._g1293);
 }
}
