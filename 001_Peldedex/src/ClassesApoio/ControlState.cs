/*
 * Snapshots the Enabled and ReadOnly settings of a form and all its nested controls, then writes
 * them back later. The constructor walks the control tree depth-first through GetState, starting
 * with the form itself, and stores one ControlItemState per control name. SetState walks a tree
 * again and restores each control whose name is found in that list. Because entries are matched
 * only by Name, the saved state can be applied to any control tree that uses the same names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Peldedex.ClassesApoio
{
    public class ControlState
    {

        /// <summary>
        /// Per-control snapshot keyed by Name. ReadOnly is read only from TextBoxBase controls and
        /// stays false for everything else.
        /// </summary>
        public class ControlItemState
        {
            public String Name { get; set; }
            public Boolean ReadOnly { get; set; }
            public Boolean Enabled { get; set; }
            public ControlItemState(Control c)
            {
                this.Name = c.Name;
                this.Enabled = c.Enabled;
                ReadOnly = false;
                if (c is TextBoxBase)
                    this.ReadOnly = ((TextBoxBase)c).ReadOnly;
            }
        }

        public List<ControlItemState> Controles { get; private set; }
        public Form Formulario { get; private set; }

        public ControlState(Form formulario)
        {
            this.Formulario = formulario;
            this.Controles = new List<ControlItemState>();
            GetState(this.Formulario);
        }

        /// <summary>
        /// Grava o estado dos controles do formulario
        /// </summary>
        /// <param name="c"></param>
        private void GetState(Control c)
        {
            try
            {

                // Skips any control whose name is already recorded, so the first control seen
                // under a name wins. Later controls with the same name, including further unnamed
                // ones, get no entry of their own.
                if (!this.IsInList(c))
                    this.Controles.Add(new ControlItemState(c));

                if (c.Controls.Count > 0)
                {
                    for (int i = 0; i < c.Controls.Count; i++)
                        this.GetState(c.Controls[i]);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Verifica se o controle está na lista
        /// somente por nome
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private Boolean IsInList(Control c)
        {

            ControlItemState ciss = this.FindReference(c);
            if (ciss == null)
                return false;
            else
                return true;

        }

        /// <summary>
        /// Linear search by Name; returns null when no entry matches.
        /// </summary>
        public ControlItemState FindReference(Control c)
        {
            try
            {
                if (this.Controles == null)
                    this.Controles = new List<ControlItemState>();

                ControlItemState ciss = this.Controles.Find(e => e.Name == c.Name);
                if (ciss == null)
                    return null;
                else
                    return ciss;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Envia o estado gravado para os controles de um dado form
        /// </summary>
        /// <param name="c"></param>
        public void SetState(Control c)
        {

            ControlItemState ciss = FindReference(c);


            if (ciss != null)
            {
                try
                {

                    // Only these control types get Enabled restored. Other types, such as panels
                    // or labels, are left unchanged, but their children are still visited below.
                    if (c is LinkLabel
                        || c is CheckBox
                        || c is Button
                        || c is ComboBox
                        || c is DateTimePicker
                        )
                    {
                        c.Enabled = ciss.Enabled;
                    }

                    // MaskedTextBox and TextBox get both ReadOnly and Enabled back.
                    if (c is MaskedTextBox)
                    {
                        ((MaskedTextBox)c).ReadOnly = ciss.ReadOnly;
                        c.Enabled = ciss.Enabled;
                    }

                    if (c is TextBox)
                    {
                        ((TextBox)c).ReadOnly = ciss.ReadOnly;
                        c.Enabled = ciss.Enabled;

                    }
                }
                catch (Exception)
                {
                }
            }

            // Recursion runs even when this control had no entry, so nested controls are restored
            // too.
            if (c.Controls.Count > 0)
            {
                for (int i = 0; i < c.Controls.Count; i++)
                    this.SetState(c.Controls[i]);
            }

        }
    }

}
