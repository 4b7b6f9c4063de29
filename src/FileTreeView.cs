/*
 * Builds a TreeView of file paths under one root folder node, with folders sorted ahead of files
 * at each level. Folder nodes are indexed in folderNodes by their TreeNode.FullPath, so input
 * paths must start with the root name and use the same separator as the tree's paths. Folder nodes
 * are marked by a Tag of FolderKey and file nodes by an empty Tag. Removal prunes folders left
 * empty, and Files reads the file paths back in tree order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

internal class FileTreeView { const string FolderKey = "DorbevoFolderKey";
 const int FolderImageIndex = 0;
 const int FileImageIndex = 1;
    private TreeView treeView;
    private TreeNode rootNode;
    private Dictionary<string, TreeNode> folderNodes = new Dictionary<string, TreeNode>();
    private string rootName;
  internal FileTreeView(TreeView treeView, string rootName, List<string> files)
  {
   this.rootName = rootName;
   this.treeView = treeView;
   // With no files, no root is made here; AddFile makes it later whenever the tree is empty.
   if (files.Count > 0)
   {
    AddRootNode();
    AddFiles(files);
   }
  }
  private void AddRootNode()
  {
   rootNode = treeView.Nodes.Add(rootName, rootName, FolderImageIndex, FolderImageIndex);
   rootNode.Tag = FolderKey;
   folderNodes.Add(rootName, rootNode);
  }
  private void AddFile(string filePath)
  {
   if (treeView.Nodes.Count == 0)
    AddRootNode();
   string folder = FileHelper.RemoveLastPathPart(filePath);
   string fileName = FileHelper.GetLastPathPart(filePath);
   // For example, with Proj\src already known, the file Proj\src\a\b\x.cs has folder Proj\src\a\b.
   // The deepest match is Proj\src and the remainder is a\b, so the loop adds a and the last call
   // adds b.
   if (!folderNodes.ContainsKey(folder))
   {
    TreeNode deepest = FindDeepestFolder(folder, rootNode);
    string deepestPath = deepest.FullPath;
    string remainder = folder.Substring(deepestPath.Length).TrimStart(new char[] { Path.DirectorySeparatorChar
 });
    TreeNode current = deepest;
    int separatorIndex = -1;
    while ((separatorIndex = remainder.IndexOf(Path.DirectorySeparatorChar)) > -1)
    {
     string folderName = remainder.Substring(0, separatorIndex);
     current = AddFolderNode(current, folderName);
     remainder = remainder.Substring(separatorIndex).TrimStart(new char[] { Path.DirectorySeparatorChar
 });
    }
    AddFolderNode(current, remainder);
   }
   AddFileNode(folderNodes[folder], fileName);
  }
  private TreeNode AddFileNode(TreeNode parent, string fileName)
  {
   TreeNode node = null;
   if (parent.Nodes.Count == 0)
    node = parent.Nodes.Add(fileName, fileName, FileImageIndex, FileImageIndex);
   else
   {
    bool inserted = false;
    for (int i = 0; i < parent.Nodes.Count; i++)
    {
     // Folders are skipped, so a file always lands after them, before the first file whose text
     // sorts after the new name.
     if (parent.Nodes[i].Tag.ToString() != FolderKey && parent.Nodes[i].Text.CompareTo(fileName) > 0)
     {
      node = parent.Nodes.Insert(i, fileName, fileName, FileImageIndex, FileImageIndex);
      inserted = true;
      break;
     }
    }
    if (!inserted)
     node = parent.Nodes.Add(fileName, fileName, FileImageIndex, FileImageIndex);
   }
   node.Tag = "";
   return node;
  }
  private TreeNode AddFolderNode(TreeNode parent, string folderName)
  {
   TreeNode node = null;
   if (parent.Nodes.Count > 0)
   {
    bool inserted = false;
    for (int i = 0; i < parent.Nodes.Count; i++)
    {
     // Inserting before the first file, or before the first folder that sorts later, keeps folders
     // ahead of files and in order among themselves.
     if (parent.Nodes[i].Text.CompareTo(folderName) > 0 || parent.Nodes[i].Tag.ToString() != FolderKey)
     {
      node = parent.Nodes.Insert(i, folderName, folderName, FolderImageIndex, FolderImageIndex);
      inserted = true;
      break;
     }
    }
    if (!inserted)
     node = parent.Nodes.Add(folderName, folderName, FolderImageIndex, FolderImageIndex);
   }
   else
   {
    node = parent.Nodes.Add(folderName, folderName, FolderImageIndex, FolderImageIndex);
   }
   node.Tag = FolderKey;
   // The key is read after the node is in the tree, since FullPath depends on its position there.
   if (!folderNodes.ContainsKey(node.FullPath))
    folderNodes.Add(node.FullPath, node);
   return node;
  }
  private TreeNode FindDeepestFolder(string folderPath, TreeNode startNode)
  {
   TreeNode current = startNode;
   bool done = false;
   while (!done)
   {
    bool found = false;
    foreach (TreeNode child in current.Nodes)
    {
     // The trailing separator stops a folder such as src from matching a path under src2.
     if (folderPath == child.FullPath || OrdinalStringExtensions.StartsWithOrdinal(folderPath, child.FullPath + Path.DirectorySeparatorChar))
     {
      current = child;
      found = true;
      break;
     }
    }
    if (!found)
    {
     done = true;
     break;
    }
   }
   return current;
  }
  internal TreeNode FindChildNode(string fullPath, TreeNode parent)
  {
   foreach (TreeNode child in parent.Nodes)
   {
    if (child.TreeView != null && child.FullPath == fullPath)
     return child;
   }
   return null;
  }
  internal void RemoveNode(TreeNode node)
  {
   if (node != null)
   {
    if (node.Tag.ToString() == FolderKey)
    {
     string folderPath = node.FullPath;
     if (folderNodes.ContainsKey(folderPath))
      folderNodes.Remove(folderPath);
     HashSet<string> keysToRemove = new HashSet<string>();
     // Keys of all folders below the removed one go too. They are collected first because a
     // Dictionary cannot be changed while it is being enumerated.
     foreach (string key in folderNodes.Keys)
     {
      if (key == folderPath || OrdinalStringExtensions.StartsWithOrdinal(key, folderPath + Path.DirectorySeparatorChar))
       keysToRemove.Add(key);
     }
     foreach (string key in keysToRemove)
      folderNodes.Remove(key);
    }
    TreeNode current = node;
    TreeNode topmost = current;
    // Climbs through ancestors whose only child is the current branch, so removing the last file
    // of a folder removes the emptied folders as well. For example, if Root holds only a, a holds
    // only b, and b holds only x.cs, removing x.cs climbs to Root and removes it whole.
    while (current.Parent != null)
    {
     current = current.Parent;
     if (current.Nodes.Count != 1)
      break;
     else
     {
      if (folderNodes.ContainsKey(current.FullPath))
       folderNodes.Remove(current.FullPath);
      topmost = current;
     }
    }
    topmost.Remove();
    // Clearing rootNode makes Files return an empty list, and the next AddFile recreates the root.
    if (treeView.Nodes.Count == 0)
     rootNode = null;
   }
  }
  internal void AddFiles(List<string> files)
  {
   foreach (string file in files)
    AddFile(file);
   treeView.ExpandAll();
  }
  internal List<string> Files
  {
   get
   {
    List<string> files = new List<string>();
    if (rootNode != null)
     CollectFiles(rootNode, files);
    return files;
   }
  }
  internal void CollectFiles(TreeNode node, List<string> files)
  {
   if (node.Tag.ToString() == FolderKey)
   {
    if (node.Nodes != null)
    {
     foreach (TreeNode child in node.Nodes)
     {
      if (child.Tag.ToString() == FolderKey)
       CollectFiles(child, files);
      else
       files.Add(child.FullPath);
     }
    }
   }
   else
    files.Add(node.FullPath);
  }
 }
