/*
 * Describes one project entry: its name, paths, flags, dependency names and references. The
 * constructor stores what the caller passes, and Clone makes a member-wise copy with its own
 * Dependencies value.
 */
using System.Collections.Generic;

	internal partial class ProjectItem
	{
		internal string Name = "";

		internal string Path = "";

						internal bool IsEnabled;

						internal bool IsShared;

						internal bool IsGenerated;

						internal bool IsConverted;

						internal List<string> Dependencies = new List<string>();

					internal string OutputPath = "";

					internal List<ReferenceItem> References = new List<ReferenceItem>();

		internal ProjectItem(string name, string path, bool isEnabled, bool isShared, List<string> dependencies, bool isGenerated, string outputPath)
		{
			this.Name = name;
			this.Path = path;
			this.IsEnabled = isEnabled;
			this.IsShared = isShared;
			// The caller's list object is stored, not copied, so later changes to it by the caller
			// show through here.
			this.Dependencies = dependencies;
			this.IsGenerated = isGenerated;
			// A new item always starts unconverted, whatever the other arguments are.
			this.IsConverted = false;
			this.OutputPath = outputPath;
		}

					internal ProjectItem Clone
					{
						get
						{
							ProjectItem c = (ProjectItem)this.MemberwiseClone();
							// Dependencies is replaced with the result of ListHelper.CloneList,
							// passing no item cloner. References is not replaced, so the copy and
							// the original share that list.
							c.Dependencies = ListHelper.CloneList<string>(this.Dependencies, (ItemCloner<string>)null);
							return c;
						}
					}
	}
