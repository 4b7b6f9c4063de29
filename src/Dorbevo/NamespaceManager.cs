/*
 * Keeps a list of namespace identifiers, each stored once. For identifiers registered while
 * Project.CurrentNamespace is non-empty, it also records the enclosing namespace, which
 * GetLogicalBaseNamespace returns later.
 */
namespace Dorbevo
{
    using System;
    using System.Collections.Generic;

    internal class NamespaceManager
    {
        private List<string> namespaces = new List<string>();
        private Dictionary<string, string> namespaceToBaseNamespace = new Dictionary<string, string>();

        internal void AddNamespace(string identifier)
        {
            if (!this.namespaces.Contains(identifier))
            {
                this.namespaces.Add(identifier);
            }
            string currentNamespace = Project.CurrentNamespace;
            if (currentNamespace.Length > 0)
            {
                // A namespace registered while already current gets no base entry.
                if (currentNamespace == identifier)
                {
                    return;
                }
                // A current namespace ending in the identifier loses its last segment: with
                // current "A.B.C" and identifier "C", the base recorded is "A.B".
                if (currentNamespace.EndsWith("." + identifier))
                {
                    currentNamespace = currentNamespace.Substring(0, currentNamespace.LastIndexOf('.'));
                }
                // The first base recorded for an identifier is kept, and later registrations never
                // overwrite it.
                if (!this.namespaceToBaseNamespace.ContainsKey(identifier))
                {
                    this.namespaceToBaseNamespace.Add(identifier, currentNamespace);
                }
            }
        }

        internal bool ContainsNamespace(string name)
        {
            return this.namespaces.Contains(name);
        }

        internal string GetLogicalBaseNamespace(string identifier)
        {
            if (this.namespaceToBaseNamespace.ContainsKey(identifier))
            {
                return this.namespaceToBaseNamespace[identifier];
            }
            // Identifiers without a recorded base give an empty string rather than null.
            return "";
        }
    }
}
