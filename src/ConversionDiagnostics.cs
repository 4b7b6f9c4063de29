/// <summary>
/// Diagnostics mode, switched on and off by double-clicking the toolbar twice
/// (MenuAndToolbarControl); the conversion passes check it before writing their diagnostics.
/// </summary>
internal static partial class ConversionDiagnostics
{
	internal static bool Enabled;
}
