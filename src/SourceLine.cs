	internal partial class SourceLine
	{
					/// <summary>
					/// Returns a member-wise copy, so the copy still points to the same CodeFile as
					/// Owner.
					/// </summary>
					internal SourceLine Clone
					{
						get
						{
							SourceLine c = (SourceLine)this.MemberwiseClone();
							return c;
						}
					}

						internal CodeFile Owner;

						internal FileSection Section;

						internal string Text;

							internal string Comment = "";

							internal bool IsProcessed;

							internal string OriginalText = "";

							internal bool IsRemoved;

		/// <summary>
		/// When no section is given, the line starts in FileSection.HeaderState.
		/// </summary>
		internal SourceLine(CodeFile owner, string text)
		{
			this.Owner = owner;
			this.Section = FileSection.HeaderState;
			this.Text = text;
		}

		/// <summary>
		/// Use this overload when the line's section is already known.
		/// </summary>
		internal SourceLine(CodeFile owner, FileSection section, string text)
		{
			this.Owner = owner;
			this.Section = section;
			this.Text = text;
		}
	}
