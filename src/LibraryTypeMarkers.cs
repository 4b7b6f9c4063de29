using System.Collections.Generic;

/// <summary>
/// The piece markers of library types, which ReferencedProjectsMarker.FindMarkers looks up after
/// the types of the projects converted: Standard for the types of the .NET base class library,
/// Extended for the types of other libraries, each under the type's qualified name and its number
/// of generic parameters. The program ships no markers for library types, so both tables are
/// empty and a lookup finds nothing.
/// </summary>
internal class LibraryTypeMarkers
{
	internal static readonly LibraryTypeMarkers Standard = new LibraryTypeMarkers();
	internal static readonly LibraryTypeMarkers Extended = new LibraryTypeMarkers();

	private readonly Dictionary<string, List<PieceMarkerInfo>> markersByType = new Dictionary<string, List<PieceMarkerInfo>>();

	internal bool TryGetMarkers(string name, int genericParameterCount, out List<PieceMarkerInfo> markers)
	{
		return markersByType.TryGetValue(name + "`" + genericParameterCount.ToString(), out markers);
	}
}
