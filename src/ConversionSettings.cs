	internal partial class ConversionSettings
	{
					/// <summary>
					/// Returns a shallow copy made by MemberwiseClone. The fields below are strings
					/// or bools, so assigning new values on the copy leaves the original unchanged.
					/// </summary>
					internal ConversionSettings Clone
					{
						get
						{
							return (ConversionSettings)this.MemberwiseClone();
						}
					}

							/// <summary>
							/// Text fields start as empty strings rather than null.
							/// </summary>
							internal string Name = "";

					internal string Value = "";

					internal string Description = "";

					internal string Category = "";

							internal bool IsSelected;

							internal bool IsDefault;

							internal bool IsReadOnly;

							internal bool IsVisible;

							internal string Comment = "";

							internal bool IsModified;

							internal string Tag = "";
	}
