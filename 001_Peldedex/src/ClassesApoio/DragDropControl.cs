/*
 * Lets the user move tree nodes by drag and drop between two TreeViews, a left one and a right
 * one, or within either of them, and shows context menus on right clicks. LoadControls must run
 * first. It stores the trees and menus in public fields, enables dropping, subscribes the handlers
 * to each tree's drag and mouse events, and adds the caller's grouping callback to agruparNo.
 * During a drag, ItemDrag starts the operation and DragEnter and DragOver set the allowed effect.
 * DragDrop then checks the pair, records it in NodeOrigem and NodeDestino, raises agruparNo and
 * moves the node. Subclasses override the virtual handlers to change which targets and clicks are
 * accepted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using System.Drawing;

namespace Peldedex.ClassesApoio
{
    /// <summary>
    /// Declared abstract but has no abstract members, so a subclass only overrides the virtual
    /// handlers whose behaviour it changes.
    /// </summary>
    public abstract class DragDropControl
    {
        /// <summary>
        /// Format name under which DoDragDrop stores a TreeNode passed as data, which is the node's
        /// full type name. Every drag check below looks for it with autoconvert enabled.
        /// </summary>
        protected const string NodeObjectName = "System.Windows.Forms.TreeNode";

        /// <summary>
        /// Raised by DragDrop after NodeOrigem and NodeDestino are set and before the node is
        /// detached, so subscribers still see the node in its old place. Each LoadControls call
        /// adds one more subscription.
        /// </summary>
        public event AcaoTreeview agruparNo;
        /// <summary>
        /// When true, a successful drop ends by scrolling the destination tree back to its first
        /// root, after the moved node was already brought into view.
        /// </summary>
        public bool ScroolToFirstNode { get; set; }

        /// <summary>
        /// Source and target of the last drop that passed every check; written just before
        /// agruparNo is raised so its handler can read both ends.
        /// </summary>
        public TreeNode NodeOrigem = null;
        public TreeNode NodeDestino = null;

        public TreeView tvEsquerda;
        public TreeView tvDireita;

        /// <summary>
        /// Written only by the MouseUp handlers, and only when a right click finds no selected node
        /// in that tree. It is never cleared.
        /// </summary>
        public TreeView SelectedtTreeView;
        public TreeNode SelectedNode;

        /// <summary>
        /// Menus may be null in the base handlers, which skip a null menu. The Alternativo menu is
        /// for a right click on empty space, the other one for a click on a node.
        /// </summary>
        public ContextMenuStrip tvEsquerdaMenu;
        public ContextMenuStrip tvEsquerdaMenuAlternativo;

        public ContextMenuStrip tvDireitaMenu;
        public ContextMenuStrip tvDireitaMenuAlternativo;


        #region Scroll Position

        /// <summary>
        /// nBar selectors for the Win32 scroll-position calls: the horizontal bar or the vertical
        /// bar.
        /// </summary>
        private const int SB_HORZ = 0x0;
        private const int SB_VERT = 0x1;

        /// <summary>
        /// Reads the thumb position of one scroll bar of the window whose handle is passed as an
        /// int.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetScrollPos(int hWnd, int nBar);

        [DllImport("user32.dll")]
        static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw);

        /// <summary>
        /// Packs the horizontal position into X and the vertical position into Y, the layout
        /// SetTreeViewScrollPos expects, so a Point read here can be passed back there.
        /// </summary>
        public Point GetTreeViewScrollPos(TreeView treeView)
        {
            return new Point(GetScrollPos((int)treeView.Handle, SB_HORZ),
                            GetScrollPos((int)(treeView.Handle), SB_VERT));
        }

        public void SetTreeViewScrollPos(TreeView treeView, Point scrollPosition)
        {
            SetScrollPos(treeView.Handle, DragDropControl.SB_HORZ, scrollPosition.X, true);
            SetScrollPos(treeView.Handle, DragDropControl.SB_VERT, scrollPosition.Y, true);
        }
        #endregion
        /// <summary>
        /// Parameterless callback type used both for the grouping event and for DeleteNode's delete
        /// action.
        /// </summary>
        public delegate void AcaoTreeview();

        /// <summary>
        /// Must run before any drag or click is handled. It keeps references to the controls and
        /// subscribes this object's handlers to six events on each tree. The callback is invoked
        /// without a null check on every accepted drop.
        /// </summary>
        public void LoadControls(TreeView tvEsquerda,
                                 TreeView tvDireita,
                                 ContextMenuStrip tvEsquerdaMenu,
                                 ContextMenuStrip tvEsquerdaMenuAlternativo,
                                 ContextMenuStrip tvDireitaMenu,
                                 ContextMenuStrip tvDireitaMenuAlternativo,
                                 AcaoTreeview _AcaoAgruparNode)
        {
            

            // Wraps the callback in a lambda instead of adding it directly. A second LoadControls
            // call therefore makes each drop run the callback twice.
            this.agruparNo += ()
               =>
            {
                _AcaoAgruparNode();
            };

            this.tvEsquerda = tvEsquerda;
            this.tvDireita = tvDireita;

            this.tvEsquerdaMenu = tvEsquerdaMenu;
            this.tvEsquerdaMenuAlternativo = tvEsquerdaMenuAlternativo;

            this.tvDireitaMenu = tvDireitaMenu;
            this.tvDireitaMenuAlternativo = tvDireitaMenuAlternativo;

           

            // Without AllowDrop the tree never raises DragEnter, DragOver or DragDrop.
            tvEsquerda.AllowDrop = true;
            tvEsquerda.DragDrop += new DragEventHandler(tvEsquerda_DragDrop);
            tvEsquerda.DragEnter += new DragEventHandler(tvEsquerda_DragEnter);
            tvEsquerda.DragOver += new DragEventHandler(tvEsquerda_DragOver);
            tvEsquerda.MouseDown += new MouseEventHandler(tvEsquerda_MouseDown);
            tvEsquerda.MouseUp += new MouseEventHandler(tvEsquerda_MouseUp);
            tvEsquerda.ItemDrag += new ItemDragEventHandler(tvEsquerda_ItemDrag);

            tvDireita.AllowDrop = true;
            tvDireita.DragDrop += new DragEventHandler(tvDireita_DragDrop);
            tvDireita.DragEnter += new DragEventHandler(tvDireita_DragEnter);
            tvDireita.DragOver += new DragEventHandler(tvDireita_DragOver);
            tvDireita.MouseDown += new MouseEventHandler(tvDireita_MouseDown);
            tvDireita.MouseUp += new MouseEventHandler(tvDireita_MouseUp);
            tvDireita.ItemDrag += new ItemDragEventHandler(tvDireita_ItemDrag);
        }


        /// <summary>
        /// Sets Checked on every descendant depth-first, then collapses each unchecked node and
        /// fully expands each checked one. treeNode itself is neither checked nor expanded.
        /// </summary>
        public void CheckAllChildNodes(TreeNode treeNode, bool nodeChecked)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                node.Checked = nodeChecked;
                if (node.Nodes.Count > 0)
                {
                    // If the current node has child nodes, call the CheckAllChildsNodes method recursively.
                    this.CheckAllChildNodes(node, nodeChecked);
                }
                // Runs after the recursion, so a checked branch is expanded only once all of its
                // children have been set.
                if (!node.Checked)
                    node.Collapse();
                else
                    node.ExpandAll();
            }
        }

        /// <summary>
        /// Collapses each direct child of parentNode and leaves parentNode itself as it is. A node
        /// with no children returns at once.
        /// </summary>
        public void CollapseTreeBranch(TreeNode parentNode)
        {
            try
            {
                if (parentNode.Nodes.Count < 1)
                    return;
                for (int x = 0; x <= parentNode.Nodes.Count - 1; x++)
                    parentNode.Nodes[x].Collapse();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Opens the menu just below the left edge of the selected node, in the tree's client
        /// coordinates. A selected node is required, because its Bounds are read.
        /// </summary>
        public void ShowContextMenu(TreeView tv, ContextMenu menu)
        {
            try
            {
                Point p = new Point(tv.SelectedNode.Bounds.Left,
                                 tv.SelectedNode.Bounds.Bottom);
                menu.Show(tv, p);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hit-tests the given point with GetNodeAt and makes the result the selection. Any
        /// exception is swallowed.
        /// </summary>
        public void SetSelectedNodeByPosition(TreeView tv, int mouseX, int mouseY)
        {
            TreeNode selectedNode = null;
            try
            {
                Point targetPoint = new Point(mouseX, mouseY);
                tv.PointToClient(targetPoint);
                selectedNode = tv.GetNodeAt(targetPoint);
                // Assigned before the null test, so a click on blank space clears the selection.
                // MouseUp relies on that null to choose the alternative menu.
                tv.SelectedNode = selectedNode;
                if (selectedNode == null)
                    return;
                if (!selectedNode.Bounds.Contains(targetPoint))               
                    return;                   
            }
            catch
            { }
        }

        /// <summary>
        /// Runs AcaoExcluir when a node is selected. If the selected node's Text equals the first
        /// root's Text, the whole tree is also emptied after the action, so any node sharing that
        /// root's text clears the tree too.
        /// </summary>
        public void DeleteNode(TreeView tv, AcaoTreeview AcaoExcluir)
        {
            try
            {
                if (tv.SelectedNode == null)
                    return;
                if (tv.SelectedNode.Text == tv.Nodes[0].Text)
                {
                    AcaoExcluir();
                    tv.Nodes.Clear();
                }
                else
                {
                    AcaoExcluir();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region Drags

        /// <summary>
        /// Offers Move only when the dragged data holds a TreeNode; anything else gets None, which
        /// shows the no-drop cursor.
        /// </summary>
        public virtual void DragEnter(TreeView tv, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(NodeObjectName, true))
                    e.Effect = DragDropEffects.Move;
                else
                    e.Effect = DragDropEffects.None;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs repeatedly while the pointer moves over a tree. It selects the node under the
        /// pointer and refuses the drop when that node or any ancestor has the same Text as the
        /// dragged node, so a node cannot land on itself or inside its own subtree. Nodes are
        /// compared by Text, not by identity.
        /// </summary>
        public virtual void DragOver(TreeView tv, DragEventArgs e)
        {
            try
            {
                //se os dados arrastados não são do tipo TreeNode
                if (!e.Data.GetDataPresent(NodeObjectName, true))
                {
                    // Returns without touching Effect, so the value DragEnter set stays in place.
                    return;
                }

                // Drag events report screen coordinates, so the point is converted to client
                // coordinates before the hit test.
                Point pt = tv.PointToClient(new Point(e.X, e.Y));

                TreeNode destNode = tv.GetNodeAt(pt);

                // Blank space, or a node whose text matches the current selection, skips the
                // ancestor walk and ends in Move. The selection is left unchanged in those cases.
                if (destNode != null && (tv.SelectedNode == null || tv.SelectedNode.Text != destNode.Text))
                {
                    //foca no nó atualmente selecionado
                    tv.SelectedNode = destNode;
                    TreeNode nodeMoving = (TreeNode)e.Data.GetData(NodeObjectName);

                    // Example: dragging B over D on the path A\B\C\D walks D, C and then B,
                    // matches at B and refuses the drop. Over E, a child of A, the walk visits E
                    // and A, finds no match and allows Move.
                    while (destNode != null)
                    {
                        //se há ancestrais. o estado do mouse passa a ser a setinha
                        if (destNode.Text == nodeMoving.Text)
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }
                        //só vai criar um novo nó diferente dos já existentes então é false
                        destNode = destNode.Parent;
                    }
                }

                e.Effect = DragDropEffects.Move;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The target is the tree's current selection, which DragOver set to the node under the
        /// pointer. The checks run in order: the path check in VerificaNodes, then no move of a
        /// node whose text equals its own tree's first root, then no drop onto a node with the same
        /// text. Exceptions are written to debug output and rethrown to the tree handlers.
        /// </summary>
        public virtual void DragDrop(TreeView tv, DragEventArgs e, bool dropOnNewControl)
        {
            try
            {
                if (!e.Data.GetDataPresent(NodeObjectName, true))
                    return;
                dropOnNewControl = false;

                TreeNode nodeMoving = (TreeNode)e.Data.GetData(NodeObjectName);
                TreeNode targetNode = tv.SelectedNode;

                // With no selection, the first root is used as the target before it is checked.
                if (targetNode == null)
                    targetNode = tv.Nodes[0];
                // A non-empty message means the dragged node's text already appears on the
                // target's path. It goes to Fn.msgBox and the drop is abandoned.
                string msgErro = VerificaNodes(nodeMoving, targetNode);
                if (msgErro != string.Empty)
                {
                    Fn.msgBox("Erro : " + msgErro);
                    return;
                }

                // Compares the dragged node with the first root of the tree it came from, which
                // may differ from tv when dragging between trees.
                if (nodeMoving.Text == nodeMoving.TreeView.Nodes[0].Text)
                    return;
                if (targetNode == null)
                    targetNode = tv.Nodes[0];
                if (nodeMoving.Text == targetNode.Text)
                    return;

                NodeOrigem = nodeMoving;
                NodeDestino = targetNode;

                // Requires a subscriber, which LoadControls adds. Nothing has moved yet when it is
                // raised.
                agruparNo();


                // A TreeNode can belong to only one collection at a time, so it must be detached
                // before being appended, here as the last child of the target.
                nodeMoving.Remove();

                if (targetNode == null)
                    tv.Nodes.Add(nodeMoving);
                else
                    targetNode.Nodes.Add(nodeMoving);

                // Shows and selects the moved node. The ScroolToFirstNode branch below can then
                // scroll away from it again.
                nodeMoving.EnsureVisible();
                tv.SelectedNode = nodeMoving;



                if (ScroolToFirstNode)
                {

                    if (NodeDestino.TreeView != null)
                    {
                        NodeDestino.TreeView.Nodes[0].EnsureVisible();
                    }
                }
               
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Splits the target's FullPath on backslashes and compares each segment with the dragged
        /// node's text, trimmed and ignoring case. It returns an upper-cased message naming the
        /// last matching segment and the target, or an empty string if nothing matches. Example:
        /// target path ROOT\GROUP\ITEM with a dragged node " group " matches GROUP, and the message
        /// ends in "GROUP&gt;ITEM". Because the target's own segment is included, a drop onto a
        /// node with the same name is refused.
        /// </summary>
        protected string VerificaNodes(TreeNode drop, TreeNode tgtnode)
        {
            var Resultado = string.Empty;

            var nodes = tgtnode.FullPath.Split('\\');

            foreach (string node in nodes)
            {           
                if (node.Trim().ToUpper().Equals(drop.Text.Trim().ToUpper()))
                {
                    Resultado = "Não será possivel criar a associação :" + node + ">" + tgtnode.Text;
                }
            }

            return Resultado.ToUpper();
        }


        #endregion

        #region Events TreeView1

        /// <summary>
        /// Selects on any button, so a right click moves the selection before MouseUp decides which
        /// menu to open.
        /// </summary>
        public virtual void tvEsquerda_MouseDown(object sender, MouseEventArgs e)
        {
            SetSelectedNodeByPosition(tvEsquerda, e.X, e.Y);

            if (tvEsquerda.SelectedNode == null) { return; }
            else if (e.Button == MouseButtons.Right)
            {

            }
        }

        /// <summary>
        /// On a right-button release, a selected node gets tvEsquerdaMenu. Otherwise this tree is
        /// recorded in SelectedtTreeView and the alternative menu is shown. The menu opens at the
        /// click point in client coordinates; other buttons do nothing.
        /// </summary>
        public virtual void tvEsquerda_MouseUp(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:

                    if (tvEsquerda.SelectedNode == null)
                    {
                        SelectedtTreeView = tvEsquerda;
                        if (tvEsquerdaMenuAlternativo != null)
                            tvEsquerdaMenuAlternativo.Show(tvEsquerda, new Point(e.X, e.Y));
                    }
                    else
                    {
                        if (tvEsquerdaMenu != null)                        
                            tvEsquerdaMenu.Show(tvEsquerda, new Point(e.X, e.Y));                        
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Passes the TreeNode itself as drag data, which is what the NodeObjectName checks look
        /// for. DoDragDrop returns only after the drop completes or is cancelled.
        /// </summary>
        public virtual void tvEsquerda_ItemDrag(object sender, ItemDragEventArgs e)
        {
            tvEsquerda.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        /// <summary>
        /// Both trees share one DragEnter, DragOver and DragDrop path. sender is the tree under the
        /// pointer, which can differ from the tree the drag started in.
        /// </summary>
        public virtual void tvEsquerda_DragEnter(object sender, DragEventArgs e)
        {
            DragEnter((TreeView)sender, e);
        }

        public virtual void tvEsquerda_DragOver(object sender, DragEventArgs e)
        {
            DragOver((TreeView)sender, e);
        }

        /// <summary>
        /// Exceptions from DragDrop are caught here and their message goes to Fn.msgBox, so none
        /// escape the event handler. The finally repeats Fn.Hourglass(false) for the failure path.
        /// </summary>
        public virtual void tvEsquerda_DragDrop(object sender, DragEventArgs e)
        {
            bool dropOnNewControl = false;
            try
            {
                Fn.Hourglass(true);
                DragDrop((TreeView)sender, e, dropOnNewControl);
                Fn.Hourglass(false);
            }
            catch (Exception ex)
            {
                Fn.msgBox(ex.Message, "Atenção", true);
            }
            finally
            {
                Fn.Hourglass(false);
            }

        }

        #endregion

        #region Events TreeView2

        public virtual void tvDireita_ItemDrag(object sender, ItemDragEventArgs e)
        {
            tvDireita.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        public virtual void tvDireita_DragEnter(object sender, DragEventArgs e)
        {
            DragEnter((TreeView)sender, e);
        }

        public virtual void tvDireita_DragOver(object sender, DragEventArgs e)
        {
            DragOver((TreeView)sender, e);
        }

        /// <summary>
        /// The move goes through the same DragDrop on the sender, using its selection as the target
        /// and the same failure handling as the left tree.
        /// </summary>
        public virtual void tvDireita_DragDrop(object sender, DragEventArgs e)
        {
            Point targetPoint = tvDireita.PointToClient(new Point(e.X, e.Y));
            TreeNode targetNode = tvDireita.GetNodeAt(targetPoint);
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));

            try
            {
                Fn.Hourglass(true);
                DragDrop((TreeView)sender, e, false);
                Fn.Hourglass(false);
            }
            catch (Exception ex)
            {
                Fn.msgBox(ex.Message, "Atenção", true);
            }
            finally
            {
                Fn.Hourglass(false);
            }
        }

        public virtual void tvDireita_MouseDown(object sender, MouseEventArgs e)
        {
            SetSelectedNodeByPosition(tvDireita, e.X, e.Y);

            if (tvDireita.SelectedNode == null) { return; }
            else if (e.Button == MouseButtons.Right)
            {

            }
        }

        /// <summary>
        /// Same logic as tvEsquerda_MouseUp, applied to the right tree and its two menus.
        /// </summary>
        public virtual void tvDireita_MouseUp(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:

                    if (tvDireita.SelectedNode == null)
                    {
                        SelectedtTreeView = tvDireita;
                        if (tvDireitaMenuAlternativo != null)
                        {
                            if (tvDireitaMenuAlternativo != null)
                                tvDireitaMenuAlternativo.Show(tvDireita, new Point(e.X, e.Y));
                        }
                    }
                    else
                    {
                        if (tvDireitaMenu != null)
                            tvDireitaMenu.Show(tvDireita, new Point(e.X, e.Y));
                    }

                    break;
                default:
                    return;
            }
        }
        #endregion
    }
}
