using System;
using System.Reflection;

/// <summary>
/// The table of the .NET framework types (AssemblyTypeHelper.CoreAssemblyTypes): the public types
/// of the framework assemblies the program itself runs on, read the first time the table is
/// asked.
/// </summary>
internal class CoreAssemblyTypeTable : AssemblyTypeTable
{
    protected override void LoadTypes()
    {
        Assembly[] coreAssemblies = new Assembly[]
        {
            typeof(object).Assembly,
            typeof(Uri).Assembly,
            typeof(System.Linq.Enumerable).Assembly,
            typeof(System.Xml.XmlDocument).Assembly,
            typeof(System.Data.DataTable).Assembly,
            typeof(System.Drawing.Point).Assembly,
            typeof(System.Windows.Forms.Form).Assembly
        };

        foreach (Assembly assembly in coreAssemblies)
            AddAssembly(assembly);
    }
}
