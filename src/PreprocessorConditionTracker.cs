/*
 * Follows nested #if/#elif/#else/#endif lines and keeps, for the innermost open block, the text of
 * a boolean expression stating when the lines that follow are compiled. Each #if pushes a block
 * whose condition is joined to the enclosing block's current condition. #elif and #else rewrite
 * the top block's condition as the negation of every earlier branch, plus the new condition for
 * #elif. #endif pops the block, and lines that match none of these directives leave the state
 * unchanged.
 */
using System.Collections.Generic;

internal static class PreprocessorConditionTracker
{
    internal static void Reset()
    {
        _blocks.Clear();
    }

    internal static string CurrentCondition
    {
        get
        {
            if (_blocks.Count == 0)
            {
                // Outside any block the condition is "", not "true".
                return "";
            }
            return _blocks.Peek().Current;
        }

    }

    internal static void ProcessDirective(string line)
    {
        if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(),"#if "))
        {
            string condition = line.TrimStart().Substring("#if ".Length).Trim();
            string parentCondition;
            if (_blocks.Count == 0)
            {
                parentCondition = "";
            }
            else
            {
                // The enclosing block's current condition already includes its own ancestors, so
                // nested blocks chain, e.g. #if A inside #if B gives "B && A".
                parentCondition = _blocks.Peek().CurrentCondition;
            }
            _blocks.Push(new ConditionalBlock(condition, parentCondition));
            return;
        }
        if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(),"#elif "))
        {
            string condition = line.TrimStart().Substring("#elif ".Length).Trim();
            // An #if block must already be open, because Stack.Peek throws on an empty stack; the
            // same holds for #else.
            _blocks.Peek().AddElif(condition);
            return;
        }
        if (line.Trim() == "#else")
        {
            _blocks.Peek().SetElse();
            return;
        }
        // An #endif with no open block is ignored.
        if (line.Trim() == "#endif" && _blocks.Count > 0)
        {
            _blocks.Pop();
            return;
        }
    }

    private class ConditionalBlock
    {
        internal string Condition;

        internal List<string> ElifConditions = new List<string>();

        internal string ParentCondition;

        internal string CurrentCondition;

        internal ConditionalBlock(string condition, string parentCondition)
        {
            Condition = condition;
            ParentCondition = parentCondition;
            if (ParentCondition.Length == 0)
            {
                CurrentCondition = Condition;
            }
            else
            {
                CurrentCondition = Group(ParentCondition) + " && " + Group(Condition);
            }
        }

        /// <summary>
        /// Parenthesizes only conditions that contain a space, so "DEBUG" stays bare and "A || B"
        /// becomes "(A || B)".
        /// </summary>
        private static string Group(string condition)
        {
            return OrdinalStringExtensions.IndexOfChar(condition, ' ') > -1 ? "(" + condition + ")" : condition;
        }

        internal string Current
        {
            get
            {
                return CurrentCondition;
            }
        }

        /// <summary>
        /// For #if A followed by #elif B, the condition becomes "! A &amp;&amp; B". The new
        /// condition is recorded only after this text is built, so it is not negated in its own
        /// branch; a later #elif or #else will negate it.
        /// </summary>
        internal void AddElif(string condition)
        {
            if (ParentCondition.Length == 0)
            {
                if (OrdinalStringExtensions.IndexOfChar(condition, ' ') > -1)
                {
                    CurrentCondition = NegatedConditions + " && (" + condition + ")";
                }
                else
                {
                    CurrentCondition = NegatedConditions + " && " + condition;
                }
            }
            else if (OrdinalStringExtensions.IndexOfChar(condition, ' ') > -1)
            {
                CurrentCondition = Group(ParentCondition) + " && " + NegatedConditions + " && (" + condition + ")";
            }
            else
            {
                CurrentCondition = Group(ParentCondition) + " && " + NegatedConditions + " && " + condition;
            }
            ElifConditions.Add(condition);
        }

        /// <summary>
        /// For #if A, #elif B and then #else, the condition becomes "! A &amp;&amp; ! B", with the
        /// parent condition prefixed when the block is nested.
        /// </summary>
        internal void SetElse()
        {
            if (ParentCondition.Length == 0)
            {
                CurrentCondition = NegatedConditions;
            }
            else
            {
                CurrentCondition = Group(ParentCondition) + " && " + NegatedConditions;
            }
        }

        /// <summary>
        /// Negates the #if condition and every #elif recorded so far, wrapping any condition that
        /// contains a space in parentheses.
        /// </summary>
        private string NegatedConditions
        {
            get
            {
                string result;
                if (OrdinalStringExtensions.IndexOfChar(Condition, ' ') > -1)
                {
                    result = "! (" + Condition + ")";
                }
                else
                {
                    result = "! " + Condition;
                }
                foreach (string elif in ElifConditions)
                {
                    if (OrdinalStringExtensions.IndexOfChar(elif, ' ') > -1)
                    {
                        result = result + " && ! (" + elif + ")";
                    }
                    else
                    {
                        result = result + " && ! " + elif;
                    }
                }
                return result;
            }
        }
    }

    private static Stack<ConditionalBlock> _blocks = new Stack<ConditionalBlock>();
}
