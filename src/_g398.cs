/*
 * Normalizes C# source one line at a time before conversion, and separately moves type
 * declarations out of a file into a shared dictionary. The main loop in _g401 walks a list of
 * lines that grows as it runs: split remainders, expanded member bodies and moved attributes are
 * inserted right after the current line, and lines absorbed into a multi-line verbatim string are
 * overwritten with "ignore". _g402 shares an indent stack with that loop and decides, for each
 * line, whether it opens or closes a scope, should be split, or continues on the next line.
 * Verbatim strings become either escaped regular strings or tagged text that _g406 later rewrites
 * into an R-prefixed delimited literal, depending on _g256._g289. _g408 keys the collected class,
 * struct and interface declarations by namespace, name and generic arity, then either rewrites the
 * file with what remains or deletes it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

internal static class _g398
{
 /// <summary>
 /// Used in _g401 to insert a space between the keyword held in _g2021 and any of these symbols
 /// that follows it directly, for example the keyword then "+" becomes the keyword, a space, then
 /// "+".
 /// </summary>
 private static readonly string[] OperatorSymbols = new string[] {"&", "|", "!", "~", "%", "^", "+", "-", "*", "/", "=", "<", ">"};

 /// <summary>
 /// Filled once by the static constructor and read only by EscapeKeywords, which prefixes each
 /// entry with '@' in every line that is rewritten.
 /// </summary>
 private static HashSet<string> KeywordsToEscape = new HashSet<string>();

 /// <summary>
 /// ConvertIndexInitializers matches these names textually after the keyword in _g2017, so the
 /// short and the fully qualified spelling of each type are both listed.
 /// </summary>
 private static readonly List<string> DictionaryTypeNames = new List<string>(new string[] {"Dictionary", "System.Collections.Generic.Dictionary", "IDictionary", "System.Collections.Generic.IDictionary", "SortedDictionary", "System.Collections.Generic.SortedDictionary"});

 /// <summary>
 /// _g403 tests a line for this text; every marker below begins with it, so a line holding any one
 /// of them also matches.
 /// </summary>
 private const string VerbatimMarker = "ZentraTempVerbatim"; //to convert verbatim strings

 /// <summary>
 /// When _g256._g289 is set, the open and close tags bracket the text of a verbatim literal so
 /// _g406 can find it later; the remaining markers replace a line break, a doubled quote, a
 /// backslash and a line join inside that text, and _g406 turns them back.
 /// </summary>
 private const string VerbatimOpenTag = "ZentraTempVerbatimOpenTag";
 private const string VerbatimCloseTag = "ZentraTempVerbatimCloseTag";
 private const string VerbatimNewLineMarker = "ZentraTempVerbatimSlashRSlashN";
 private const string VerbatimDoubleQuoteMarker = "ZentraTempVerbatimDoubleQuote";
 private const string VerbatimBackslashMarker = "ZentraTempVerbatimBackslash";
 private const string VerbatimLineJoinMarker = "ZentraTempVerbatimStringLiteralLineJoin";

 /// <summary>
 /// The characters at which the scan loop in _g402 stops. Closing ')' and ']' are absent because
 /// each opener found there is jumped past to its match through _g102.
 /// </summary>
 private static char[] ScanCharacters = new char[] {'"', '\'', ';', '}', '{', '[', '('};

 /// <summary>
 /// Runs once before the first use of the class. It adds each keyword from the first _g896 list
 /// that _g896._g912 lacks; a word repeated in the source list is stored once because the set
 /// ignores duplicates.
 /// </summary>
 static _g398()
 {
foreach (string keyword in _g896.Copyright_LorriVik_g910)
{
  if (!_g896._g912.Contains(keyword))
    KeywordsToEscape.Add(keyword);
}
}

 //This method normalizes the lines of C# code before they are converted
 internal static string _g401(string code, out int lineCount, bool convertingFile, bool useFirstNextLineSearch, bool skipLimitCheck, string fileName)
 {
  // A static field is written here, so every conversion running through _g1176 sees the last value
  // set by any call.
  _g1176.Copyright_LorriVik_g1185 = convertingFile;
  // lineCount stays 0 whenever the method returns early with an empty string: after a failed limit
  // check, on cancellation, or when a statement is broken by a preprocessor directive.
  lineCount = 0;
  // The text is passed by reference, so this call may rewrite it before it is split into lines.
  Copyright_LorriVik_g1300.Copyright_LorriVik_g1305(ref code);

  var lines = new List<string>();
  lines.AddRange(_g1318._g1327(code)); //get lines in file

  // Computed once from the whole text and handed to _g1807 for every line, so a using directive
  // anywhere in the file affects all lines.
  bool usesNonGenericCollections = _g1308._g1314(code, "using System.Collections;") > -1;

  // Only a whole-file conversion that does not skip the limit check is stopped here, and it
  // returns an empty result instead of partial output.
  if (App._g12) {
    if (convertingFile && !skipLimitCheck && !App._g23(lines))
      return "";
  }

  // Both calls receive the list itself and may change it before the loop reads any line.
  Copyright_LorriVik_g1300._g1303(lines);
  _g409._g412(lines);

  StringBuilder output = new StringBuilder();
  string line = "";
  // Comment split off the current line; it is appended after the rewritten code and cleared so it
  // never leaks into the next line.
  string trailingComment = "";
  // Comment of a line whose code was held back to merge with a later line; it is joined onto that
  // later line's comment with " - ", e.g. own comment "b" and carried "a" give "b - a".
  string carriedComment = "";
  int index = -1;
  // Counts empty and all-null lines, which are subtracted from the list size to give lineCount.
  int blankLineCount = 0;
  // Shared with _g402, which pushes the indentation of each opened scope and pops on each close; a
  // remainder that starts with '}' is indented to its top entry.
  var indentStack = new Stack<string>();
  // While set, the line held in pendingLineStart is prefixed to the next non-blank code line
  // instead of being emitted.
  bool awaitingContinuation = false;
  string pendingLineStart = "";
  // True between a line that _g416._g424 and _g508._g516 both accept and the next line that is
  // exactly "}" or "};"; _g402 splits lines differently while it holds.
  bool inMemberList = false;
  // Number of remainders inserted by splitting that have not been reached yet; each is processed
  // without the verbatim and normalization steps, since it was already part of a normalized line.
  int splitLinesPending = 0;
  // Comment lines met while a continuation is pending; they are written after the merged line so
  // they never fall between its two halves.
  var deferredComments = new List<string>();

  // The bound is read on every pass because lines are inserted into the list during the loop.
  while (index < lines.Count - 1) {
    // Checked before every line, so a cancellation stops the conversion with an empty result
    // rather than partial output.
    if (!AppUI.Copyright_LorriVik_g1625 && App.Copyright_LorriVik_g15)
      return "";

    _g998._g1013();
    try {
      index++;
      // Starts at the current line; ExpandExpressionBody and _g557 advance it so several inserted
      // lines keep their order after the current one.
      int insertIndex = index;
      line = lines[index].TrimEnd('\r');
      // Lines absorbed into an earlier line by ConvertVerbatimStrings are skipped without output
      // and without counting as blank.
      if (line == "ignore")
        continue;

      // Drops the last character of a line that the _g1313 test matches against ";;", unless the
      // _g1318 test on the last position holds.
      if (_g1308._g1313(line, ";;") && !_g1318.Copyright_LorriVik_g1360(line, line.Length - 1))
        line = line.Substring(0, line.Length - 1);

      // Text after an embedded carriage return is inserted as the next line and gets its own pass;
      // only the part before it stays here.
      int carriageReturn = _g1308._g1316(line, '\r');
      if (carriageReturn > -1) {
        insertIndex++;
        lines.Insert(insertIndex, line.Substring(carriageReturn + 1));
        line = line.Substring(0, carriageReturn);
      }

      _g609.Copyright_LorriVik_g610(line, "CleanupPass", fileName, false);
      _g1697.Copyright_LorriVik_g1725(ref line);

      // A line is a split remainder only for the pass that reaches it, so the counter is spent one
      // per line.
      bool isSplitRemainder;
      if (splitLinesPending > 0) {
        splitLinesPending--;
        isSplitRemainder = true;
      }
      else
        isSplitRemainder = false;

      // In a comment line only the leading tabs are replaced by the indent unit, so tabs inside
      // the comment text are kept; code lines get the replacement through _g1347.
      if (_g1308._g1312(line.TrimStart(), "//")) {
        if (_g1308._g1314(line, "\t") > -1) {
          int indentLength = line.Length - line.TrimStart().Length;
          line = line.Substring(0, indentLength).Replace("\t", _g1697.Copyright_LorriVik_g1720) + line.Substring(indentLength);
        }
      }
      else
        _g1318._g1347(ref line, "\t", _g1697.Copyright_LorriVik_g1720, true, false, true);

      // When set, the line skips every later rewrite and is only written out.
      bool appendOnly = false;
      if (_g1308._g1316(line, '<') <= -1 || _g1308._g1316(line, '%') <= -1 || !_g1308._g1312(_g1308._g1309(line), "<%@WebHandler")) {
        trailingComment = "";
        if (_g1308._g1312(line.TrimStart(), "//")) {
          // The marker text is removed from the deferred comment before it is stored.
          if (awaitingContinuation) {
            deferredComments.Add(line.Replace("//Zentra continue code after comment", ""));
            continue;
          }
          appendOnly = true;
        }
        else if (!_g1308.Copyright_LorriVik_g1310(line.TrimStart(), '#')) {
          _g998._g1023 = line;
          _g1512._g1534(ref line, out trailingComment);
          if (carriedComment.Length > 0) {
            if (trailingComment.Length == 0)
              trailingComment = carriedComment;
            else
              trailingComment = trailingComment + " - " + carriedComment;
            carriedComment = "";
          }

          // Remainders skip the verbatim, modifier and spacing steps below, because those already
          // ran on the whole line before it was split.
          if (!isSplitRemainder) {
            bool joinedLines;
            ConvertVerbatimStrings(ref line, lines, index, out joinedLines);
            if (joinedLines) {
              if (_g1308._g1313(line, "*/")) {
                int blockCommentStart = _g1318._g1354(line, "/*", 0, false, true);
                if (blockCommentStart > -1) {
                  _g1318._g1346(ref line, line.Length - 2, 2, "");
                  _g1318._g1346(ref line, blockCommentStart, 2, "//");
                }
              }
              string joinedComment;
              // The joined text can hold its own trailing comment, which is split off again and
              // added to trailingComment.
              _g1512._g1534(ref line, out joinedComment);
              if (joinedComment.Length > 0)
                trailingComment += joinedComment;
            }

            // Completes a held statement: a pending "if (a &&" plus this line "b)" becomes "if (a
            // && b)". Blank lines met while waiting are skipped and leave the pending state
            // unchanged.
            if (awaitingContinuation) {
              if (line.Trim().Length == 0)
                continue;
              line = pendingLineStart + " " + line.Trim();
              awaitingContinuation = false;
              pendingLineStart = "";
            }

            // A line that is only "{;" keeps its indentation and becomes "{".
            if (line.Trim() == "{;")
              line = _g1318.Copyright_LorriVik_g1325(line) + "{";

            _g1318._g1347(ref line, "} ;", "};", true, true, true);
            // Swaps the pair of modifiers held in _g2012 and _g2028 so that _g2028 comes first;
            // ReorderModifiers then moves that two-word form as a single unit.
            _g1318._g1348(ref line, Copyright_LorriVik_g1975._g2012 + " " + Copyright_LorriVik_g1975._g2028, Copyright_LorriVik_g1975._g2028 + " " + Copyright_LorriVik_g1975._g2012, false, false, true);
            ReorderModifiers(ref line);
            _g1318._g1357(ref line);
            _g1318._g1348(ref line, Copyright_LorriVik_g1975._g2039 + " [", Copyright_LorriVik_g1975._g2039 + "[", false, false, true);
            _g1512._g1557(ref line);
            // Only a whole-file conversion asks _g1558; when it reports true, the line is written
            // out with no further rewriting.
            if (convertingFile && _g1512._g1558(ref line))
              appendOnly = true;
            else
              _g998._g1023 = line;
          }

          if (!appendOnly) {
            // A line holding only whitespace or only null characters is written as an empty line
            // and counted as blank; the null-only case is cleared to "" first.
            if (line.Trim().Length == 0) {
              blankLineCount++;
              appendOnly = true;
            }
            else if (line.Trim().Trim('\0').Length == 0) {
              line = "";
              blankLineCount++;
              appendOnly = true;
            }
          }

          if (!appendOnly) {
            // An initializer to an empty anonymous method is dropped: everything from the '=' that
            // _g1317 finds onward is replaced by ";", so "E = delegate{};" ends as "E;".
            if (_g416.Copyright_LorriVik_g425(line) && _g1308._g1313(_g1308._g1309(line), "=delegate{};")) {
              int equalsIndex = _g1308._g1317(line, '=');
              line = line.Substring(0, equalsIndex).TrimEnd() + ";";
            }

            string nextLine = "";
            int nextLineIndex;
            // The flag picks one of two next-code-line searches; the found line is trimmed and
            // stripped of its comment so _g402 judges only its code.
            if (useFirstNextLineSearch)
              nextLineIndex = _g1512._g1539(lines, index + 1);
            else
              nextLineIndex = _g1512.Copyright_LorriVik_g1540(lines, index + 1);
            if (nextLineIndex > -1) {
              nextLine = lines[nextLineIndex].Trim();
              string nextLineComment;
              _g1512._g1534(ref nextLine, out nextLineComment);
            }

            //an attribute on its own line followed by a gap is moved onto the next code line
            if (_g1308.Copyright_LorriVik_g1310(line.TrimStart(), '[') && _g1308._g1311(line.TrimEnd(), ']') && !_g1308._g1312(_g1308._g1309(line.TrimStart()), "[assembly")) {
              bool attributeMoved = false;
              bool gapFound = false;
              for (int following = index + 1; following < lines.Count; following++) {
                string followingLine = lines[following].Trim();
                if (followingLine.Length == 0 || _g1308._g1312(followingLine, "//"))
                  gapFound = true;
                else {
                  if (!gapFound)
                    break;
                  lines[following] = _g1318.Copyright_LorriVik_g1325(lines[following]) + line.Trim() + " " + followingLine;
                  attributeMoved = true;
                  break;
                }
              }
              if (attributeMoved)
                continue;
            }

            //anonymous methods are rewritten as lambdas
            int delegateIndex = -1;
            // Each match of the keyword in _g1989 is rewritten. When "(" follows, " =>" is
            // inserted after the matching ")" before the keyword is removed, since removing it
            // first would shift closeParen. A following "{" turns the keyword into "() =>". When
            // the keyword ends the line, the next code line must start with "{".
            while ((delegateIndex = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g1989, delegateIndex + 1, false, true)) > -1) {
              int afterKeyword = delegateIndex + Copyright_LorriVik_g1975._g1989.Length;
              if (afterKeyword < line.Length) {
                char nextChar = _g1318._g1368(line, afterKeyword);
                if (nextChar == '(') {
                  int openParen = _g1308._g1316(line, '(', afterKeyword);
                  int closeParen = _g102._g107(line, openParen, _g101.Round);
                  if (closeParen > -1) {
                    line = line.Insert(closeParen + 1, " =>");
                    line = line.Remove(delegateIndex, Copyright_LorriVik_g1975._g1989.Length);
                  }
                }
                else if (nextChar == '{')
                  _g1318._g1346(ref line, delegateIndex, Copyright_LorriVik_g1975._g1989.Length, "() =>");
              }
              else {
                int followingIndex = _g1512.Copyright_LorriVik_g1540(lines, index + 1);
                if (followingIndex > -1 && _g1308.Copyright_LorriVik_g1310(lines[followingIndex].TrimStart(), '{'))
                  _g1318._g1346(ref line, delegateIndex, Copyright_LorriVik_g1975._g1989.Length, "() =>");
              }
            }

            bool incomplete; int splitIndex; int unclosedBrace;
            // Reports whether the line must be split, continues on the next line, or leaves a
            // brace unclosed; it also keeps indentStack in step with the braces.
            _g402(ref line, nextLine, indentStack, inMemberList, out incomplete, out splitIndex, out unclosedBrace);
            // When _g508._g511 accepts the unclosed brace it may advance index by reference; the
            // current line is then not written, and its comment is carried to the next written
            // line.
            if (incomplete && unclosedBrace > -1 && _g508._g511(line, lines, ref index, unclosedBrace)) {
              if (trailingComment.Length > 0) {
                carriedComment = trailingComment;
                trailingComment = "";
              }
              continue;
            }

            // splitIndex is the last character of the first part, so a split at the final
            // character changes nothing.
            if (splitIndex > -1) {
              if (splitIndex < line.Length - 1) {
                splitLinesPending++;
                string remainder = line.Substring(splitIndex + 1).TrimStart();
                // A remainder of only ";" after a line starting with the keyword in _g2051 stays
                // attached, and the pending count is undone.
                if (remainder.TrimEnd() == ";" && _g1318.Copyright_LorriVik_g1330(line.TrimStart(), Copyright_LorriVik_g1975._g2051, false, true))
                  splitLinesPending--;
                else {
                  line = line.Substring(0, splitIndex + 1).TrimEnd();
                  bool indentRemainder;
                  bool outdentRemainder = false;
                  bool closesScope = false;
                  // The first matching rule sets the remainder's indentation. For "if (x) y();",
                  // split after ")", none of the earlier cases match, so "y();" goes one unit
                  // deeper. A remainder starting with "}" takes the indentation on top of
                  // indentStack instead.
                  if (_g1308.Copyright_LorriVik_g1310(remainder, '}')) {
                    closesScope = true;
                    indentRemainder = false;
                  }
                  else if (_g1308._g1311(line, '{'))
                    indentRemainder = true;
                  else if (_g1308.Copyright_LorriVik_g1310(remainder, '{'))
                    indentRemainder = false;
                  else if (_g1308._g1311(line, '}'))
                    indentRemainder = false;
                  else if (_g1308._g1312(remainder.TrimStart(), Copyright_LorriVik_g1975._g1982 + " ") || _g1308._g1312(remainder.TrimStart(), Copyright_LorriVik_g1975._g1988 + ":")) {
                    outdentRemainder = true;
                    indentRemainder = false;
                  }
                  else if (_g1308._g1312(remainder.TrimStart(), Copyright_LorriVik_g1975._g1992 + " ") || remainder.Trim() == Copyright_LorriVik_g1975._g1992) {
                    outdentRemainder = true;
                    indentRemainder = false;
                  }
                  else if (_g1308._g1311(line, ';'))
                    indentRemainder = false;
                  else if (_g1308._g1311(line, ':')) {
                    if (_g1308._g1312(line.TrimStart(), Copyright_LorriVik_g1975._g1982 + " ") || _g1308._g1312(line.TrimStart(), Copyright_LorriVik_g1975._g1988))
                      indentRemainder = true;
                    else
                      indentRemainder = false;
                  }
                  else
                    indentRemainder = true;

                  // After a line that _g416._g446 accepts, a remainder that would keep the same
                  // indentation is moved out one unit instead.
                  if (!indentRemainder && !outdentRemainder && index > 0 && _g416._g446(lines[index - 1]))
                    outdentRemainder = true;

                  // The comment follows the last part of the split, so it stays at the end of the
                  // original statement.
                  if (trailingComment.Length > 0) {
                    remainder = remainder + " //" + trailingComment;
                    trailingComment = "";
                  }

                  if (closesScope && indentStack.Count > 0)
                    lines.Insert(index + 1, indentStack.Peek() + remainder);
                  else if (outdentRemainder) {
                    // One indent unit is removed from the current line's indentation; if there is
                    // at most one unit, the remainder starts at column zero.
                    string indent = _g1318.Copyright_LorriVik_g1325(line);
                    if (indent.Length > _g1697.Copyright_LorriVik_g1720.Length)
                      _g1318._g1383(ref indent, _g1697.Copyright_LorriVik_g1720.Length);
                    else
                      indent = "";
                    lines.Insert(index + 1, indent + remainder);
                  }
                  else
                    lines.Insert(index + 1, _g1318.Copyright_LorriVik_g1325(line) + (indentRemainder ? _g1697.Copyright_LorriVik_g1720 : "") + remainder);
                }
              }
            }
            else if (lines.Count > index + 1 && nextLine.Length > 0) {
              if (incomplete) {
                bool attributeBeforeDirective = false;
                // A gap between this line and the next code line is checked for an #if, #elif,
                // #else or #endif. An incomplete statement broken by one of these cannot be
                // merged, so _g1264._g1271 is told and the whole conversion returns an empty
                // result. A line that is exactly one closed attribute is exempt.
                if (nextLineIndex > index + 1) {
                  int directiveIndex = _g1512._g1537(lines, index + 1);
                  string directive = _g1308._g1309(lines[directiveIndex]);
                  if (_g1308.Copyright_LorriVik_g1310(directive, '#')) {
                    if (_g1308._g1312(directive, "#if") || _g1308._g1312(directive, "#elif") || _g1308._g1312(directive, "#else") || _g1308._g1312(directive, "#endif")) {
                      if (_g1308.Copyright_LorriVik_g1310(line.TrimStart(), '[')) {
                        int openBracket = _g1308._g1316(line, '[');
                        int closeBracket = _g102._g107(line, openBracket, _g101.Square);
                        if (closeBracket == line.Length - 1)
                          attributeBeforeDirective = true;
                      }
                      if (!attributeBeforeDirective) {
                        _g1264._g1271(line.TrimStart(), fileName);
                        return "";
                      }
                    }
                  }
                }
                if (!attributeBeforeDirective) {
                  // The line is held back and merged into the next code line at the top of a later
                  // pass; its comment goes with it.
                  awaitingContinuation = true;
                  pendingLineStart = line;
                  if (trailingComment.Length > 0) {
                    carriedComment = trailingComment;
                    trailingComment = "";
                  }
                  // Called here as it is before every written line, since this pass ends without
                  // writing anything.
                  _g998._g1014(output);
                  continue;
                }
              }
              else {
                awaitingContinuation = false;
                pendingLineStart = "";
              }
            }

            _g1512._g1521(ref line);
            // Only an exact "}" or "};" line ends the member list, so a closing brace followed by
            // other code does not.
            if (inMemberList) {
              if (line.Trim() == "}" || line.Trim() == "};")
                inMemberList = false;
            }
            else if (_g416._g424(line) && _g508._g516(line, lines, index))
              inMemberList = true;
            _g998._g1023 = line;
          }
        }

        // Lines made only of a brace skip both the directive handling and the rewrites below.
        if (!appendOnly && line.Trim() != "{" && line.Trim() != "}") {
          if (_g1308.Copyright_LorriVik_g1310(line.TrimStart(), '#')) {
            _g1512._g1534(ref line, out trailingComment);
            bool handled;
            // Either call may consume the directive line entirely, in which case it is dropped
            // from the output; otherwise _g1803 rewrites it, and a result that becomes empty is
            // dropped too.
            _g508._g553(line, lines, index, out handled);
            if (handled)
              continue;
            _g508._g554(line, lines, index, out handled);
            if (handled)
              continue;
            _g1787._g1803(ref line);
            if (line.Length == 0)
              continue;
          }
          else {
            // Expansion runs first and inserts the new body lines after the current line, so those
            // lines get their own passes and rewrites later.
            ExpandExpressionBody(ref line, lines, index, ref insertIndex);
            ConvertIndexInitializers(ref line);
            EscapeKeywords(ref line);
            _g508._g557(ref line, lines, ref insertIndex);

            //spacing around comparisons
            if (_g1308._g1316(line, '=') > -1) {
              foreach (string value in new string[] {"true", "false", "null"}) {
                foreach (string op in new string[] {"==", "!="}) {
                  string spaced = " " + op + " " + value;
                  _g1318._g1347(ref line, op + value, spaced, true, true, true);
                  _g1318._g1347(ref line, "  " + op + " " + value, spaced, true, true, true);
                  _g1318._g1347(ref line, " " + op + value, spaced, true, true, true);
                }
              }
              foreach (string property in new string[] {"Count", "Length"}) {
                foreach (string op in new string[] {"==", "!="}) {
                  string spaced = property + " " + op + " 0";
                  _g1318._g1347(ref line, property + op + "0", spaced, true, true, true);
                  _g1318._g1347(ref line, property + " " + op + "0", spaced, true, true, true);
                  _g1318._g1347(ref line, property + op + " 0", spaced, true, true, true);
                }
              }
            }
            // Count and Length greater-than-zero tests are spaced the same way: "Length>0" becomes
            // "Length > 0".
            if (_g1308._g1316(line, '>') > -1) {
              foreach (string property in new string[] {"Count", "Length"}) {
                string spaced = property + " > 0";
                _g1318._g1347(ref line, property + ">0", spaced, true, true, true);
                _g1318._g1347(ref line, property + " >0", spaced, true, true, true);
                _g1318._g1347(ref line, property + "> 0", spaced, true, true, true);
              }
            }

            _g1787._g1807(ref line, usesNonGenericCollections);
            if (_g1308._g1314(line, Copyright_LorriVik_g1975._g2021) > -1) {
              foreach (string symbol in OperatorSymbols)
                _g1318._g1347(ref line, Copyright_LorriVik_g1975._g2021 + symbol, Copyright_LorriVik_g1975._g2021 + " " + symbol, false, false, true);
            }
            ConvertNullableShorthand(ref line);
            _g1787._g1814(ref line);
            ConvertNullConditionals(ref line);
            // A space before the final semicolon is removed, e.g. "return x ;" becomes "return
            // x;". A line that is only a semicolon keeps its form.
            if (_g1308._g1313(line, " ;") && line.Trim() != ";")
              line = line.Substring(0, line.Length - 2) + ";";
            _g638._g689(ref line);
          }
        }
      }

      // Lines are joined with the separator in _g1318._g1323, and the first written line has no
      // separator before it.
      _g998._g1014(output);
      if (output.Length == 0)
        output.Append(line);
      else
        output.Append(_g1318._g1323 + line);

      if (trailingComment.Length > 0) {
        output.Append(" //" + trailingComment);
        trailingComment = "";
      }

      // Comments deferred during a continuation come out after the merged line, each on its own
      // line.
      if (deferredComments.Count > 0) {
        foreach (string deferred in deferredComments)
          output.Append(_g1318._g1323 + deferred);
        deferredComments.Clear();
      }
    }
    catch {
      _g998._g1011 = false;
      _g998.Copyright_LorriVik_g1020(output, _g992.ToDo, "The following line could not be converted:");
      output.Append(_g1318._g1323 + _g998._g1023);
    }
  }

  // The list includes inserted lines and lines overwritten with "ignore", so for example 12 list
  // entries with 3 blanks give 9.
  lineCount = lines.Count - blankLineCount;
  return output.ToString();
 }

 #region Supporting Methods

 /// <summary>
 /// Each dictionary type name is searched after the keyword in _g2017 and a space. For instance,
 /// with that keyword as "new", "new Dictionary&lt;int,string&gt; { [1]=\"a\" }" becomes "{ { 1,
 /// \"a\" } }", using as key the text _g102._g103 takes from the brackets. Lines lacking any of
 /// '&lt;', '[' or '{' return at once.
 /// </summary>
 private static void ConvertIndexInitializers(ref string line)
 {
  //This method rewrites index initializers of new dictionaries ("[key] = value") as "{ key, value }"
  if (line.IndexOf('<') == -1 || line.IndexOf('[') == - 1 || line.IndexOf('{') == -1) return;

  int newIndex; int afterTypeName; int genericEnd; int braceOpen; int parenOpen; int parenClose; int braceClose;
  string initializer; string[] entries; string rewritten; bool changed; int entryIndex; string entry; int keyEnd; int equalsIndex; string key; string value;
  foreach (string typeName in DictionaryTypeNames) {
    newIndex = -1;
    while ((newIndex = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2017 + " " + typeName, newIndex + 1, false, true)) > -1) {
      // The character right after the type name must open a type argument list, so only generic
      // spellings are rewritten.
      afterTypeName = newIndex + Copyright_LorriVik_g1975._g2017.Length + 1 + typeName.Length;
      if (afterTypeName < line.Length && _g1318._g1368(line, afterTypeName) == '<') {
        genericEnd = line.IndexOf('<', newIndex);
        genericEnd = _g102._g119(line, genericEnd);
        // An unbalanced type argument list, or one that ends the line, stops all further rewriting
        // of this line.
        if (genericEnd == -1) return;
        if (genericEnd + 1 == line.Length) return;

        // Optional constructor arguments may sit between the type and the initializer, but a "{"
        // must follow next; otherwise this match is skipped and the search continues.
        braceOpen = -1;
        if (_g1318._g1368(line, genericEnd + 1) == '(') {
          parenOpen = line.IndexOf('(', genericEnd + 1);
          parenClose = _g102._g107(line, parenOpen, _g101.Round);
          if (parenClose == -1) return;
          if (parenClose + 1 >= line.Length || _g1318._g1368(line, parenClose + 1) != '{')
            continue;
          braceOpen = line.IndexOf('{', parenClose + 1);
        }
        else {
          if (_g1318._g1368(line, genericEnd + 1) != '{')
            continue;
          braceOpen = line.IndexOf('{', genericEnd + 1);
        }
        braceClose = _g102._g107(line, braceOpen, _g101.Curly);
        if (braceClose == -1) return;
        initializer = _g102._g103(line, braceOpen, braceClose).Trim();

        if (initializer.Length > 0) {
          entries = _g1318._g1352(initializer, ',');
          rewritten = "";
          changed = false;

          for (entryIndex = 0; entryIndex < entries.Length; entryIndex++) {
            if (entryIndex != 0)
              rewritten += ", ";

            entry = entries[entryIndex].Trim();
            // An entry is rewritten only when it starts with a bracketed key directly followed by
            // "="; all other entries are kept as written, so mixed lists keep their plain entries.
            if (entry.StartsWith("[")) {
              keyEnd = _g102._g107(entry, 0, _g101.Square);
              if (keyEnd > -1) {
                if (_g1318._g1368(entry, keyEnd + 1) == '=') {
                  equalsIndex = _g1308._g1316(entry, '=', keyEnd + 1);
                  changed = true;
                  key = _g102._g103(entry, 0, keyEnd).Trim();
                  value = entry.Substring(equalsIndex + 1).TrimStart();
                  rewritten += "{ " + key + ", " + value + " }";
                }
                else rewritten += entry;
              }
              else rewritten += entry;
            }
            else rewritten += entry;
          }

          // The text between the braces is replaced only when at least one entry changed, which
          // leaves the spacing of untouched initializers alone.
          if (changed == true)
            _g1318._g1346(ref line, braceOpen + 1, braceClose - braceOpen - 1, rewritten);
        }
      }
    }
  }
 }

 private static void ExpandExpressionBody(ref string line, List<string> lines, int lineIndex, ref int insertIndex)
 {
  //This method turns expression-bodied members into block bodies on the following lines
  int arrowIndex = _g1318.Copyright_LorriVik_g1355(line, "=>", 0, false, true);
  // Returns when no arrow is found or it sits at the very start of the line.
  if (arrowIndex - 1 <= 0) return;
  int closeParen = _g1308._g1317(line, ')', arrowIndex - 1);
  // Treated as a method when the arrow follows a ")" directly, or when the text after the last ")"
  // before it starts with the keyword in _g2050.
  if (_g1318.Copyright_LorriVik_g1370(line, arrowIndex - 1) == ')' || (closeParen > -1 && line.Substring(closeParen + 1).TrimStart().StartsWith(Copyright_LorriVik_g1975.Copyright_LorriVik_g2050))) {
    int openParen = _g102._g108(line, closeParen, _g101.Round);
    if (openParen > 0) {
      char beforeParen = _g1318.Copyright_LorriVik_g1370(line, openParen - 1);
      // The character before the "(" must belong to a name or be ">", or _g416._g434 must accept
      // the line; a prefix that is just the keyword in _g2033, or that ends in "async", is left as
      // it is.
      if ((Copyright_LorriVik_g885._g887(beforeParen) || beforeParen == '>' || _g416._g434(line)) && (line.Substring(0, openParen).Trim() != Copyright_LorriVik_g1975._g2033 && !line.Substring(0, openParen).TrimEnd().EndsWith("async"))) {
        string body = line.Substring(arrowIndex + "=>".Length);
        line = line.Substring(0, arrowIndex).TrimEnd();

        string lineIndent = _g1318.Copyright_LorriVik_g1325(line);

        bool returnsValue = _g416._g433(line);

        insertIndex++;
        lines.Insert(insertIndex, lineIndent + "{");
        insertIndex++;

        if (returnsValue)
          lines.Insert(insertIndex, lineIndent + _g1697.Copyright_LorriVik_g1720 + Copyright_LorriVik_g1975._g2033 + " " + body.TrimStart());
        else
          lines.Insert(insertIndex, lineIndent + _g1697.Copyright_LorriVik_g1720 + body.TrimStart());

        insertIndex++;
        lines.Insert(insertIndex, lineIndent + "}");
        return;
      }
    }
  }
  else {
    // With no "=" or "(" before the arrow, the declaration looks like a property. A declaration
    // ending with the keyword in _g2005 gets a body that returns the expression; one ending with
    // the keyword in _g2035 gets the expression as a plain statement.
    string declaration = line.Substring(0, arrowIndex).TrimEnd();
    if (declaration.IndexOfAny(new char[] {'=', '('}) == -1) {
      if (_g1318._g1331(declaration, Copyright_LorriVik_g1975.Copyright_LorriVik_g2005, false, true)) {
        string body = line.Substring(arrowIndex + "=>".Length);
        line = line.Substring(0, arrowIndex).TrimEnd();

        string lineIndent = _g1318.Copyright_LorriVik_g1325(line);

        insertIndex++;
        lines.Insert(insertIndex, lineIndent + "{");
        insertIndex++;
        lines.Insert(insertIndex, lineIndent + _g1697.Copyright_LorriVik_g1720 + Copyright_LorriVik_g1975._g2033 + " " + body.TrimStart());
        insertIndex++;
        lines.Insert(insertIndex, lineIndent + "}");
        return;
      }
      if (_g1318._g1331(declaration, Copyright_LorriVik_g1975.Copyright_LorriVik_g2035, false, true)) {
        string body = line.Substring(arrowIndex + "=>".Length);
        line = line.Substring(0, arrowIndex).TrimEnd();

        string lineIndent = _g1318.Copyright_LorriVik_g1325(line);

        insertIndex++;
        lines.Insert(insertIndex, lineIndent + "{");
        insertIndex++;
        lines.Insert(insertIndex, lineIndent + _g1697.Copyright_LorriVik_g1720 + body.TrimStart());
        insertIndex++;
        lines.Insert(insertIndex, lineIndent + "}");
        return;
      }

      // A declaration that _g416._g419 classifies as a file-level declaration gets two nested
      // blocks: the _g2005 keyword line at one unit, its own braces, and the return of the
      // expression at two units.
      if (_g416._g419(declaration + ";", _g508._g516(line, lines, lineIndex), "") == Copyright_LorriVik_g415.FileLevelDeclaration) {
        string body = line.Substring(arrowIndex + "=>".Length);
        line = line.Substring(0, arrowIndex).TrimEnd();

        string lineIndent = _g1318.Copyright_LorriVik_g1325(line);

        insertIndex++;
        lines.Insert(insertIndex, lineIndent + "{");
        insertIndex++;
        lines.Insert(insertIndex, lineIndent + _g1697.Copyright_LorriVik_g1720 + Copyright_LorriVik_g1975.Copyright_LorriVik_g2005);
        insertIndex++;
        lines.Insert(insertIndex, lineIndent + _g1697.Copyright_LorriVik_g1720 + "{");
        insertIndex++;
        lines.Insert(insertIndex, lineIndent + _g1697.Copyright_LorriVik_g1720 + _g1697.Copyright_LorriVik_g1720 + Copyright_LorriVik_g1975._g2033 + " " + body.TrimStart());
        insertIndex++;
        lines.Insert(insertIndex, lineIndent + _g1697.Copyright_LorriVik_g1720 + "}");
        insertIndex++;
        lines.Insert(insertIndex, lineIndent + "}");
      }
    }
  }
 }

 private static void EscapeKeywords(ref string line)
 {
  foreach (string keyword in KeywordsToEscape) {
    // "partial" is never prefixed, even when it is in the set.
    if (keyword == "partial")
      continue;
    _g1318._g1347(ref line, keyword, "@" + keyword, true, false, true);
  }
 }

 private static void ConvertNullConditionals(ref string line)
 {
  //This method rewrites null-conditional member and element access as conditional expressions
  int questionIndex = -1;
  // Each '?' found by _g1354 is checked, and a '?' at the very end of the line stops the method.
  while ((questionIndex = _g1318._g1354(line, '?', questionIndex + 1)) > -1) {
    if (questionIndex + 1 > line.Length - 1)
      return;

    if (line[questionIndex + 1] == '.' || line[questionIndex + 1] == '[') { //if null-conditional operator
      // FindNullConditionalEnd returns the last character of the access chain. For "x =
      // a?.B(1).C;" it returns 12, the 'C'.
      int chainEnd = FindNullConditionalEnd(line, questionIndex);
      if (chainEnd > -1) {
        // The expression before the '?' is taken by _g1547; if none can be found, the whole line
        // is left unchanged.
        string target = _g1512._g1547(line, questionIndex, _g1511.None);
        if (target.Length == 0) return;

        int targetStart = _g1308.Copyright_LorriVik_g1315(line, target, questionIndex);

        // Removing the '?' shifts the end of the chain one place left. In the example, the line
        // becomes "x = a.B(1).C;", targetStart is 4, length 1 + 11 - 4 = 8, and the expression is
        // "a.B(1).C".
        line = line.Remove(questionIndex, 1); //remove '?'
        chainEnd--;

        int length = 1 + chainEnd - targetStart;
        string expression = line.Substring(targetStart, length);

        // A target that comes right after ")" is wrapped in parentheses so the new conditional
        // stays a single operand of what precedes it.
        bool wrapInParens = targetStart > 0 && _g1318.Copyright_LorriVik_g1370(line, targetStart - 1) == ')';

        // When the chain holds another '?', the remaining access is parenthesized and rewritten on
        // a later pass. The example becomes "x = a == N ? N : a.B(1).C;", with N being the value
        // of _g2052. The inserted " ? " is followed by a space, so it is not taken as another
        // null-conditional.
        if (expression.IndexOf('?') > -1) { //if the chain holds further null-conditionals
          _g1318._g1346(ref line, targetStart, length, (wrapInParens ? "(" : "") + target + " == " + Copyright_LorriVik_g1975._g2052 + " ? " + Copyright_LorriVik_g1975._g2052 + " : (" + expression + ")" + (wrapInParens ? ")" : ""));
        }
        else {
          _g1318._g1346(ref line, targetStart, length, (wrapInParens ? "(" : "") + target + " == " + Copyright_LorriVik_g1975._g2052 + " ? " + Copyright_LorriVik_g1975._g2052 + " : " + expression + (wrapInParens ? ")" : ""));
        }
      }
    }
  }
 }

 /// <summary>
 /// Walks forward over members, type arguments, call arguments, indexers and further '?' marks. It
 /// returns the last position that completed a step, or the end of the line if the chain reaches
 /// it.
 /// </summary>
 private static int FindNullConditionalEnd(string line, int questionIndex)
 {
  int position = questionIndex, lastEnd = questionIndex;
  char next = _g1318._g1368(line, questionIndex + 1);

  while (true) {
    if (next == '.') {
      int dotIndex = _g1308._g1316(line, next, position + 1);
      // The dot is followed by the first word found by _g894; when that word is empty the chain
      // stops before the dot.
      string member = Copyright_LorriVik_g885._g894(line.Substring(dotIndex + 1));
      if (member.Length == 0) //if no valid identifier
        return lastEnd;

      position = dotIndex + member.Length;
      if (position == line.Length - 1) return position;
      lastEnd = position;
      next = _g1318._g1368(line, position + 1); //move on to next character

      if (next == '<') {
        int angleOpen = _g1308._g1316(line, next, position + 1);
        int angleClose = _g102._g119(line, angleOpen);
        if (angleClose == -1) return position;

        position = angleClose;
        if (position == line.Length - 1) return position;
        lastEnd = angleClose;
        next = _g1318._g1368(line, angleClose + 1); //move on to next character
      }

      if (next == '(') {
        int parenOpen = _g1308._g1316(line, next, position + 1);
        int parenClose = _g102._g107(line, parenOpen, _g101.Round);
        if (parenClose == -1) return position;

        position = parenClose;
        if (position == line.Length - 1) return position;
        lastEnd = parenClose;
        next = _g1318._g1368(line, parenClose + 1); //move on to next character
      }
    }
    else if (next == '[') {
      int bracketOpen = _g1308._g1316(line, next, position + 1);
      int bracketClose = _g102._g107(line, bracketOpen, _g101.Square);
      if (bracketClose == -1) return position;

      position = bracketClose;
      if (position == line.Length - 1) return position;
      lastEnd = bracketClose;
      next = _g1318._g1368(line, bracketClose + 1); //move on to next character
    }
    else if (next == '?') {
      position = _g1308._g1316(line, next, position + 1);
      if (position == line.Length - 1) return position;
      lastEnd = position;
      next = _g1318._g1368(line, position + 1);
    }
    else break;
  }

  return lastEnd;
 }

 /// <summary>
 /// Each "T?" use is rewritten as "Nullable&lt;T&gt;", e.g. "int? x = null;" becomes
 /// "Nullable&lt;int&gt; x = null;". Because the replacement covers the whole line, every "int?" or
 /// "int ?" on it changes at once.
 /// </summary>
 private static void ConvertNullableShorthand(ref string line)
 {
  //This method rewrites the nullable type shorthand ("T?") as Nullable<T>
  int questionIndex = -1;
  while ((questionIndex = _g1318._g1354(line, '?', questionIndex + 1)) > -1) {
    if (questionIndex + 1 < line.Length) {
      // "??" is skipped as a pair, and "?." is left for ConvertNullConditionals.
      if (line[questionIndex + 1] == '?') {
        questionIndex++;
        continue;
      }
      else if (line[questionIndex + 1] == '.')
        continue;
      else if (line[questionIndex + 1] == '[' && questionIndex + 2 < line.Length) {
        char afterBracket = _g1318._g1368(line, questionIndex + 2);
        if (afterBracket != ']' && afterBracket != ',') {
          string target = _g1512._g1547(line, questionIndex, _g1511.None).Trim();
          if (target.Length > 0 && !_g1318.Copyright_LorriVik_g1330(target, Copyright_LorriVik_g1975.Copyright_LorriVik_g2055, false, true))
            continue;
        }
      }
    }

    // A ':' at the same parenthesis depth marks a conditional expression. Such a '?' is skipped
    // when whitespace precedes it, or when the line begins with the _g2033 keyword or the text
    // before '?' fails the _g889 check, unless _g533 finds that the operand starts with the _g2017
    // keyword.
    int colonIndex = _g1318._g1354(line, ":", questionIndex, true, true);
    if (colonIndex > -1) {
      while (_g102.Copyright_LorriVik_g110(line, questionIndex, _g101.Round) != _g102.Copyright_LorriVik_g110(line, colonIndex, _g101.Round)) {
        colonIndex = _g1318._g1354(line, ":", colonIndex + 1, true, true);
        if (colonIndex == -1) break;
      }

      if (colonIndex > -1) {
        if (questionIndex - 1 > -1 && Char.IsWhiteSpace(line[questionIndex - 1]))
          continue;
        if (_g1318.Copyright_LorriVik_g1330(line.TrimStart(), Copyright_LorriVik_g1975._g2033 + " ", false, _g1824._g1828 != _g1683.VBCode) || !Copyright_LorriVik_g885._g889(_g1308._g1309(line.Substring(0, questionIndex)))) {
          int expressionStart;
          _g508._g533(line, questionIndex, out expressionStart);
          if (!_g1318.Copyright_LorriVik_g1330(line.Substring(expressionStart).TrimStart(), Copyright_LorriVik_g1975._g2017 + " ", false, _g1824._g1828 != _g1683.VBCode))
            continue;
        }
      }
    }

    // The type name is taken by _g891 from the text before the '?'; when it is empty, nothing is
    // replaced.
    string typeName = Copyright_LorriVik_g885._g891(line.Substring(0, questionIndex));
    if (typeName.Length > 0) {
      _g1318._g1347(ref line, typeName + "?", "Nullable<" + typeName + ">", false, false, true);
      _g1318._g1347(ref line, typeName + " ?", "Nullable<" + typeName + ">", false, false, true);
    }
  }
 }

 private static void ReorderModifiers(ref string line)
 {
  //in order to place the access modifier in the correct location for C#
  string[] accessModifiers = new string[] {Copyright_LorriVik_g1975._g2026, Copyright_LorriVik_g1975._g2029, Copyright_LorriVik_g1975._g2028 + " " + Copyright_LorriVik_g1975._g2012, Copyright_LorriVik_g1975._g2028, Copyright_LorriVik_g1975._g2012};
  string[] otherModifiers = new string[] {Copyright_LorriVik_g1975._g2036, Copyright_LorriVik_g1975._g2034, Copyright_LorriVik_g1975._g1976, Copyright_LorriVik_g1975._g2048, Copyright_LorriVik_g1975._g2023, Copyright_LorriVik_g1975._g2017};

  bool changed = true;

  string previous = line;
  // Each pass moves every other modifier found directly before an access modifier to after it;
  // passes repeat until the line stops changing. For "K1 K2 A" the first pass gives "K1 A K2" and
  // the next "A K1 K2".
  while (changed) {
    //This method reorders some modifiers into preferred C# standards
    for (int accessIndex = 0; accessIndex < accessModifiers.Length; accessIndex++) {
      for (int otherIndex = 0; otherIndex < otherModifiers.Length; otherIndex++)
        _g1318._g1348(ref line, otherModifiers[otherIndex] + " " + accessModifiers[accessIndex], accessModifiers[accessIndex] + " " + otherModifiers[otherIndex], false, false, true);
    }

    if (line != previous) {
      changed = true;
      previous = line;
    }
    else
      changed = false;
  }
 }

 #endregion

 #region Helper Methods

 // Determines whether the line opens or closes a scope, ends a declaration, or continues on the next line.
 // The indent stack holds the indentation of the open scopes. When the line holds more than one statement,
 // splitIndex receives the position after which the line is split. incomplete is set when the line
 // continues on the next line, and unclosedBrace receives the position of a brace not closed on the line.
 internal static void _g402(ref string line, string nextLine, Stack<string> indentStack, bool inMemberList, out bool incomplete, out int splitIndex, out int unclosedBrace)
 {
  // All outputs are reset first, so every early return reports a complete, unsplit line unless a
  // branch says otherwise.
  incomplete = false;
  splitIndex = -1;
  unclosedBrace = -1;
  string trimmed = line.TrimStart();

  // A line starting with a string literal is left as it is.
  if (trimmed.StartsWith("\"")) //if string
    return;
  else if (trimmed == "{") {
    //if scope
    indentStack.Push(_g1318.Copyright_LorriVik_g1325(line));
    return;
  }
  else if (trimmed == "}") {
    //if scope is closing
    if (indentStack.Count > 0)
      indentStack.Pop();

    // A "}" followed by a line starting with "=" means the statement continues there.
    if (nextLine.StartsWith("="))
      incomplete = true;

    return;
  }
  else if (trimmed == "};") {
    //if scope is closing
    if (indentStack.Count > 0)
      indentStack.Pop();

    return;
  }
  else if (trimmed.StartsWith("{")) {
    //if code block
    indentStack.Push(_g1318.Copyright_LorriVik_g1325(line));
    // A line starting with "{" and holding more text is split right after the brace, e.g. "{ a();"
    // becomes "{" and "a();".
    splitIndex = line.IndexOf('{');
    return;
  }
  else if (trimmed.StartsWith("};")) {
    if (indentStack.Count > 0)
      indentStack.Pop();

    // For "}; x();" the split falls on the semicolon, so "};" stays and "x();" moves down.
    splitIndex = line.IndexOf('}') + 1;
    return;
  }
  else if (trimmed.StartsWith("}")) {
    //if scope is closing
    if (indentStack.Count > 0)
      indentStack.Pop();

    // "}while" and "}=" forms fall through to the general scan; any other text after a leading "}"
    // is split off after the brace.
    if (_g1308._g1312(_g1308._g1309(line), "}while") == false && _g1308._g1312(_g1308._g1309(line), "}=") == false) {
      splitIndex = line.IndexOf('}');
      return;
    }
  }

  int closeBrace;
  // Inside a member list, a "}" splits so the brace starts the remainder, a line ending with ","
  // counts as complete unless it starts with "[" and the _g110 test on the comma fails, and a line
  // before a "}" line counts as complete.
  if (inMemberList) {
    closeBrace = _g1318._g1354(line, '}', 0);
    if (closeBrace > -1) {
      splitIndex = closeBrace - 1;
      return;
    }
    else if (trimmed.EndsWith(",")) {
      if (trimmed.StartsWith("[") == false || _g102.Copyright_LorriVik_g110(trimmed, trimmed.Length - 1, _g101.Square) == false)
        return;
    }
    else if (nextLine.StartsWith("}"))
      return;
  }

  //Check the first word on the line
  int keywordLength = 0;
  bool hasCondition = false;
  // The first word selects the case: some keywords split right after themselves, condition
  // keywords split after their parenthesized condition, and a line starting with _g1982 or a
  // simple label splits after the colon.
  string firstWord = Copyright_LorriVik_g885._g894(trimmed);

  if (firstWord == Copyright_LorriVik_g1975.Copyright_LorriVik_g1990)
    keywordLength = Copyright_LorriVik_g1975.Copyright_LorriVik_g1990.Length;
  else if (firstWord == Copyright_LorriVik_g1975._g2042)
    keywordLength = Copyright_LorriVik_g1975._g2042.Length;
  else if (firstWord == Copyright_LorriVik_g1975._g1999)
    keywordLength = Copyright_LorriVik_g1975._g1999.Length;
  else if (firstWord == Copyright_LorriVik_g1975._g1992) {
    // The _g1992 keyword followed by the _g2007 keyword is handled as a condition; on its own it
    // splits after itself.
    if (_g1318.Copyright_LorriVik_g1330(trimmed.Substring(Copyright_LorriVik_g1975._g1992.Length).TrimStart(), Copyright_LorriVik_g1975._g2007, false, true))
      hasCondition = true;
    else
      keywordLength = Copyright_LorriVik_g1975._g1992.Length;
  }
  else if (firstWord == Copyright_LorriVik_g1975._g1983) {
    // The _g1983 keyword counts as a condition when "(" follows it directly, or when it is the
    // whole line and the next line starts with "(".
    int afterKeyword = _g1308._g1314(line, Copyright_LorriVik_g1975._g1983) + Copyright_LorriVik_g1975._g1983.Length;
    if (_g1318._g1368(line, afterKeyword) == '(')
      hasCondition = true;
    else if (trimmed == Copyright_LorriVik_g1975._g1983 && nextLine.StartsWith("("))
      hasCondition = true;
  }
  else if (firstWord == Copyright_LorriVik_g1975._g2007 || firstWord == Copyright_LorriVik_g1975._g2001 || firstWord == Copyright_LorriVik_g1975._g2001 + Copyright_LorriVik_g1975._g1991 || firstWord == Copyright_LorriVik_g1975._g2051 || firstWord == Copyright_LorriVik_g1975._g2038 || firstWord == Copyright_LorriVik_g1975._g2046 || firstWord == Copyright_LorriVik_g1975.Copyright_LorriVik_g2015 || firstWord == Copyright_LorriVik_g1975.Copyright_LorriVik_g2000)
    hasCondition = true;
  else if (_g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975._g1982, false, true)) {
    int colonIndex = _g1318._g1354(line, ':', 0);
    if (colonIndex > - 1)
      keywordLength = line.Substring(0, colonIndex + 1).Trim().Length;
  }
  else if (line.IndexOf(':') > -1) {
    int labelColon = _g1318._g1354(trimmed, ':', 0);
    if (labelColon > -1) {
      int questionIndex = trimmed.IndexOf('?');
      if (questionIndex == -1 || questionIndex > labelColon) {
        if (labelColon == trimmed.Length - 1 || trimmed[labelColon + 1] != ':') {
          string label = trimmed.Substring(0, labelColon).TrimEnd();
          if (Copyright_LorriVik_g885._g889(label))
            keywordLength = labelColon + 1;
        }
      }
    }
  }

  // The split falls after the matching ")", e.g. "if (a) b();" gives "if (a)" and "b();". An
  // unclosed condition, or no "(" on a line without ";", means the statement continues on the next
  // line.
  if (hasCondition) {
    int conditionOpen = line.IndexOf('(');
    if (conditionOpen > -1) {
      int conditionClose = _g102._g107(line, conditionOpen, _g101.Round);
      if (conditionClose > -1 && conditionClose < line.Length) {
        splitIndex = conditionClose;
        return;
      }
      else {
        incomplete = true;
        return;
      }
    }
    else if (line.EndsWith(";") == false) {
      incomplete = true;
      return;
    }
  }
  else if (keywordLength > 0) {
    // The split falls on the last keyword character: "    else x();" has indent 4 and keyword
    // length 4, giving 7, so "    else" and "x();".
    if (trimmed.Length > keywordLength)
      splitIndex = _g1318.Copyright_LorriVik_g1325(line).Length + keywordLength - 1;

    return;
  }

  //Loop through the line
  int position = -1;
  // Scans the stopping characters left to right; strings, characters, brackets, parentheses and
  // closed braces are jumped past to their ends.
  while (position < line.Length - 1 && (position = line.IndexOfAny(ScanCharacters, position + 1)) > -1) {
    if (line[position] == '"') {
      //if string
      position = _g1318.Copyright_LorriVik_g1365(line, position);

      if (position == -1) {
        incomplete = true;
        return;
      }
    }
    else if (line[position] == '\'') {
      //if character
      position = _g1318._g1364(line, position);

      // An unterminated string or character literal means the line continues on the next line.
      if (position == -1) {
        incomplete = true;
        return;
      }
    }
    else if (line[position] == ';') {
      //if end of declaration
      splitIndex = position;
      return;
    }
    else if (line[position] == '}') {
      //if scope is closing
      if (position < line.Length - 1 && _g1318._g1368(line, position + 1) != '=' && _g1318.Copyright_LorriVik_g1330(line.Substring(position + 1).TrimStart(), Copyright_LorriVik_g1975._g2051, false, true) == false) {
        splitIndex = position - 1;
        return;
      }
    }
    else if (line[position] == '{') {
      //if scope will be opened
      char previousChar = _g1318.Copyright_LorriVik_g1370(line, position - 1);

      // An indexer-style "[...]" preceded by the keyword in _g2039 and followed by "{" splits
      // before the brace.
      if (previousChar == ']') {
        int closeBracket = _g1308._g1317(line, ']', position - 1);
        int openBracket = _g102._g108(line, closeBracket, _g101.Square);

        if (openBracket > -1 && Copyright_LorriVik_g885.Copyright_LorriVik_g890(line.Substring(0, openBracket)) == Copyright_LorriVik_g1975._g2039) {
          splitIndex = position - 1;
          return;
        }
      }
      else if (previousChar != '=') {
        bool isNewDeclaration = false;

        //if new declaration
        if (Copyright_LorriVik_g885._g891(line.Substring(0, position)) == Copyright_LorriVik_g1975._g2017)
          isNewDeclaration = true;
        else {
          // If there is whitespace between the { and the scope var, declaration index should be adjusted to the opening parentheses/square brackets
          // of the new scope var
          int scopeStart;
          if (previousChar == ')') {
            var closeParen = _g1308._g1317(line, ')', position - 1);
            var openParen = _g102._g108(line, closeParen, _g101.Round);

            // When the ")" before the brace has no opener on this line, a final "{" defers to the
            // next line, a matched brace is jumped over, and an unmatched one marks the line
            // incomplete.
            if (openParen > -1)
              scopeStart = openParen;
            else if (position == line.Length - 1) { // Set up to look in the next line.
              incomplete = true;
              return;
            }
            else if ((position = _g102._g107(line, position, _g101.Curly)) != -1)
              continue;
            else {
              incomplete = true;
              return;
            }
          }
          else
            scopeStart = position;

          int newIndex = _g1318._g1358(line, Copyright_LorriVik_g1975._g2017, scopeStart, false, true);
          if (newIndex > -1 && newIndex < scopeStart) {
            int typeStart = newIndex + Copyright_LorriVik_g1975._g2017.Length;
            string typeName = line.Substring(typeStart, position - typeStart).Trim();

            // Try to decrement past any closing angle or parenthesis of multi-line generics or new collections
            if (typeName.EndsWith(")")) {
              int openIndex = _g102._g108(typeName, typeName.Length - 1, _g101.Round);
              if (openIndex > -1)
                typeName = typeName.Substring(0, openIndex).TrimEnd();
            }
            if (typeName.EndsWith(">")) {
              int openIndex = _g102._g108(typeName, typeName.Length - 1, _g101.Angle);
              if (openIndex > -1)
                typeName = typeName.Substring(0, openIndex).TrimEnd();
            }

            if (typeName.Length > 0 && Copyright_LorriVik_g885._g889(typeName))
              isNewDeclaration = true;
          }
        }

        // A brace that is neither an initializer nor part of an object creation is split off, so
        // it begins the next line.
        if (isNewDeclaration == false) {
          splitIndex = position - 1;
          return;
        }
      }

      int braceStart = position;
      position = _g102._g107(line, position, _g101.Curly);

      // The caller receives the position of a brace left open on the line, which _g508._g511 may
      // use to join lines.
      if (position == -1) {
        unclosedBrace = braceStart;
        incomplete = true;
        return;
      }
    }
    else if (line[position] == '[') {
      //if bracket
      position = _g102._g118(line, position, _g101.Square);

      if (position == -1) {
        incomplete = true;
        return;
      }

      // An assembly attribute that ends the line is complete as it stands.
      if (position == line.Length - 1 && _g1308._g1312(_g1308._g1309(trimmed), "[assembly"))
        return;
    }
    else if (line[position] == '(') {
      //if parenthesis
      int parenStart = position;
      position = _g102._g107(line, position, _g101.Round);

      // An unclosed parenthesis means the statement continues, except for a line ending with "=>"
      // whose next line starts with "{".
      if (position == -1) {
        //a lambda whose body starts on the next line is not incomplete
        if (line.EndsWith("=>") == false || nextLine.StartsWith("{") == false)
          incomplete = true;
        return;
      }

      int arrowIndex = parenStart;
      // A block-bodied lambda inside the parentheses splits before its "{", or after its parameter
      // list when that list is followed by "{".
      while ((arrowIndex = _g1318._g1354(line, "=>", arrowIndex + 1, false, true)) > -1 && arrowIndex < position) {
        char afterArrow = _g1318._g1368(line, arrowIndex + "=>".Length);

        if (afterArrow == '(') {
          int lambdaOpen = _g1308._g1316(line, '(', arrowIndex);
          int lambdaClose = _g102._g107(line, lambdaOpen, _g101.Round);

          if (lambdaClose > -1 && _g1318._g1368(line, lambdaClose + 1) == '{') {
            splitIndex = lambdaClose;
            return;
          }
        }
        else if (afterArrow == '{') {
          int lambdaBrace = _g1308._g1316(line, '{', arrowIndex + "=>".Length);
          splitIndex = lambdaBrace - 1;
          return;
        }
      }
    }
  }

  // Reaching here means no ';' was found outside the parts the scan jumped past. When the next
  // line starts with "{", the line continues for a trailing attribute that _g416._g432 rejects, a
  // ")" with no opener on the line, a final "=", or an object creation without arguments on this
  // line.
  if (nextLine.StartsWith("{")) {
    if (trimmed.EndsWith("]")) {
      if (_g416._g432(line) == false) {
        incomplete = true;
        return;
      }
    }
    else if (trimmed.EndsWith(")") && _g102._g108(trimmed, trimmed.Length - 1, _g101.Round) == -1) {
      incomplete = true;
      return;
    }
    else if (trimmed.EndsWith("=")) {
      incomplete = true;
      return;
    }
    else {
      int lastNew = _g1318._g1358(line, Copyright_LorriVik_g1975._g2017, line.Length - 1, false, true);
      if (lastNew > -1 && line.IndexOf(';', lastNew) == -1) { // This context does not find a closing semi-colon
        if (lastNew + Copyright_LorriVik_g1975._g2017.Length == line.Length) {
          incomplete = true;
          return;
        }
        // Sometimes the opening brace is the last character on a line, and the scope var identifier
        // is the first non-whitespace character on the next line.
        string newTypeName = line.Substring(lastNew + Copyright_LorriVik_g1975._g2017.Length).Trim();

        // Try to decrement past any closing angle or parenthesis of multi-line generics
        if (newTypeName.EndsWith(")")) {
          int parenOpen = _g102._g108(newTypeName, newTypeName.Length - 1, _g101.Round);
          if (parenOpen > -1)
            newTypeName = newTypeName.Substring(0, parenOpen).TrimEnd();
        }
        if (newTypeName.EndsWith(">")) {
          int angleOpen = _g102._g108(newTypeName, newTypeName.Length - 1, _g101.Angle);
          if (angleOpen > -1)
            newTypeName = newTypeName.Substring(0, angleOpen).TrimEnd();
        }

        if (newTypeName.Length > 0 && Copyright_LorriVik_g885._g889(newTypeName)) {
          incomplete = true;
          return;
        }
      }
    }
  }
  else if (nextLine.StartsWith("}")) {
    if (line.Contains("{")) {
      incomplete = true;
      return;
    }
  }
  else
    incomplete = true;
 }

 //This method checks if verbatim string literals are present in the current line
 internal static bool _g403(string line)
 {
  // True for any marker, because each of them starts with this text.
  return line.Contains(VerbatimMarker);
 }
 //This method checks if a verbatim string literal spans multiple lines
 internal static bool _g404(string line, int startIndex)
 {
  // True when an open tag at or after startIndex has no close tag after it, i.e. the literal
  // continues past this line; a close tag found earlier belongs to an earlier literal.
  int openTag = _g1308.Copyright_LorriVik_g1315(line, VerbatimOpenTag, startIndex);
  if (openTag > -1) {
    int closeTag = _g1308.Copyright_LorriVik_g1315(line, VerbatimCloseTag, startIndex);
    if (closeTag == -1 || closeTag < openTag)
      return true;
  }
  return false;
 }
 internal static bool Copyright_LorriVik_g405(string line)
 {
  // Both tags must be present somewhere on the line; their order is not checked.
  return line.Contains(VerbatimOpenTag) && line.Contains(VerbatimCloseTag);
 }

 private static void ConvertVerbatimStrings(ref string line, List<string> lines, int lineIndex, out bool joinedLines)
 {
  #region Verbatim String Literals

  joinedLines = false;
  int nextLineIndex = lineIndex + 1;
  int literalStart = -2; // set to "-2" because 2 is added at the start of each search
  // Each "@\"" found is handled in turn; the '@' is removed, so the literal then starts with its
  // quote at literalStart.
  while ((literalStart = _g1318._g1354(line, "@\"", literalStart + 2, true, true)) > -1) {
    line = line.Remove(literalStart, 1);
    // This is a hack to add a string identifier back into the string for delayed processing
    if (_g256._g289)
      line = line.Insert(literalStart + 1, VerbatimOpenTag);

    int literalEnd;
    // The closing quote is searched from just after the opening quote. When the quote ends the
    // line, the search moves on to the following lines.
    if (literalStart + 1 < line.Length)
      literalEnd = FindVerbatimStringEnd(line, literalStart + 1);
    else // Set to trigger the search on the next line
      literalEnd = -1;

    // Following lines are appended with the join marker and overwritten with "ignore" until a
    // closing quote appears. The search restarts after the marker, and nextLineIndex moves on so a
    // later literal on the same line joins from the right line. If none closes, every remaining
    // line is absorbed.
    if (literalEnd == -1) {
      for (int following = nextLineIndex; following < lines.Count; following++) {
        int previousEnd = line.Length - 1;
        line += VerbatimLineJoinMarker + lines[following].TrimEnd('\r');
        joinedLines = true;
        lines[following] = "ignore";
        literalEnd = FindVerbatimStringEnd(line, 1 + previousEnd + VerbatimLineJoinMarker.Length);
        if (literalEnd > -1) {
          nextLineIndex = following + 1;
          break;
        }
      }
    }

    if (literalEnd > -1) {
      if (_g256._g289) {
        line = line.Insert(literalEnd, VerbatimCloseTag);
        literalEnd += VerbatimCloseTag.Length;
      }

      // Each "+ \"\" +" on the line shrinks to "+", 6 characters shorter, so literalEnd moves back
      // by 6 per match.
      int emptyJoin = -1;
      while ((emptyJoin = _g1318._g1354(line, "+ \"\" +", emptyJoin + 1, false, true)) > -1) {
        _g1318._g1346(ref line, emptyJoin, "+ \"\" +".Length, "+");
        literalEnd -= ("+ \"\" +".Length - "+".Length);
      }

      // Backslashes inside the literal are doubled, e.g. @"C:\a" becomes "C:\\a", or replaced by
      // the backslash marker when tagging. Steps of 2 jump past the doubled pair, and literalEnd
      // grows by each insertion.
      int backslash = literalStart - 1;
      while (backslash + 2 < line.Length && (backslash = _g1308._g1314(line, "\\", backslash + 2)) > -1) {
        if (backslash > literalEnd)
          break;

        if (_g256._g289) {
          _g1318._g1346(ref line, backslash, 1, VerbatimBackslashMarker);
          literalEnd += VerbatimBackslashMarker.Length - 1;
        }
        else {
          _g1318._g1346(ref line, backslash, 1, "\\\\");
          literalEnd++;
        }
      }

      // Doubled quotes inside the literal become an escaped quote, e.g. @"say ""hi""" becomes "say
      // \"hi\"". The length stays the same, so literalEnd only changes when the longer marker is
      // used.
      int doubleQuote = literalStart - 1;
      while (doubleQuote + 2 < line.Length && (doubleQuote = _g1308._g1314(line, "\"\"", doubleQuote + 2)) > -1) {
        if (doubleQuote + 1 >= literalEnd)
          break;

        if (_g256._g289) {
          _g1318._g1346(ref line, doubleQuote, 2, VerbatimDoubleQuoteMarker);
          literalEnd += VerbatimDoubleQuoteMarker.Length - 2;
        }
        else
          _g1318._g1346(ref line, doubleQuote, 2, "\\\"");
      }
    }
  }

  if (!_g256._g289) {
    // A joined line break becomes a separate "\r\n" piece: "a", a join, then "b" turns into "a" +
    // "\r\n" + "b". The marker keeps the line-break piece out of the empty-piece collapse on the
    // next line.
    line = line.Replace(VerbatimLineJoinMarker, "\" + \"" + VerbatimNewLineMarker + "\" + \"");
    line = line.Replace(" + \"\" + ", " + ");
    line = line.Replace(VerbatimNewLineMarker, "\\r\\n");
  }

  #endregion
 }

 /// <summary>
 /// Rewrites each tagged literal as R"delimiter(content)delimiter", with the markers turned back
 /// into a quote, the line separator in _g1318._g1323, and a backslash. It stops at the first
 /// literal lacking a close tag or a closing quote after it.
 /// </summary>
 internal static void _g406(ref string line)
 {
  int openTag = -1;
  while ((openTag = _g1308._g1314(line, "\"ZentraTempVerbatimOpenTag", openTag + 1)) > -1) {
    int closeTag = _g1308._g1314(line, VerbatimCloseTag, openTag + VerbatimOpenTag.Length);
    if (closeTag == -1)
      return;

    string delimiter = "";
    int contentStart = openTag + "\"".Length + VerbatimOpenTag.Length;
    string content = line.Substring(contentStart, closeTag - contentStart);
    for (; _g1308._g1313(content, delimiter + ")ZentraTempVerbatimDoubleQuote"); delimiter += "*") {}

    content = content.Replace(VerbatimDoubleQuoteMarker, "\"");
    content = content.Replace(VerbatimLineJoinMarker, _g1318._g1323);
    content = content.Replace(VerbatimBackslashMarker, "\\");

    int closingQuote = _g1308._g1314(line, "\"", closeTag);
    if (closingQuote == -1)
      return;

    // The span replaced runs from the opening quote, just before the open tag, through the first
    // quote after the close tag.
    _g1318._g1346(ref line, openTag, 1 + closingQuote - openTag, "R\"" + delimiter + "(" + content + ")" + delimiter + "\"");
  }
 }

 // Finds the closing quote of a verbatim string literal, skipping doubled quotes
 private static int FindVerbatimStringEnd(string line, int startIndex)
 {
  // Doubled quotes are stepped over as a pair: for "a\"\"b\"" searched from index 1, the pair at 2
  // and 3 is skipped and 5 is returned; -1 means the literal does not close on this text.
  for (int i = startIndex; i < line.Length; i++) {
    if (line[i] == '"') {
      if (i < line.Length - 1 && line[i + 1] == '"')
        i++;
      else
        return i;
    }
  }

  return -1;
 }

 //This method collects the type declarations of a file into the given dictionary and removes them from the file
 internal static void _g408(string code, string filePath, Dictionary<string, Copyright_LorriVik_g620> types, Encoding encoding, out bool typesFound, out bool fileDeleted)
 {
  // Lines before the first code are kept as header lines: using lines, comments and blanks. After
  // that, comments, and blanks once a comment is present, are gathered as the leading comments of
  // the next type.
  typesFound = false; fileDeleted = false;
  bool keepFile = false; //This variable is set to true when the file holds code besides the collected type declarations.
  StringBuilder remainingCode = new StringBuilder(); string comment = "";

  var lines = new List<string>();
  lines.AddRange(_g1318._g1327(code)); //get lines in file

  var headerLines = new List<string>();
  var leadingComments = new List<string>();
  var namespaceStack = new Stack<string>();
  var braceCounters = new Stack<_g502>();

  var headerEnded = false;

  int index = -1;
  while (index < lines.Count - 1) {
    index++;
    string line = lines[index].TrimEnd('\r');
    bool processLine = true;

    if (headerEnded) {
      if (line.TrimStart().StartsWith("//")) {
        leadingComments.Add(line);
        processLine = false;
      }
      else if (line.Trim().Length == 0) {
        if (leadingComments.Count > 0)
          leadingComments.Add(line);
        processLine = false;
      }
    }
    else if (line.TrimStart().StartsWith(Copyright_LorriVik_g1975._g2046 + " ")) {
      headerLines.Add(line);
      processLine = false;
    }
    else if (line.TrimStart().StartsWith("//")) {
      headerLines.Add(line);
      processLine = false;
    }
    else if (line.Trim().Length == 0) {
      headerLines.Add(line);
      processLine = false;
    }

    if (processLine) {
      _g1512._g1534(ref line, out comment);

      // Each namespace has its own counter. Its "{" raises the counter to 1, and the closing line
      // that brings it back to 0 pops the namespace.
      if (line.Trim() == "{") {
        if (braceCounters.Count > 0)
          braceCounters.Peek()._g503++;
      }
      else if (_g508._g517(line.Trim())) {
        if (namespaceStack.Count > 0) {
          braceCounters.Peek()._g503--;
          if (braceCounters.Peek()._g503 == 0) {
            namespaceStack.Pop();
            braceCounters.Pop();
          }
        }
      }
      else if (_g416._g426(line) || _g416._g424(line))
        headerEnded = keepFile = true;
      else {
        bool isDeclaration = _g508._g516(line, lines, index);

        if (isDeclaration) {
          if (line.TrimStart().StartsWith(Copyright_LorriVik_g1975._g2016 + " ")) {
            namespaceStack.Push(_g416._g456(line));
            braceCounters.Push(new _g502());
            headerEnded = true;
          }
          else {
            bool isClass = false; bool isStruct = false; bool isInterface = false;
            if (_g416._g421(line))
              isClass = true;
            else if (_g416._g422(line))
              isStruct = true;
            else if (_g416._g423(line))
              isInterface = true;

            if (isClass || isStruct || isInterface) {
              headerEnded = true;

              // A type declaration without the keyword in _g2025 stays in the file and is not
              // collected.
              if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975.Copyright_LorriVik_g2025, 0, false, true) == -1)
                keepFile = true;
              else {
                string namespaceName = _g1512._g1563(namespaceStack);

                string typeName;
                _g1442 typeKind;
                if (isClass) {
                  typeName = _g416._g439(line);
                  typeKind = _g1442.ClassType;
                }
                else if (isStruct) {
                  typeName = _g416.Copyright_LorriVik_g440(line);
                  typeKind = _g1442.StructType;
                }
                else {
                  typeName = _g416._g441(line);
                  typeKind = _g1442.InterfaceType;
                }

                string modifiers; string genericParameters; string baseList; string constraints;
                _g416.Copyright_LorriVik_g460(line, out modifiers, out genericParameters, out baseList, out constraints);

                // The key is the namespace and the name, with the generic arity added, e.g.
                // Map<K,V> in namespace Ns gives "Ns.Map - generic 2", and a single parameter
                // gives "Ns.Map - generic".
                string key = namespaceName.Length > 0 ? namespaceName + "." + typeName : typeName;

                if (genericParameters.Length > 0) {
                  string parameterList = _g102._g103(genericParameters, 0, _g101.Angle);
                  int parameterCount = _g1318._g1352(parameterList, ',').Length;

                  if (parameterCount == 1)
                    key += " - generic";
                  else
                    key += " - generic " + parameterCount;
                }

                int declarationEnd = _g508._g518(lines, index + 1);

                var bodyLines = new List<string>();
                _g508.Copyright_LorriVik_g530(lines, index, bodyLines);

                // A key already present is extended through _g633, so parts from several files
                // merge into one entry; a new entry records the file's directory and encoding.
                if (types.ContainsKey(key))
                  types[key]._g633(modifiers, genericParameters, constraints, headerLines, leadingComments, "", baseList, bodyLines);
                else {
                  string directory = System.IO.Path.GetDirectoryName(filePath);
                  types.Add(key, new Copyright_LorriVik_g620(typeKind, modifiers, genericParameters, constraints, headerLines, leadingComments, "", baseList, bodyLines, namespaceStack, directory, encoding));
                }

                // headerLines is not cleared, so it is passed again, unchanged, to each later type
                // from this file.
                leadingComments.Clear();
                bodyLines.Clear();

                // Jumps past the declaration; the continue also keeps its lines out of
                // remainingCode.
                index = declarationEnd;
                typesFound = true;
                continue;
              }
            }
          }
        }
      }
    }
    if (index == 0)
      remainingCode.Append(line); //writes first line in file
    else
      remainingCode.Append(_g1318._g1323 + line); //this code appends the current line to the end of string

    if (comment.Length > 0) {
      remainingCode.Append(" //" + comment);
      comment = "";
    }
  }
  // The file is touched only if at least one type was collected: it is rewritten with the
  // remaining code when other code exists, otherwise deleted. A failed delete is ignored and
  // leaves fileDeleted false.
  if (typesFound) { //if the file was modified
    if (keepFile)
      Copyright_LorriVik_g740._g743(filePath, remainingCode.ToString(), encoding);
    else {
      try {
        System.IO.File.Delete(filePath);
        fileDeleted = true; //set to true only if the file is deleted
      }
      catch {}
    }
  }
 }
 #endregion
}
