using System.Windows.Forms;

namespace Configuration
{
    /// <summary>
    /// List view whose check boxes ignore double-clicks, so double-clicking an item does not toggle
    /// its check state.
    /// </summary>
    public class TaskListView : ListView
    {
        bool checkFromDoubleClick = false;

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            if (checkFromDoubleClick)  // If this is not enabled, the event will still occur from pressing spacebar, this is needed to overwrite the original event
            {
                ice.NewValue = ice.CurrentValue;  // This cancels the check event
                // Clear the flag until next double-click, so spacebar, which beleived to not cause the ItemCheck native event, but won't be blocked and keep the items check status based on user's double-click event
                checkFromDoubleClick = false;
            }
            else // If the two click is not fired by user double click, then process it as normal click, which is used by code event
                base.OnItemCheck(ice);
        }
        /// <summary>
        /// A left double-click sets the flag before the base handler, which is what raises the
        /// check change.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Left mouse button double clicked, set a flag so OnItemCheck will know to deny this event
            if (e.Button == MouseButtons.Left && e.Clicks > 1)  // Left button double clicked...
                checkFromDoubleClick = true;

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Any key press clears a pending double-click flag so spacebar toggling still works.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            checkFromDoubleClick = false;  // If user not double-click mouse, and pres space key, disable the blocking function in ItemCheck()
            base.OnKeyDown(e);
        }

    }
}
