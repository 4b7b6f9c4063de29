/// <summary>
/// Names, namespace, base name and flags for one converted type. Copy returns a new instance with
/// all ten fields copied; they are strings and bools, so nothing mutable is shared.
/// </summary>
class ConvertOptions
{
	public ConvertOptions Copy
	{
		get
		{
			ConvertOptions retval = new ConvertOptions();

			retval.Name = this.Name;
			retval.SourceName = this.SourceName;
			retval.TargetName = this.TargetName;
			retval.Namespace = this.Namespace;
			retval.IsStatic = this.IsStatic;
			retval.IsPublic = this.IsPublic;
			retval.IsGeneric = this.IsGeneric;
			retval.IsPartial = this.IsPartial;
			retval.BaseName = this.BaseName;
			retval.IsInterface = this.IsInterface;
			return retval;
		}
	}


	public bool IsStatic;
	public bool IsPublic;
	public bool IsGeneric;
	public bool IsPartial;

	public string Name = "";
	public string SourceName = "";
	public string TargetName = "";
	public string Namespace = "";
	public string BaseName = "";
	public bool IsInterface;
}
