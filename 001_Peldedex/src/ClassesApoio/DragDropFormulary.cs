/*
 * Variants of DragDropControl that change which clicks open menus and which drop targets are
 * accepted. DragDropGenerico keeps every base behaviour. DragDropSelecaoInventario and
 * DragDropSelecaoItens replace the ancestor walk in DragOver with rules on ImageIndex and Tag
 * type. A node can then only be dropped under a chain of nodes whose ImageIndex is 0 and whose
 * ImageIndex and Tag type both differ from the dragged node's. DragDropSelecaoNfe derives from
 * DragDropSelecaoItens, inherits its DragOver, and opens either tree's menu only for nodes with
 * ImageIndex 0.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Peldedex.ClassesApoio
{
    public class DragDropGenerico : DragDropControl
    {
        public DragDropGenerico()
        {
           
        }
    }
    /// <summary>
    /// Keeps the base right-tree MouseUp with both menus, but its left-tree MouseUp never shows the
    /// alternative menu.
    /// </summary>
    public class DragDropSelecaoInventario : DragDropControl
    {
        public override void tvEsquerda_MouseDown(object sender, MouseEventArgs e)
        {
            SetSelectedNodeByPosition(tvEsquerda, e.X, e.Y);

            if (tvEsquerda.SelectedNode == null) { return; }
            else if (e.Button == MouseButtons.Right)
            {

            }
        }

        /// <summary>
        /// Opens tvEsquerdaMenu for any selected node and does nothing on empty space. The menu is
        /// shown without a null check, so it has to be passed to LoadControls.
        /// </summary>
        public override void tvEsquerda_MouseUp(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    if (tvEsquerda.SelectedNode == null) return;
                    var node = tvEsquerda.SelectedNode;
                    tvEsquerdaMenu.Show(tvEsquerda, new Point(e.X,e.Y));
                    break;
                default:
                    return;
            }
        }

        public override void tvDireita_MouseDown(object sender, MouseEventArgs e)
        {
            SetSelectedNodeByPosition(tvDireita, e.X, e.Y);

            if (tvDireita.SelectedNode == null) { return; }
            else if (e.Button == MouseButtons.Right)
            {

            }
        }

        /// <summary>
        /// Unlike the base version, the selection follows the pointer even over blank space and is
        /// cleared there. DragDrop then falls back to the tree's first root as its target.
        /// </summary>
        public override void DragOver(TreeView tv, DragEventArgs e)
        {
            try
            {
                //se os dados arrastados não são do tipo TreeNode
                if (!e.Data.GetDataPresent(NodeObjectName, true))
                {
                    return;
                }
                Point pt = tv.PointToClient(new Point(e.X, e.Y));
                TreeNode destNode = tv.GetNodeAt(pt);
                tv.SelectedNode = destNode;
                TreeNode nodeMoving = (TreeNode)e.Data.GetData(NodeObjectName);

                // Example: dragging a node with ImageIndex 2 over a node with ImageIndex 0, whose
                // parent also has ImageIndex 0 and whose Tags are of other types, ends in Move. A
                // dragged node with ImageIndex 0 is refused at the first node, and any ancestor
                // with a nonzero ImageIndex also refuses.
                while (destNode != null)
                {
                    if (destNode.ImageIndex == nodeMoving.ImageIndex)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                    else if (Convert.ToInt32(destNode.ImageIndex) != 0)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                    // Tag types are compared at every level of the chain, so a Tag of the dragged
                    // node's runtime type anywhere above the target blocks the drop. Both Tags are
                    // dereferenced and must be set.
                    if (destNode.Tag.GetType() == nodeMoving.Tag.GetType())
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                    //só vai criar um novo nó diferente dos já existentes então é false
                    destNode = destNode.Parent;
                }
                e.Effect = DragDropEffects.Move;

            }
            catch (Exception)
            {
                throw;
            }
        }
    }
    /// <summary>
    /// Builds on DragDropSelecaoItens and keeps its DragOver. It adds the ImageIndex 0 rule to the
    /// right tree's menu as well.
    /// </summary>
    public class DragDropSelecaoNfe : DragDropSelecaoItens
    {
        public override void tvEsquerda_MouseDown(object sender, MouseEventArgs e)
        {
            SetSelectedNodeByPosition(tvEsquerda, e.X, e.Y);

            if (tvEsquerda.SelectedNode == null) { return; }
            else
            {
                // Tag is typed object, so == against the literal compares references. It matches
                // only when Tag holds that same string instance.
                if (tvEsquerda.SelectedNode.Tag != "Nó Principal") return;
                if (e.Button == MouseButtons.Right)
                {

                }
            }
        }

        public override void tvDireita_MouseDown(object sender, MouseEventArgs e)
        {
            SetSelectedNodeByPosition(tvDireita, e.X, e.Y);

            if (tvDireita.SelectedNode == null) { return; }
            else
            {
                if (tvDireita.SelectedNode.Tag == "Nó Principal") return;
                if (e.Button == MouseButtons.Right)
                {

                }
            }
        }

        /// <summary>
        /// Only nodes with ImageIndex 0 open tvEsquerdaMenu; any other node and empty space open
        /// nothing.
        /// </summary>
        public override void tvEsquerda_MouseUp(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    if (tvEsquerda.SelectedNode == null) return;
                    var node = tvEsquerda.SelectedNode;
                    if (node.ImageIndex == 0)
                    {
                        tvEsquerdaMenu.Show(tvEsquerda, new Point(e.X, e.Y));
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Same ImageIndex 0 rule for the right tree. tvDireitaMenu is used without a null check.
        /// </summary>
        public override void tvDireita_MouseUp(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    if (tvDireita.SelectedNode == null) return;
                    var node = tvDireita.SelectedNode;
                    if (node.ImageIndex == 0)
                    {
                        tvDireitaMenu.Show(tvDireita, new Point(e.X, e.Y));
                    }
                    break;
                default:
                    return;
            }
        }
    }
    /// <summary>
    /// Item selection variant. Its left-tree handlers act on tvEsquerda, so right clicks on the left
    /// tree select and open menus in the left tree.
    /// </summary>
    public class DragDropSelecaoItens : DragDropControl
    {

        public override void tvEsquerda_MouseDown(object sender, MouseEventArgs e)
        {
            // The left tree's mouse coordinates are used to hit-test tvEsquerda.
            SetSelectedNodeByPosition(tvEsquerda, e.X, e.Y);

            if (tvEsquerda.SelectedNode == null) { return; }
            else
            {
                // Reference comparison, as Tag is object: only the identical string instance
                // matches.
                if (tvEsquerda.SelectedNode.Tag == "Principal") return;
                if (e.Button == MouseButtons.Right)
                {

                }
            }
        }

        /// <summary>
        /// Only a selected node with ImageIndex 0 opens tvEsquerdaMenu; empty space opens nothing.
        /// </summary>
        public override void tvEsquerda_MouseUp(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    if (tvEsquerda.SelectedNode == null) return;
                    var node = tvEsquerda.SelectedNode;
                    if (node.ImageIndex == 0)
                    {
                        tvEsquerdaMenu.Show(tvEsquerda, new Point(e.X, e.Y));
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Same rules as DragDropSelecaoInventario.DragOver. DragDropSelecaoNfe inherits this
        /// version.
        /// </summary>
        public override void DragOver(TreeView tv, DragEventArgs e)
        {
            try
            {
                //se os dados arrastados não são do tipo TreeNode
                if (!e.Data.GetDataPresent(NodeObjectName, true))
                {
                    return;
                }
                Point pt = tv.PointToClient(new Point(e.X, e.Y));
                TreeNode destNode = tv.GetNodeAt(pt);
                // Cleared over blank space, so a drop there targets the first root of tv.
                tv.SelectedNode = destNode;
                TreeNode nodeMoving = (TreeNode)e.Data.GetData(NodeObjectName);

                while (destNode != null)
                {
                    if(destNode.ImageIndex == nodeMoving.ImageIndex)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                    else if (Convert.ToInt32(destNode.ImageIndex) != 0)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                    if(destNode.Tag.GetType() == nodeMoving.Tag.GetType())
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                    //só vai criar um novo nó diferente dos já existentes então é false
                    destNode = destNode.Parent;
                }
                e.Effect = DragDropEffects.Move;

            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
