using System.Collections.Generic;
using System.Text;
using _g2045 = ConversionContext;
using _g2057 = ConvertedMember;
using _g2027 = MemberHeader;

internal class MainPassState
{
    internal Stack<_g2057> MemberStack = new Stack<_g2057>();
    internal Stack<_g2045> ContextStack = new Stack<_g2045>();
    internal StringBuilder _g2079 = null;
    internal bool _g2080 = false;
    internal bool _g2081 = false;
    internal string _g2082 = "";
    internal bool _g2083 = false;
    internal bool _g2084 = false;
    internal bool _g2085 = false;
    internal bool _g2086 = false;
    internal bool _g2087 = false;
    internal string _g2088 = "";
    internal List<string> _g2089 = new List<string>();
    internal bool _g2090 = false;
    internal bool _g2091 = false;
    internal bool _g2092 = false;
    internal bool _g2093 = false;
    internal string _g2094 = "";
    internal bool _g2095 = false;
    internal string _g2096 = "";
    internal string _g2097 = "";
    internal string _g2098 = "";
    internal string _g2099 = "";
    internal string _g2100 = "";
    internal string _g2101 = "";
    internal string _g2102 = "";
    internal bool _g2103 = false;
    internal int _g2104 = 0;
    internal int _g2105 = 0;
    internal string _g2106 = "";
    internal int _g2107 = 0;
    internal _g2027 _g2108 = new _g2027();
    internal bool _g2109 = false;

    internal MainPassState Copy
    {
        get
        {
            // The two stacks get copies of their elements, but the StringBuilder and the string
            // list are shared with this instance, so changes to either show through both objects.
            MainPassState loClone = new MainPassState();
            if (this.MemberStack.Count > 0)
            {
                _g2057[] loArray1 = this.MemberStack.ToArray();
                // ToArray lists a stack from top to bottom, so pushing from the last element back
                // to the first rebuilds the same order in the clone.
                for (int liIndex = loArray1.Length - 1;liIndex >= 0;liIndex--)
                {
                    loClone.MemberStack.Push(loArray1[liIndex].Copy);
                }
            }
            if (this.ContextStack.Count > 0)
            {
                _g2045[] loArray2 = this.ContextStack.ToArray();
                for (int liIndex = loArray2.Length - 1;liIndex >= 0;liIndex--)
                {
                    loClone.ContextStack.Push(loArray2[liIndex].Copy);
                }
            }
            loClone._g2108 = this._g2108.Copy;
            loClone._g2079 = this._g2079;
            loClone._g2080 = this._g2080;
            loClone._g2081 = this._g2081;
            loClone._g2082 = this._g2082;
            loClone._g2083 = this._g2083;
            loClone._g2084 = this._g2084;
            loClone._g2085 = this._g2085;
            loClone._g2086 = this._g2086;
            loClone._g2087 = this._g2087;
            loClone._g2088 = this._g2088;
            loClone._g2089 = this._g2089;
            loClone._g2090 = this._g2090;
            loClone._g2091 = this._g2091;
            loClone._g2092 = this._g2092;
            loClone._g2093 = this._g2093;
            loClone._g2094 = this._g2094;
            loClone._g2095 = this._g2095;
            loClone._g2096 = this._g2096;
            loClone._g2097 = this._g2097;
            loClone._g2098 = this._g2098;
            loClone._g2099 = this._g2099;
            loClone._g2100 = this._g2100;
            loClone._g2101 = this._g2101;
            loClone._g2102 = this._g2102;
            loClone._g2103 = this._g2103;
            loClone._g2104 = this._g2104;
            loClone._g2105 = this._g2105;
            loClone._g2106 = this._g2106;
            loClone._g2107 = this._g2107;
            loClone._g2109 = this._g2109;
            return loClone;
        }
    }

    /// <summary>
    /// Clears only the fields from _g2095 to _g2103; the stacks, the list and the other flags stay
    /// as they are.
    /// </summary>
    internal void _g2112()
    {
        this._g2095 = false;
        this._g2096 = "";
        this._g2097 = "";
        this._g2098 = "";
        this._g2099 = "";
        this._g2100 = "";
        this._g2101 = "";
        this._g2102 = "";
        this._g2103 = false;
    }

    internal string CurrentMemberSourceName
    {
        get
        {
            // With an empty stack every getter below gives a neutral value ("" or false), so
            // callers never need to check Count first.
            if (this.MemberStack.Count > 0)
            {
                return this.MemberStack.Peek().SourceName;
            }
            else
            {
                return "";
            }
        }
    }

    internal bool CurrentMemberIsProperty
    {
        get
        {
            return this.MemberStack.Count > 0 && this.MemberStack.Peek().IsProperty;
        }
    }

    internal bool CurrentMemberIsStatic
    {
        get
        {
            return this.MemberStack.Count > 0 && this.MemberStack.Peek().IsStatic;
        }
    }

    internal bool CurrentMemberIsIndexer
    {
        get
        {
            return this.MemberStack.Count > 0 && this.MemberStack.Peek().IsIndexer;
        }
    }

    internal string CurrentMemberTargetName
    {
        get
        {
            if (this.MemberStack.Count > 0)
            {
                return this.MemberStack.Peek().TargetName;
            }
            else
            {
                return "";
            }
        }
    }

    internal List<string> CurrentMemberParameters
    {
        get
        {
            if (this.MemberStack.Count > 0)
            {
                return this.MemberStack.Peek().Parameters;
            }
            else
            {
                // A new empty list is returned each time, so anything added to it is lost rather
                // than stored on a stack entry.
                return new List<string>();
            }
        }
    }

    internal bool CurrentMemberIsProcessed
    {
        get
        {
            return this.MemberStack.Count > 0 && this.MemberStack.Peek().IsProcessed;
        }
    }

    /// <summary>
    /// Does nothing when the stack is empty.
    /// </summary>
    internal void MarkCurrentMemberProcessed()
    {
        if (this.MemberStack.Count > 0)
        {
            this.MemberStack.Peek().IsProcessed = true;
        }
    }


}
