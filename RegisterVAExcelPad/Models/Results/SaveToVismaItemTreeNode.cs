/*
 * Builds a result tree for the outcome of a save run. The constructor groups the items by the part
 * of each item's Key before the first comma and adds one child node per group. Under each child it
 * adds one leaf per item, coloured by message type, with the message type's integer value stored
 * in Tag. Items in a group stay together by message type, and each type keeps the order in which
 * it first appears.
 */
using System.Linq;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RegisterVAExcelPad.Models.Results
{
    public class SaveToVismaItemTreeNode : System.Windows.Forms.TreeNode
    {
        public SaveToVismaItemTreeNode(System.Collections.Generic.IEnumerable<SaveToVismaResultsModelItem> children, string nodename) : base(nodename)
        {
            // A null Key is treated as empty. A key with no comma forms its own group, so "A,1"
            // and "A,2" share node "A", while "123:4" gets node "123:4".
            var groupedByRegistry = children.GroupBy(x => (x.Key ?? string.Empty).Split(',').FirstOrDefault());
            foreach (var row in groupedByRegistry)
            {
                var registryNode = new TreeNode(row.Key ?? "");
                this.Nodes.Add(registryNode);
                var rowToVisma = row.GroupBy(x => x.MessageType).Select(x => new { x.Key, Items = x.ToArray() });
                foreach (var rtv in rowToVisma)
                {
                    // Within one message type, items with higher Action enum values come first.
                    foreach (var action in rtv.Items.OrderByDescending(x => x.Action))
                    {
                        // Tag holds the numeric message type so code handling the node can read
                        // the category without parsing the text.
                        var y = new TreeNode(action.Message ?? "") { Tag = (int)action.MessageType };
                        switch (action.MessageType)
                        {
                            case E.MessageType.ERROR:
                                y.BackColor = Color.DarkRed;
                                y.ForeColor = Color.White;
                                break;
                            case E.MessageType.ACTION:
                                // A deletion is shown in a warmer colour than other actions, so
                                // removals stand out among successful actions.
                                if (action.Action == E.ExcelPadAddUpdateAction.DELETE)
                                {
                                    y.BackColor = Color.OrangeRed;
                                }
                                else
                                {
                                    y.BackColor = Color.LightGreen;
                                }
                                break;
                            case E.MessageType.QUESTION:
                                y.BackColor = Color.SkyBlue;
                                break;
                            case E.MessageType.VALIDATION:
                                y.BackColor = Color.Khaki;
                                break;
                            case E.MessageType.WARNING:
                                y.BackColor = Color.Peru;
                                y.ForeColor = Color.White;
                                break;
                        }
                        registryNode.Nodes.Add(y);
                    }
                }
            }

        }
    }
}
