/// <summary>
/// Supplies the C++ header text, class names and header file names for the helpers that translated
/// code relies on: an event class, floating-point-to-integer rounding, string functions, a file
/// system wrapper and a string builder. Each helper's text is a verbatim C# string with its
/// class-name property spliced in, so the declared C++ class follows that property. The string,
/// file system and string builder texts are written with wide strings. When the caller asks for
/// narrow strings, they pass through HelperTextConvertedToNarrowString, a chain of plain text
/// replacements. The file system text comes in a boost::filesystem version and a std::filesystem
/// version that declare the same class and methods.
/// </summary>
internal static class CPlusTargetHelperClasses {

	/// <summary>
	/// Header name for the exception helper whose body is given by ExceptionHelperText at the end
	/// of the class.
	/// </summary>
	internal static string ExceptionHelperFileName {
		get {
			return "exceptionhelper.h";
		}
	}

	/// <summary>
	/// Spliced into the template declaration inside EventSimulationClassText, so changing it
	/// renames the C++ class in the emitted header.
	/// </summary>
	internal static string EventSimulationClassName {
		get {
			return "DorbevoEvent";
		}
	}

	internal static string EventSimulationClassFileName {
		get {
			return "dorbevo_event.h";
		}
	}
	/// <summary>
	/// The generated template keeps named listeners in an unordered_map keyed by method name and
	/// unnamed ones in a vector. Adding a name that is already present is ignored, so the first
	/// handler registered under a name stays, and removing an absent name does nothing. Unnamed
	/// listeners are not deduplicated, so adding the same handler twice makes it appear twice.
	/// listeners() builds a fresh vector, named handlers first in the map's unspecified order and
	/// then unnamed ones in insertion order, so a caller can change the listener set while walking
	/// the returned copy.
	/// </summary>
	internal static string EventSimulationClassText {
		get {
			return @"//----------------------------------------------------------------------------------------
//	Copyright © " + EUAText.CopyrightYearRange + @" Example Vendor Ltd.
//	This class can be used by anyone provided that the copyright notice remains intact.
//
//	This class is used to convert C# events to C++.
//----------------------------------------------------------------------------------------
#include <string>
#include <unordered_map>
#include <vector>
#include <functional>

template<typename T>
class " + EventSimulationClassName + @" final
{
private:
	std::unordered_map<std::wstring, T> namedListeners;
public:
	void addListener(const std::wstring &methodName, T namedEventHandlerMethod)
	{
		if (namedListeners.find(methodName) == namedListeners.end())
			namedListeners[methodName] = namedEventHandlerMethod;
	}
	void removeListener(const std::wstring &methodName)
	{
		if (namedListeners.find(methodName) != namedListeners.end())
			namedListeners.erase(methodName);
	}

private:
	std::vector<T> anonymousListeners;
public:
	void addListener(T unnamedEventHandlerMethod)
	{
		anonymousListeners.push_back(unnamedEventHandlerMethod);
	}

	std::vector<T> listeners()
	{
		std::vector<T> allListeners;
		for (auto listener : namedListeners)
		{
			allListeners.push_back(listener.second);
		}
		allListeners.insert(allListeners.end(), anonymousListeners.begin(), anonymousListeners.end());
		return allListeners;
	}
};";
		}
	}

	/// <summary>
	/// Spliced into the class declaration of the rounding helper text below.
	/// </summary>
	internal static string FloatingPointToIntegerHelperClassName {
		get {
			return "FloatingPointToInteger";
		}
	}

