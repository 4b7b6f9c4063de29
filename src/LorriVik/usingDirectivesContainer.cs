/*
 * Collects the namespaces and files named by using directives, and maps each namespace to the
 * declaration namespace that was current when it was first added, so callers can later look up a
 * qualifying prefix for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorriVik
{
    class usingDirectivesContainer
    {
        List<string> namespaces = new List<string>();
        System.Collections.Generic.Dictionary<string, string> sameFileNamespaces = new System.Collections.Generic.Dictionary<string, string>();
        internal List<string> files = new List<string>();

        public usingDirectivesContainer()
        {
        }

        internal void addNamespace(string n)
        {
            if (!Contains(n))
                namespaces.Add(n);

            string c = DeclarationScope.NamespaceName;
            if (c.Length > 0)
                if (c == n)
                    return;
                else
                {
                    // For example, a current namespace of "A.B" with n of "B" maps "B" to "A";
                    // only the last segment is dropped.
                    if (c.EndsWith("." + n))
                        c = c.Substring(0, c.LastIndexOf('.'));

                    // Only the first mapping for a name is kept, and later scopes never overwrite
                    // it.
                    if (!sameFileNamespaces.ContainsKey(n))
                        sameFileNamespaces.Add(n, c);
                }
        }

        internal void addFile(string f)
        {
            if (!files.Contains(f))
                files.Add(f);
        }

        internal bool Contains(string n)
        {
            return namespaces.Contains(n);
        }

        internal string getFullyQualifyingNamespace(string usingNamespace)
        {
            if (sameFileNamespaces.ContainsKey(usingNamespace))
                return sameFileNamespaces[usingNamespace];
            // Unmapped names give an empty string, not null.
            return "";
        }
    }
}
