/// <summary>
/// Tells whether a value is a defined constant or enum value (CommonUtilities.IsDefinedOrNeedsNoName).
/// </summary>
internal delegate bool IsDefinedConstantOrEnumValue(string value);
