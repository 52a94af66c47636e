// Stand-in for Messir.Windows.Forms.TabStrip (a third-party tab-styled ToolStrip): a plain ToolStrip with the
// members the task pane's designer sets.
using System.Windows.Forms;

namespace Messir.Windows.Forms
{
    public class TabStrip : ToolStrip
    {
        ToolStripButton mSelectedTab;

        /// <summary>
        /// Draws the buttons below the strip's line instead of above it (kept for the designer; the plain strip draws
        /// them the same way either way)
        /// </summary>
        public bool FlipButtons { get; set; }

        /// <summary>
        /// Paints with the system's visual styles; when false the strip uses its RenderStyle
        /// </summary>
        public bool UseVisualStyles { get; set; }

        /// <summary>
        /// How the strip is painted (the tool strip's RenderMode)
        /// </summary>
        public ToolStripRenderMode RenderStyle
        {
            get { return RenderMode; }
            set { RenderMode = value; }
        }

        /// <summary>
        /// The button shown as the selected tab (checked); null for none
        /// </summary>
        public ToolStripButton SelectedTab
        {
            get { return mSelectedTab; }
            set
            {
                if (mSelectedTab != null)
                    mSelectedTab.Checked = false;
                mSelectedTab = value;
                if (mSelectedTab != null)
                    mSelectedTab.Checked = true;
            }
        }
    }
}
