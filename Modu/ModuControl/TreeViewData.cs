/*
 * Builds a TreeView from a vmap: each row becomes a node whose Tag is an smap built from the row,
 * and the node is nested under the node whose key equals the row's parent column. InstColumn must
 * be called before SetData, because SetData reads the key, parent and display columns. Check and
 * select events are passed to callbacks set by the caller, and ticking a node first ticks its
 * whole subtree. Keys are read back by walking the tree recursively.
 */
using System;
using System.Windows.Forms;
using ModuBase;

namespace ModuControl
{
    // 树数据：TreeView 每个节点一个 smap（节点 Tag），按 Kay/Parent 列建层级
    public class TreeViewData
    {
        private TreeView m_Tree = new TreeView() { Dock = DockStyle.Fill, HideSelection = false };
        private string m_Kay = "";
        private string m_Parent = "";
        private smap m_Column = new smap();
        private string m_RootName = "";
        private Action<smap, bool, int> m_CheckCall;
        private Action<smap> m_SelectCall;

        public TreeViewData()
        {
            m_Tree.AfterCheck += OnAfterCheck;
            m_Tree.AfterSelect += (s, e) => { if (m_SelectCall != null) m_SelectCall(e.Node.Tag as smap ?? new smap()); };
        }

        public Control GetControl()
        {
            return m_Tree;
        }

        // 节点键列、上级列与显示列
        public void InstColumn(string Kay, string Parent, smap Column)
        {
            m_Kay = Kay;
            m_Parent = Parent;
            m_Column = Column;
        }

        public void SetShowCheck()
        {
            m_Tree.CheckBoxes = true;
        }

        // 加一个包含全部节点的根
        public void SetRootName(string Name)
        {
            m_RootName = Name;
        }

        public void SetData(vmap Data)
        {
            m_Tree.BeginUpdate();
            m_Tree.Nodes.Clear();
            map<string, TreeNode> Nodes = new map<string, TreeNode>();
            foreach (smap Row in Data.each())
            {
                // The node text is the row's values for the display columns, with empty ones
                // dropped, joined by spaces; with display columns Code and Name and a row where
                // Code="A1" and Name="", the text is "A1".
                TreeNode Node = new TreeNode(m_Column.GetKay().Tosmap(s => s, s => Row[s]).GetValue().Where(s => s != "").ToStr(" ")) { Tag = new smap() { Row } };
                Nodes.Add(Row[m_Kay], Node);
            }
            // With a root name, every top-level node goes under one extra node whose Tag is null;
            // the key getters skip null-Tag nodes.
            TreeNodeCollection Root = m_RootName == "" ? m_Tree.Nodes : m_Tree.Nodes.Add(m_RootName).Nodes;
            // Every node is created before any is attached, so a child can come before its parent
            // in Data.
            foreach (var Item in Nodes.each())
            {
                string Parent = ((smap)Item.Value.Tag)[m_Parent];
                // A node goes under its parent only when the parent key is non-empty, is not its
                // own key, and belongs to a row in Data; a parent of "" or of an absent key such
                // as "X9" puts the node at the top level.
                if (Parent != "" && Parent != Item.Key && Nodes.find(Parent)) Nodes[Parent].Nodes.Add(Item.Value);
                else Root.Add(Item.Value);
            }
            m_Tree.ExpandAll();
            m_Tree.EndUpdate();
        }

        public void SetCallCheck(Action<smap, bool, int> Call)
        {
            m_CheckCall = Call;
        }

        public void SetCallNodeSelect(Action<smap> Call)
        {
            m_SelectCall = Call;
        }

        // 勾选节点的键
        public vstring GetCheckKay()
        {
            vstring Result = new vstring();
            AddKay(m_Tree.Nodes, Result, true);
            return Result;
        }

        // 选中节点及其下级的键，根或未选为空
        public vstring GetSelectedKay()
        {
            vstring Result = new vstring();
            TreeNode Node = m_Tree.SelectedNode;
            // Returns an empty list when nothing is selected or when the extra root node, whose
            // Tag is null, is selected.
            if (Node == null || Node.Tag == null) return Result;
            Result.Add(((smap)Node.Tag)[m_Kay]);
            AddKay(Node.Nodes, Result, false);
            return Result;
        }

        private void AddKay(TreeNodeCollection Nodes, vstring Result, bool Check)
        {
            foreach (TreeNode Node in Nodes)
            {
                // With Check, only ticked nodes are added, but the walk still goes below unticked
                // nodes, so their ticked descendants are included.
                if (Node.Tag != null && (!Check || Node.Checked)) Result.Add(((smap)Node.Tag)[m_Kay]);
                AddKay(Node.Nodes, Result, Check);
            }
        }

        // 用户勾选：下级随之勾选，再回调
        private void OnAfterCheck(object sender, TreeViewEventArgs e)
        {
            // Changes made in code, including SetCheck's own, arrive as Unknown and are ignored,
            // so the cascade does not recurse or call back once for each child.
            if (e.Action == TreeViewAction.Unknown) return;
            SetCheck(e.Node.Nodes, e.Node.Checked);
            // The callback gets the node's row (an empty smap for the extra root), its new checked
            // state and its index among its siblings.
            if (m_CheckCall != null) m_CheckCall(e.Node.Tag as smap ?? new smap(), e.Node.Checked, e.Node.Index);
        }

        private void SetCheck(TreeNodeCollection Nodes, bool Checked)
        {
            foreach (TreeNode Node in Nodes)
            {
                Node.Checked = Checked;
                SetCheck(Node.Nodes, Checked);
            }
        }
    }
}