	internal static string FloatingPointToIntegerHelperClassFileName {
		get {
			return "floating_point_to_integer.h";
		}
	}
	/// <summary>
	/// Each generated method rounds half to even and then gives the result in its target type. It
	/// takes the floor, and if the fraction is exactly 0.5 it returns the floor when that is even
	/// and the ceiling otherwise. Below 0.5 it returns the floor, and above 0.5 the ceiling. For
	/// example 2.5 has floor 2, which is even, so the result is 2, and 3.5 has floor 3, which is
	/// odd, so the result is 4. 2.7 gives 3, and -2.5 has floor -3 with -3 % 2 equal to -1, so it
	/// returns the ceiling, -2.
	/// </summary>
	internal static string FloatingPointToIntegerHelperClassText {
		get {
			return @"//----------------------------------------------------------------------------------------
//	Copyright © " + EUAText.CopyrightYearRange + @" Example Vendor Ltd.
//	This class can be used by anyone provided that the copyright notice remains intact.
//
//	This class is used to convert System.Convert methods which convert from
//	floating point types to integral types.
//----------------------------------------------------------------------------------------
#include <cmath>

class " + FloatingPointToIntegerHelperClassName + @"
{
public:
	static char ToSByte(double source)
	{
		char floor = (char)std::floor(source);
		if (std::abs(source - floor) == 0.5)
		{
			if (floor % 2 == 0)
				return floor;
			else
				return (char)std::ceil(source);
		}
		else if (std::abs(source - floor) < 0.5)
			return floor;
		else
			return (char)std::ceil(source);
	}

	static unsigned char ToByte(double source)
	{
		unsigned char floor = (unsigned char)std::floor(source);
		if (std::abs(source - floor) == 0.5)
		{
			if (floor % 2 == 0)
				return floor;
			else
				return (unsigned char)std::ceil(source);
		}
		else if (std::abs(source - floor) < 0.5)
			return floor;
		else
			return (unsigned char)std::ceil(source);
	}

	static short ToInt16(double source)
	{
		short floor = (short)std::floor(source);
		if (std::abs(source - floor) == 0.5)
		{
			if (floor % 2 == 0)
				return floor;
			else
				return (short)std::ceil(source);
		}
		else if (std::abs(source - floor) < 0.5)
			return floor;
		else
			return (short)std::ceil(source);
	}

	static unsigned short ToUInt16(double source)
	{
		unsigned short floor = (unsigned short)std::floor(source);
		if (std::abs(source - floor) == 0.5)
		{
			if (floor % 2 == 0)
				return floor;
			else
				return (unsigned short)std::ceil(source);
		}
		else if (std::abs(source - floor) < 0.5)
			return floor;
		else
			return (unsigned short)std::ceil(source);
	}

	static int ToInt32(double source)
	{
		int floor = (int)std::floor(source);
		if (std::abs(source - floor) == 0.5)
		{
			if (floor % 2 == 0)
				return floor;
			else
				return (int)std::ceil(source);
		}
		else if (std::abs(source - floor) < 0.5)
			return floor;
		else
			return (int)std::ceil(source);
	}

	static unsigned int ToUInt32(double source)
	{
		unsigned int floor = (unsigned int)std::floor(source);
		if (std::abs(source - floor) == 0.5)
		{
			if (floor % 2 == 0)
				return floor;
			else
				return (unsigned int)std::ceil(source);
		}
		else if (std::abs(source - floor) < 0.5)
			return floor;
		else
			return (unsigned int)std::ceil(source);
	}

	static long long ToInt64(double source)
	{
		long long floor = (long long)std::floor(source);
		if (std::abs(source - floor) == 0.5)
		{
			if (floor % 2 == 0)
				return floor;
			else
				return (long long)std::ceil(source);
		}
		else if (std::abs(source - floor) < 0.5)
			return floor;
		else
			return (long long)std::ceil(source);
	}

	static unsigned long long ToUInt64(double source)
	{
		unsigned long long floor = (unsigned long long)std::floor(source);
		if (std::abs(source - floor) == 0.5)
		{
			if (floor % 2 == 0)
				return floor;
			else
				return (unsigned long long)std::ceil(source);
		}
		else if (std::abs(source - floor) < 0.5)
			return floor;
		else
			return (unsigned long long)std::ceil(source);
	}
};";
		}
	}

	/// <summary>
	/// Spliced into the class declaration of the string helper text.
	/// </summary>
	internal static string StringHelperClassName {
		get {
			return "StringHelper";
		}
	}

