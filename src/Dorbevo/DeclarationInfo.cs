/*
 * Holds the records built from parsed declarations. Type and delegate declarations expose their
 * name and type-parameter count through explicitly implemented ITypeInfo members. Each class
 * member record works out on construction whether it has a type at all and, for methods, a
 * signature, but builds its TypeDescriptor only the first time ResolvedType is read, and then
 * caches it.
 */
using System.Collections.Generic;

namespace Dorbevo
{
	/// <summary>
	/// A type declaration with a link to its enclosing declaration through Parent. The explicit
	/// ITypeInfo properties read the public fields on every call, so a later change to FullName or
	/// TypeParams is seen through the interface too.
	/// </summary>
	internal class TypeDeclarationInfo : ITypeInfo
	{
		internal string FullName;
		internal int TypeParams;
		internal TypeDeclarationInfo Parent;
		internal HashSet<TypeReference> BaseTypes;
		/// <summary>
		/// Both lists start empty and the constructor does not fill them, so members are added
		/// after the declaration record exists.
		/// </summary>
		internal List<CodeMember> Members = new List<CodeMember>();
		internal List<string> MemberNames = new List<string>();

		internal TypeDeclarationInfo(string FullName_, int TypeParams_, TypeDeclarationInfo Parent_, HashSet<TypeReference> BaseTypes_)
		{
			FullName = FullName_;
			TypeParams = TypeParams_;
			Parent = Parent_;
			BaseTypes = BaseTypes_;
		}

		int ITypeInfo.TypeParams
		{
			get
			{
				return TypeParams;
			}
		}

		string ITypeInfo.FullyQualifiedName
		{
			get
			{
				return FullName;
			}
		}
	}

	/// <summary>
	/// A delegate's shape as parsed: its return information, its parameter list and the source line
	/// span it covers, along with the same ITypeInfo projection as a type declaration.
	/// </summary>
	internal class DelegateDeclarationInfo : ITypeInfo
	{
		internal string FullName;
		internal int TypeParams;
		internal bool ReturnsValue;
		internal string ReturnType;
		internal List<ParameterDeclaration> Parameters;
		internal int StartLine;
		internal int EndLine;

		internal DelegateDeclarationInfo(string FullName_, int TypeParams_, bool ReturnsValue_, string ReturnType_, int StartLine_, int EndLine_, List<ParameterDeclaration> Parameters_)
		{
			FullName = FullName_;
			TypeParams = TypeParams_;
			ReturnsValue = ReturnsValue_;
			ReturnType = ReturnType_;
			Parameters = Parameters_;
			StartLine = StartLine_;
			EndLine = EndLine_;
		}

		int ITypeInfo.TypeParams
		{
			get
			{
				return TypeParams;
			}
		}

		string ITypeInfo.FullyQualifiedName
		{
			get
			{
				return FullName;
			}
		}
	}

	/// <summary>
	/// One member of a class as parsed. The public flags are fixed by the constructor. The type is
	/// kept as raw text, namespace and container until ResolvedType turns it into a descriptor.
	/// </summary>
	internal class ClassMemberInfo
	{
		internal MemberCategory Kind;
		internal string Name;
		internal bool IsStatic;
		internal bool IsAbstract;
		internal string Modifiers;
		internal bool IsVirtual;
		internal int LineIndex;
		internal bool IsOverride;
		internal bool IsNew;
		internal int ParameterCount;
		internal int RequiredParameterCount;
		internal List<ParameterDeclaration> Parameters;
		internal string DeclaringTypeName;
		internal TypeScope Scope;
		internal MethodSignature Signature;
		internal bool ReturnsValue;
		internal bool HasType;

		private TypeDescriptor ResolvedTypeValue;
		private bool ResolvedTypeCreated;
		private string TypeText;
		private string TypeNamespace;
		private string TypeContainer;
		private bool TypeOption;

		internal ClassMemberInfo(MemberCategory Kind_, string Name_, string TypeText_, bool IsStatic_, bool IsAbstract_, string Modifiers_, bool IsVirtual_, int LineIndex_, bool IsOverride_, bool IsNew_, string TypeNamespace_, string TypeContainer_, string DeclaringTypeName_, List<ParameterDeclaration> Parameters_, int RequiredParameterCount_, TypeScope Scope_, bool ReturnsValue_, bool TypeOption_)
		{
			Kind = Kind_;
			Name = Name_;
			IsStatic = IsStatic_;
			IsAbstract = IsAbstract_;
			Modifiers = Modifiers_;
			IsVirtual = IsVirtual_;
			LineIndex = LineIndex_;
			IsOverride = IsOverride_;
			IsNew = IsNew_;
			Parameters = Parameters_;
			// With a null parameter list both counts stay at their default of 0, so the member is
			// treated as having no parameters.
			if (Parameters_ != null)
			{
				ParameterCount = Parameters_.Count;
				RequiredParameterCount = RequiredParameterCount_;
			}
			DeclaringTypeName = DeclaringTypeName_;
			Scope = Scope_;
			// Only methods get a Signature. Its fourth argument is true exactly when
			// ParameterCount is at least 1, so a method with two parameters passes true and 2.
			if (Kind == MemberCategory.Methods)
				Signature = new MethodSignature(ReturnsValue_, false, false, ParameterCount > 0, ParameterCount, RequiredParameterCount_, false);
			TypeText = TypeText_;
			TypeOption = TypeOption_;
			TypeNamespace = TypeNamespace_;
			TypeContainer = TypeContainer_;
			ReturnsValue = ReturnsValue_;
			// Fields and properties always have a type, while methods and other kinds have one
			// only if they return a value. A method with ReturnsValue false therefore ends with
			// HasType false.
			HasType = ReturnsValue_ || Kind == MemberCategory.Fields || Kind == MemberCategory.Properties;
		}

		/// <summary>
		/// Builds the descriptor once. ResolvedTypeCreated stays set even when the result is null
		/// because TypeText is empty, so that case is not built again. Members without a type skip
		/// construction and return the field's default of null.
		/// </summary>
		internal TypeDescriptor ResolvedType
		{
			get
			{
				if (HasType && !ResolvedTypeCreated)
				{
					if (TypeText.Length > 0)
						ResolvedTypeValue = new TypeDescriptor(TypeText, TypeNamespace, TypeContainer, false, TypeText, false, false, false, Scope, TypeOption);
					else
						ResolvedTypeValue = null;
					ResolvedTypeCreated = true;
				}
				return ResolvedTypeValue;
			}
		}
	}
}
