/*
 * Holds the description of one declared member and parses its body only when asked. The
 * constructor copies the flags and stores the raw code, class name and namespace name. ParsedCode
 * builds a CodeBlock from them the first time it is read and caches that result. The same first
 * read also sets FirstStatement, so FirstStatement stays unset until ParsedCode has been read
 * once.
 */
using System.Collections.Generic;

namespace LorriVik
{
    class DeclaredMemberInfo
    {
        internal DeclaredMemberType Kind;
        internal string Name;
        internal bool IsStatic;
        internal bool IsVirtual;
        internal string ReturnType;
        internal bool IsAbstract;
        internal bool IsOverride;
        internal bool IsConst;
        internal int GenericConstraintsCount;
        internal List<FullNameTypeParams> GenericConstraints;
        internal string FirstStatement;
        internal ConversionSettings Settings;
        internal MethodDetails MethodInfo;
        private CodeBlock _parsedCode;
        /// <summary>
        /// Kept apart from _parsedCode because the cached result can be null when the code is
        /// empty; a null check alone would run the parse again on every read.
        /// </summary>
        private bool _parsedCodeCreated;
        private string _code;
        private string _className;
        private string _namespaceName;
        private bool _parseAsDeclaration;
        internal DeclaredMemberInfo(DeclaredMemberType kind, string name, string code, bool isStatic, bool isVirtual, string returnType, bool isAbstract, bool isOverride, bool isConst,
            string className, string namespaceName, string declaration, List<FullNameTypeParams> genericConstraints, ConversionSettings settings, bool isStruct, bool parseAsDeclaration)
        {
            this.Kind = kind;
            this.Name = name;
            this.IsStatic = isStatic;
            this.IsVirtual = isVirtual;
            this.ReturnType = returnType;
            this.IsAbstract = isAbstract;
            this.IsOverride = isOverride;
            this.IsConst = isConst;
            this.GenericConstraints = genericConstraints;
            // A null constraint list leaves GenericConstraintsCount at zero, which then counts as
            // having no generic constraints.
            if (genericConstraints != null)
            {
                this.GenericConstraintsCount = genericConstraints.Count;
            }
            this.Settings = settings;
            if (this.Kind == DeclaredMemberType.Methods)
            {
                // Only method members get a MethodDetails, so MethodInfo stays null for every
                // other kind. With two constraints the call passes true, 2 and 2 for the generic
                // arguments; with none it passes false, 0 and 0.
                this.MethodInfo = new MethodDetails(isStruct, false, false, (this.GenericConstraintsCount > 0), this.GenericConstraintsCount, this.GenericConstraintsCount, false);
            }
            this._code = code;
            this._parseAsDeclaration = parseAsDeclaration;
            this._className = className;
            this._namespaceName = namespaceName;
        }
        internal CodeBlock ParsedCode
        {
            get
            {
                if (!this._parsedCodeCreated)
                {
                    // _code must not be null here because its Length is read; an empty string
                    // skips parsing and leaves ParsedCode null.
                    if (this._code.Length > 0)
                    {
                        this._parsedCode = new CodeBlock(this._code, this._className, this._namespaceName, false, this._code, false, false, false, this.Settings, this._parseAsDeclaration);
                        // FirstStatement falls back to an empty string when the parse gives no
                        // statement list or an empty one, so it is never null after the first
                        // read.
                        if (this._parsedCode.Statements != null && this._parsedCode.Statements.Count > 0)
                        {
                            this.FirstStatement = this._parsedCode.Statements[0].Text;
                        }
                        else
                        {
                            this.FirstStatement = "";
                        }
                    }
                    else
                    {
                        this._parsedCode = null;
                        this.FirstStatement = "";
                    }
                    // This flag is set after both branches, so the empty-code case is cached as
                    // well.
                    this._parsedCodeCreated = true;
                }
                return this._parsedCode;
            }
        }
    }
}