	internal static string StringHelperClassFileName {
		get {
			return "stringhelper.h";
		}
	}
	/// <summary>
	/// Returns the string helper header, wide or narrow. startsWith and endsWith check lengths
	/// first because endsWith subtracts value's length from source's as an unsigned size_t, which
	/// would wrap if value were longer. toString writes one value with operator&lt;&lt; and
	/// fromString reads one value of T with operator&gt;&gt;, so both depend on stream operators
	/// existing for T.
	/// </summary>
	internal static string StringHelperClassText(bool bConvertToWideCharStrings) {
		// The trims erase up to the first kept character or after the last one. For a string of
		// only blanks, find_first_not_of returns npos, which erases everything, and
		// find_last_not_of's npos plus one wraps to 0, so trimEnd also yields empty. For "  ab "
		// trimStart erases two characters and trimEnd erases from index 2. replace moves past each
		// inserted text, so replacing "a" with "aa" does not match its own output. split uses
		// getline, so "a,,b" gives three items with an empty middle one, and a trailing delimiter
		// adds no empty last item.
		string sWideStringConvertedText = @"//----------------------------------------------------------------------------------------
//	Copyright © " + EUAText.CopyrightYearRange + @" Example Vendor Ltd.
//	This class can be used by anyone provided that the copyright notice remains intact.
//
//	This class is used to replace some string methods, including
//	conversions to or from strings.
//----------------------------------------------------------------------------------------
#include <string>
#include <sstream>
#include <vector>
#include <algorithm>
#include <cctype>

class " + StringHelperClassName + @"
{
public:
	static std::wstring toLower(std::wstring source)
	{
		std::transform(source.begin(), source.end(), source.begin(), [](wchar_t c) { return (wchar_t)std::tolower(c); });
		return source;
	}

	static std::wstring toUpper(std::wstring source)
	{
		std::transform(source.begin(), source.end(), source.begin(), [](wchar_t c) { return (wchar_t)std::toupper(c); });
		return source;
	}

	static std::wstring trimStart(std::wstring source, const std::wstring &trimChars = L"" \t\n\r\v\f"")
	{
		return source.erase(0, source.find_first_not_of(trimChars));
	}

	static std::wstring trimEnd(std::wstring source, const std::wstring &trimChars = L"" \t\n\r\v\f"")
	{
		return source.erase(source.find_last_not_of(trimChars) + 1);
	}

	static std::wstring trim(std::wstring source, const std::wstring &trimChars = L"" \t\n\r\v\f"")
	{
		return trimStart(trimEnd(source, trimChars), trimChars);
	}

	static std::wstring replace(std::wstring source, const std::wstring &find, const std::wstring &replace)
	{
		size_t pos = 0;
		while ((pos = source.find(find, pos)) != std::string::npos)
		{
			source.replace(pos, find.length(), replace);
			pos += replace.length();
		}
		return source;
	}

	static bool startsWith(const std::wstring &source, const std::wstring &value)
	{
		if (source.length() < value.length())
			return false;
		else
			return source.compare(0, value.length(), value) == 0;
	}

	static bool endsWith(const std::wstring &source, const std::wstring &value)
	{
		if (source.length() < value.length())
			return false;
		else
			return source.compare(source.length() - value.length(), value.length(), value) == 0;
	}

	static bool isEmptyOrWhiteSpace(const std::wstring &source)
	{
		if (source.length() == 0)
			return true;
		else
		{
			for (int index = 0; index < source.length(); index++)
			{
				if (!std::isspace(source[index]))
					return false;
			}

			return true;
		}
	}

	static std::vector<std::wstring> split(const std::wstring &source, wchar_t delimiter)
	{
		std::vector<std::wstring> output;
		std::wistringstream ss(source);
		std::wstring nextItem;

		while (std::getline(ss, nextItem, delimiter))
		{
			output.push_back(nextItem);
		}

		return output;
	}

	template<typename T>
	static std::wstring toString(const T &subject)
	{
		std::wostringstream ss;
		ss << subject;
		return ss.str();
	}

	template<typename T>
	static T fromString(const std::wstring &subject)
	{
		std::wistringstream ss(subject);
		T target;
		ss >> target;
		return target;
	}
};";

		// Narrowing rewrites wstring, the wide stream types, wchar_t and the L prefix. toLower's
		// lambda then takes char, and the default trim characters become a plain literal.
		if (!bConvertToWideCharStrings) {
			return CPlusTargetHelperClasses.HelperTextConvertedToNarrowString(sWideStringConvertedText);
		} else {
			return sWideStringConvertedText;
		}
	}
	/// <summary>
	/// Shared by both file system texts, so either one declares the same class name.
	/// </summary>
	internal static string FileSystemHelperClassName {
		get {
			return "FileSystem";
		}
	}

