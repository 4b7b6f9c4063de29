/// <summary>
/// Tells whether a word is a keyword of the target language (CSharpSource.IsKeywordFunction).
/// </summary>
internal delegate bool IsLanguageKeywordFunction(string word);
