// Stand-in for DevComponents.DotNetBar, which no package registry serves: only the members that
// UserControlFileSCC uses, built on the Windows Forms ToolStrip.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle { StyleManagerControlled }

    public enum eItemAlignment { Near, Far }

    public enum eMenuVisibility { VisibleAlways, VisibleIfRecentlyUsed }

    /// <summary>
    /// A toolbar docked in its parent, showing its items in the order they are added.
    /// </summary>
    public class Bar : ToolStrip, ISupportInitialize
    {
        public Bar()
        {
            Items = new SubItemsCollection(base.Items);
            LayoutStyle = ToolStripLayoutStyle.Flow;
        }

        public new SubItemsCollection Items { get; }

        /// <summary>
        /// Style is only stored and changes nothing on screen, whereas DotNetBar's Bar applies the
        /// chosen style.
        /// </summary>
        public eDotNetBarStyle Style { get; set; }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout();
        }
    }

    public class SubItemsCollection
    {
        private readonly ToolStripItemCollection items;

        internal SubItemsCollection(ToolStripItemCollection items)
        {
            this.items = items;
        }

        public void AddRange(BaseItem[] baseItems)
        {
            foreach (BaseItem baseItem in baseItems)
                items.Add(baseItem.item);
        }
    }

    /// <summary>
    /// An item of a Bar, shown through the ToolStripItem that it wraps.
    /// </summary>
    public class BaseItem : Component
    {
        internal readonly ToolStripItem item;

        protected BaseItem(ToolStripItem item)
        {
            this.item = item;
        }

        public string Name
        {
            get { return item.Name; }
            set { item.Name = value; }
        }

        public string Text
        {
            get { return item.Text; }
            set { item.Text = value; }
        }
    }

    public class ButtonItem : BaseItem
    {
        public ButtonItem() : base(new ToolStripButton())
        {
        }

        public bool Enabled
        {
            get { return item.Enabled; }
            set { item.Enabled = value; }
        }

        public Image Image
        {
            get { return item.Image; }
            set { item.Image = value; }
        }

        public string Tooltip
        {
            get { return item.ToolTipText; }
            set { item.ToolTipText = value; }
        }

        public event EventHandler Click
        {
            add { item.Click += value; }
            remove { item.Click -= value; }
        }
    }

    public class LabelItem : BaseItem
    {
        public LabelItem() : base(new ToolStripLabel())
        {
        }

        public eItemAlignment ItemAlignment
        {
            get { return item.Alignment == ToolStripItemAlignment.Right ? eItemAlignment.Far : eItemAlignment.Near; }
            set { item.Alignment = value == eItemAlignment.Far ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left; }
        }
    }

    /// <summary>
    /// Wraps an empty label, and AllowItemResize and MenuVisibility are only stored; DotNetBar's
    /// ControlContainerItem hosts a control inside the bar.
    /// </summary>
    public class ControlContainerItem : BaseItem
    {
        public ControlContainerItem() : base(new ToolStripLabel())
        {
        }

        public bool AllowItemResize { get; set; }

        public eMenuVisibility MenuVisibility { get; set; }
    }
}