	internal static string FileSystemHelperClassFileName {
		get {
			return "dorbevo_filesystem.h";
		}
	}
	/// <summary>
	/// Each generated method converts its string arguments through pathFromString and makes one
	/// boost::filesystem call. Path results come back through generic_wstring, which uses forward
	/// slashes, so combine("a", "b") yields "a/b" on any platform. preferredSeparator still exposes
	/// the native separator. The throwing overloads are used, so a failed create, copy or rename
	/// surfaces as a filesystem_error exception rather than a return value.
	/// </summary>
	internal static string FileSystemBoostOptionHelperClassText(bool bConvertToWideCharStrings) {
		string sWideStringConvertedText = @"//----------------------------------------------------------------------------------------
//	Copyright © " + EUAText.CopyrightYearRange + @" Example Vendor Ltd.
//	This class can be used by anyone provided that the copyright notice remains intact.
//
//	This class is used to replace some static .NET file and folder method calls
//	with boost::filesystem method calls.
//----------------------------------------------------------------------------------------
#include <string>
#include <boost/filesystem.hpp>
#include <boost/filesystem/path.hpp>

class " + FileSystemHelperClassName + @"
{
public:
	static void createDirectory(const std::wstring &path)
	{
		boost::filesystem::create_directory(pathFromString(path));
	}

	static bool fileExists(const std::wstring &path)
	{
		return boost::filesystem::is_regular_file(pathFromString(path));
	}

	static bool directoryExists(const std::wstring &path)
	{
		return boost::filesystem::is_directory(pathFromString(path));
	}

	static std::wstring combine(const std::wstring &path1, const std::wstring &path2)
	{
		return (pathFromString(path1) / pathFromString(path2)).generic_wstring();
	}

	static bool isPathRooted(const std::wstring &path)
	{
		return pathFromString(path).has_root_path();
	}

	static std::wstring getFullPath(const std::wstring &path)
	{
		return boost::filesystem::absolute(pathFromString(path)).generic_wstring();
	}

	static std::wstring getFileName(const std::wstring &path)
	{
		return boost::filesystem::path(pathFromString(path)).filename().generic_wstring();
	}

	static std::wstring getDirectoryName(const std::wstring &path)
	{
		return boost::filesystem::path(pathFromString(path)).parent_path().generic_wstring();
	}

	static std::wstring getCurrentDirectory()
	{
		return boost::filesystem::current_path().generic_wstring();
	}

	static void copyFile(const std::wstring &path1, const std::wstring &path2)
	{
		boost::filesystem::copy_file(pathFromString(path1), pathFromString(path2));
	}

	static void renamePath(const std::wstring &path1, const std::wstring &path2)
	{
		boost::filesystem::rename(pathFromString(path1), pathFromString(path2));
	}

	static wchar_t preferredSeparator()
	{
		return boost::filesystem::path::preferred_separator;
	}

private:
	static boost::filesystem::path pathFromString(const std::wstring &path)
	{
		return boost::filesystem::path(&path[0]);
	}
};";

		// The narrowing helper does not touch method names, so generic_wstring is rewritten here
		// as well. Without that, methods declared to return std::string would return wide strings.
		if (!bConvertToWideCharStrings) {
			return CPlusTargetHelperClasses.HelperTextConvertedToNarrowString(sWideStringConvertedText).Replace("generic_wstring", "generic_string");
		} else {
			return sWideStringConvertedText;
		}
	}

