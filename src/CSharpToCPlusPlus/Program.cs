/*
 * Reports unhandled UI-thread exceptions in a message box, and defines two plain holders for
 * generic type parameter details. The result holder also records whatever
 * Converter.ConstraintsClause and ConstraintCollector.AllConstraints contain when it is
 * constructed, so it must be built after those have been filled for the current parameter.
 */
namespace CSharpToCPlusPlus
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows.Forms;

	using List_string = System.Collections.Generic.List<string>;
	using List_List_string = System.Collections.Generic.List<System.Collections.Generic.List<string>>;
	using Regex = System.Text.RegularExpressions.Regex;
	using StreamWriter = System.IO.StreamWriter;
	using StreamReader = System.IO.StreamReader;

	/// <summary> 
	/// Global Exception Handler 
	/// </summary> 
	internal class GlobalExceptionHandler
	{
		/// <summary>
		/// The signature matches Application.ThreadException. DebuggerHidden keeps the debugger
		/// from stepping into this handler.
		/// </summary>
		[DebuggerHidden] internal void Application_ThreadException(object _p0, ThreadExceptionEventArgs t)
		{
			Buffer.ClearBuffer();
			Exception e = t.Exception;
			string msg = "Exception:" + "\n\t" + e.Message;
			// When the main form exists, the box is owned by it and stays in front of that window;
			// otherwise it is shown without an owner.
			if (C2CPP.TheForm != null)
				MessageBox.Show(C2CPP.TheForm, msg, Application.ProductName + " Application Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			else
				MessageBox.Show(msg, Application.ProductName + " Application Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	internal class CSharpGenericParser
	{
		internal string GenType;
		internal string GenTypeExpanded;
		internal string GenClass;

		internal CSharpGenericParser(string genType, string genTypeExpanded, string genClass)
		{
			GenType = genType;
			GenTypeExpanded = genTypeExpanded;
			GenClass = genClass;
		}
	}

	internal class CSharpGenericParserResult
	{
		internal string GenType;
		internal string GenTypeExpanded;
		internal string GenName;
		internal string BaseConstraint;
		internal bool HasBaseConstraint;
		internal string ConstraintsClause;
		internal List_List_string AllConstraints;

		internal CSharpGenericParserResult(string genType, string genTypeExpanded, string genName, string nameSpaceName)
		{
			GenType = genType;
			GenTypeExpanded = genTypeExpanded;
			GenName = genName;
			// A nonempty constraint name such as "IComparable" sets this to true. A null name
			// throws here.
			HasBaseConstraint = nameSpaceName.Length > 0;
			BaseConstraint = nameSpaceName;
			ConstraintsClause = Converter.ConstraintsClause;
			AllConstraints = ConstraintCollector.AllConstraints;
		}
	}
}
