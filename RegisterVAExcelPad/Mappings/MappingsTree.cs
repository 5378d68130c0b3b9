/*
 * Builds a tree of mapping nodes and keeps every added node in a dictionary keyed by its path
 * string, so a node can be found by path without walking the tree. Callers create the root with
 * AddRootNode and then attach children through the AddNode overloads. Each overload registers the
 * node in the lookup before appending it to the parent's Children. A node's path key is computed
 * from its chain of Parent links, so Parent must be set before the node is registered. Adding a
 * second node with the same path throws.
 */
using BELNOLIOCommonClasses.Helpers;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Models.Excel.Templates;
using System;
using System.Collections.Generic;

namespace RegisterVAExcelPad.Mappings
{
    public class MappingsTree
    {
        public MappingsTreeNode Root { get; set; }
        /// <summary>
        /// Maps each node's HashCode path to the node; the add and remove methods keep it in step
        /// with Children.
        /// </summary>
        private Dictionary<string, MappingsTreeNode> HashDict { get; set; }

        public MappingsTree()
        {
            this.HashDict = new Dictionary<string, MappingsTreeNode>();
        }

        /// <summary>
        /// The dictionary key is read from node.Parent, not from the parent argument, so
        /// node.Parent must already point at parent for GetByKey to find the node later.
        /// </summary>
        public void AddNode(MappingsTreeNode parent, MappingsTreeNode node)
        {
            this.AddToHashDict(node);
            parent.Children.Add(node);
        }

        /// <summary>
        /// Only this node's own entry leaves the lookup; entries of its descendants are not
        /// touched.
        /// </summary>
        public void RemoveNode(MappingsTreeNode parent, MappingsTreeNode node)
        {
            this.RemoveFromHashDict(node);
            parent.Children.Remove(node);
        }

        internal MappingsTreeNode AddRootNode()
        {
            // Create the root node if it does not exist
            if (this.HasRoot() == false)
                this.Root = new MappingsTreeNode(0, "root");

            this.AddToHashDict(this.Root);

            return this.Root;
        }

        internal MappingsTreeNode AddNode(MappingsTreeNode root, int key, string val, Interfaces.ITemplateItem t)
        {
            var node = new MappingsTreeNode(key, val, root, t);
            this.AddToHashDict(node);
            root.Children.Add(node);

            return node;
        }

        /// <summary>
        /// Uses the enum's integer value as the key and the name from ExcelEnumHelper as the label,
        /// and wraps the field in a StaticExportTemplateItem.
        /// </summary>
        internal MappingsTreeNode AddNode(MappingsTreeNode root, E.ExcelFields eval)
        {
            var item = new StaticExportTemplateItem(eval);
            var node = new MappingsTreeNode(
                (int)eval,
                ExcelEnumHelper.GetExcelFieldNameAttributeExcelName(eval),
                root,
                item
            );
            this.AddToHashDict(node);
            root.Children.Add(node);

            return node;
        }

        internal MappingsTreeNode AddNode(MappingsTreeNode root, int key, string val)
        {
            var node = new MappingsTreeNode(key, val, root);
            this.AddToHashDict(node);
            root.Children.Add(node);

            return node;
        }

        internal MappingsTreeNode AddNode(MappingsTreeNode root, E.MappingRegistrys eval)
        {
            var node = new MappingsTreeNode((int)eval, EnumHelper.GetDescription(eval), root);
            this.AddToHashDict(node);
            root.Children.Add(node);

            return node;
        }

        /// <summary>
        /// Every add method calls this before Children.Add, so a duplicate path throws before the
        /// parent's Children is changed.
        /// </summary>
        private void AddToHashDict(MappingsTreeNode node)
        {
            if (this.HashDict.ContainsKey(node.HashCode))
                throw new Exception("A node with the given key already exists");

            this.HashDict.Add(node.HashCode, node);
        }

        private void RemoveFromHashDict(MappingsTreeNode node)
        {
            if (this.HashDict.ContainsKey(node.HashCode))
                this.HashDict.Remove(node.HashCode);
        }

        public MappingsTreeNode GetByKey(string key)
        {
            if (this.HashDict.ContainsKey(key))
                return this.HashDict[key];
            return null;
        }

        private bool HasRoot()
        {
            return this.Root != null;
        }
    }

    public class MappingsTreeNode
    {
        public List<MappingsTreeNode> Children { get; set; } = new List<MappingsTreeNode>();

        public MappingsTreeNode()
        {
            this.Children = new List<MappingsTreeNode>();
        }

        public MappingsTreeNode(int key, string value, MappingsTreeNode root)
            : this()
        {
            this.Key = key;
            this.Value = value;
            this.Parent = root;
        }

        public MappingsTreeNode(int key, string value)
            : this()
        {
            this.Key = key;
            this.Value = value;
            this.Parent = null;
        }

        public MappingsTreeNode(int key, string value, MappingsTreeNode parent, Interfaces.ITemplateItem titem) : this()
        {
            this.Key = key;
            this.Value = value;
            this.Parent = parent;
            this.TemplateItem = titem;
        }

        public int Key { get; set; }
        public string Value { get; set; }
        public MappingsTreeNode Parent { get; set; }
        public Interfaces.ITemplateItem TemplateItem {get; set; }

        /// <summary>
        /// Builds the path from the root down. The root returns an empty string, its direct
        /// children return their key alone, and deeper nodes join the parent path and the key with
        /// an underscore: root → key 3 → key 7 gives "3" and then "3_7". It is recomputed
        /// recursively on every read.
        /// </summary>
        public string HashCode
        {
            get
            {
                if (this.Parent == null)
                    return string.Empty;

                var parentHash = this.Parent.HashCode;

                if (string.IsNullOrEmpty(parentHash) == true)
                    return this.Key.ToString();

                return $"{parentHash}_{this.Key.ToString()}";
            }
        }
    }
}