	/// <summary>
	/// Gives the same class name, method names and signatures as the boost text, built on the
	/// &lt;filesystem&gt; header. Calls written against one variant therefore match the other.
	/// </summary>
	internal static string FileSystemStdOptionHelperClassText(bool bConvertToWideCharStrings) {
		string sWideStringConvertedText = @"//----------------------------------------------------------------------------------------
//	Copyright © " + EUAText.CopyrightYearRange + @" Example Vendor Ltd.
//	This class can be used by anyone provided that the copyright notice remains intact.
//
//	This class is used to replace some static .NET file and folder method calls
//	with std::filesystem method calls.
//----------------------------------------------------------------------------------------
#include <string>
#include <filesystem>

class " + FileSystemHelperClassName + @"
{
public:
	static void createDirectory(const std::wstring &path)
	{
		std::filesystem::create_directory(pathFromString(path));
	}

	static bool fileExists(const std::wstring &path)
	{
		return std::filesystem::is_regular_file(pathFromString(path));
	}

	static bool directoryExists(const std::wstring &path)
	{
		return std::filesystem::is_directory(pathFromString(path));
	}

	static std::wstring combine(const std::wstring &path1, const std::wstring &path2)
	{
		return (pathFromString(path1) / pathFromString(path2)).generic_wstring();
	}

	static bool isPathRooted(const std::wstring &path)
	{
		return pathFromString(path).has_root_path();
	}

	static std::wstring getFullPath(const std::wstring &path)
	{
		return std::filesystem::absolute(pathFromString(path)).generic_wstring();
	}

	static std::wstring getFileName(const std::wstring &path)
	{
		return std::filesystem::path(pathFromString(path)).filename().generic_wstring();
	}

	static std::wstring getDirectoryName(const std::wstring &path)
	{
		return std::filesystem::path(pathFromString(path)).parent_path().generic_wstring();
	}

	static std::wstring getCurrentDirectory()
	{
		return std::filesystem::current_path().generic_wstring();
	}

	static void copyFile(const std::wstring &path1, const std::wstring &path2)
	{
		std::filesystem::copy_file(pathFromString(path1), pathFromString(path2));
	}

	static void renamePath(const std::wstring &path1, const std::wstring &path2)
	{
		std::filesystem::rename(pathFromString(path1), pathFromString(path2));
	}

	static wchar_t preferredSeparator()
	{
		return std::filesystem::path::preferred_separator;
	}

private:
	static std::filesystem::path pathFromString(const std::wstring &path)
	{
		return std::filesystem::path(&path[0]);
	}
};";

		// Same extra generic_wstring rewrite as the boost variant, for the same reason.
		if (!bConvertToWideCharStrings) {
			return CPlusTargetHelperClasses.HelperTextConvertedToNarrowString(sWideStringConvertedText).Replace("generic_wstring", "generic_string");
		} else {
			return sWideStringConvertedText;
		}
	}
	/// <summary>
	/// Spliced into the class declaration of the string builder text.
	/// </summary>
	internal static string StringBuilderHelperClassName {
		get {
			return "StringBuilder";
		}
	}

