/// <summary>
/// Whether ctlBrowseConvertProgress takes a project file or a folder of source files as its
/// source.
/// </summary>
internal enum ConvertMode
{
	ProjectSource,
	FolderSource
}

/// <summary>
/// The state of the Convert button of ctlBrowseConvertProgress: ready to start a conversion, or a
/// conversion is running and the button cancels it.
/// </summary>
internal enum ConvertPhase
{
	BeginConverting,
	Converting
}