	internal static string StringBuilderHelperClassFileName {
		get {
			return "stringbuilder.h";
		}
	}
	/// <summary>
	/// The generated class wraps a single std::wstring. append, appendLine, insert, remove and
	/// replace return this, so chained calls are written with -&gt;. The plain string overloads of
	/// append and insert are picked for wide strings. Other types go through the templated
	/// overloads, which format the value with the private wostringstream toString, so append(42)
	/// adds "42". The capacity constructors and ensureCapacity call reserve, and capacity() then
	/// reports the string's actual capacity, which may exceed the request. appendLine adds CR LF.
	/// replace skips past each inserted text, as the string helper's replace does.
	/// </summary>
	internal static string StringBuilderHelperClassText(bool bConvertToWideCharStrings) {
		string sWideStringConvertedText = @"//----------------------------------------------------------------------------------------
//	Copyright © " + EUAText.CopyrightYearRange + @" Example Vendor Ltd.
//	This class can be used by anyone provided that the copyright notice remains intact.
//
//	This class is used to replace the .NET StringBuilder in native C++.
//----------------------------------------------------------------------------------------
#include <string>
#include <sstream>

class " + StringBuilderHelperClassName + @"
{
private:
	std::wstring privateString;

public:
	StringBuilder()
	{
	}

	StringBuilder(const std::wstring &initialString)
	{
		privateString = initialString;
	}

	StringBuilder(std::size_t capacity)
	{
		ensureCapacity(capacity);
	}

	StringBuilder(const std::wstring &initialString, std::size_t capacity)
	{
		privateString = initialString;
		ensureCapacity(capacity);
	}

	wchar_t operator [](std::size_t index)
	{
		return privateString[index];
	}

	StringBuilder *append(const std::wstring &toAppend)
	{
		privateString += toAppend;
		return this;
	}

	template<typename T>
	StringBuilder *append(const T &toAppend)
	{
		privateString += toString(toAppend);
		return this;
	}

	StringBuilder *appendLine()
	{
		privateString += L""\r\n"";
		return this;
	}

	StringBuilder *appendLine(const std::wstring &toAppend)
	{
		privateString += toAppend + L""\r\n"";
		return this;
	}

	StringBuilder *insert(std::size_t position, const std::wstring &toInsert)
	{
		privateString.insert(position, toInsert);
		return this;
	}

	template<typename T>
	StringBuilder *insert(std::size_t position, const T &toInsert)
	{
		privateString.insert(position, toString(toInsert));
		return this;
	}

	std::wstring toString()
	{
		return privateString;
	}

	std::wstring toString(std::size_t start, std::size_t length)
	{
		return privateString.substr(start, length);
	}

	std::size_t length()
	{
		return privateString.length();
	}

	void setLength(std::size_t newLength)
	{
		privateString.resize(newLength);
	}

	std::size_t capacity()
	{
		return privateString.capacity();
	}

	void ensureCapacity(std::size_t minimumCapacity)
	{
		privateString.reserve(minimumCapacity);
	}

	std::size_t maxCapacity()
	{
		return privateString.max_size();
	}

	void clear()
	{
		privateString.clear();
	}

	StringBuilder *remove(std::size_t start, std::size_t length)
	{
		privateString.erase(start, length);
		return this;
	}

	StringBuilder *replace(const std::wstring &oldString, const std::wstring &newString)
	{
		std::size_t pos = 0;
		while ((pos = privateString.find(oldString, pos)) != std::wstring::npos)
		{
			privateString.replace(pos, oldString.length(), newString);
			pos += newString.length();
		}
		return this;
	}

private:
	template<typename T>
	static std::wstring toString(const T &subject)
	{
		std::wostringstream ss;
		ss << subject;
		return ss.str();
	}
};";

		// Narrowing also turns the private formatter into std::ostringstream and the CR LF literal
		// into a narrow one.
		if (!bConvertToWideCharStrings) {
			return CPlusTargetHelperClasses.HelperTextConvertedToNarrowString(sWideStringConvertedText);
		} else {
			return sWideStringConvertedText;
		}
	}
	/// <summary>
	/// Makes the narrow variant by substring replacement, not by parsing the C++, so every
	/// occurrence of these tokens in the text is rewritten, including occurrences inside comments.
	/// </summary>
	private static string HelperTextConvertedToNarrowString(string sWideStringText) {
		// None of the searched tokens contains another, and no replacement creates a searched
		// token, so the order of the Replace calls does not change the result. L" becomes ", which
		// turns each wide literal into a narrow one.
		return sWideStringText.Replace("std::wstring", "std::string").Replace("std::wostringstream", "std::ostringstream").Replace("std::wistringstream", "std::istringstream").Replace("wchar_t", "char").Replace("L\"", "\"");
	}
	/// <summary>
	/// File name used for the rectangular vector helper header in #include lines.
	/// </summary>
	internal static string VectorHelperClassFileName {
		get {
			return "rectangularvectors.h";
		}
	}

	/// <summary>
	/// Stand-in: no exception helper text ships with this converter, so the exception helper entry
	/// is written with an empty body if it is ever marked as used.
	/// </summary>
	internal static string ExceptionHelperText {
		get {
			return "";
		}
	}
}
