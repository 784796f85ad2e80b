/*
 * Adds a CP22 time switch branch to a TreeView and sets each node's state image from one bit of
 * the error mask err: image 1 when the bit is clear, 2 when it is set.
 */
using LibraryConstants;
using System.Windows.Forms;

namespace FENLALIO
{
    public class ClockPageCP22 : ClockSYLAVIO
    {
        public ClockPageCP22(int mg, int gp, int loc)
            : base(mg, gp, loc)
        {
        }

        public override void DrawMainTree(TreeView tv, int err, bool showErrors)
        {

            NodeMain = tv.Nodes.Add("CP22 Time Switch");
            NodeTime = NodeMain;

            NodeMain.StateImageIndex = 0;
            // NodeTime is the same node as NodeMain, so this overwrites the state image 0 set
            // just above: 1 when bit 2 is clear, 2 when set.
            if ((err & 2) == 0)
                NodeTime.StateImageIndex = 1;
            else
                NodeTime.StateImageIndex = 2;

            NodeClock = NodeMain.Nodes.Add("Time Switch Programming");
            if ((err & 1) == 0)
                NodeClock.StateImageIndex = 1;
            else
                NodeClock.StateImageIndex = 2;

            // The lines after this call read NodeDefaults, NodeAnnuals and NodeDayplans, so it
            // must run first; it is the inherited overload taking NodeClock.
            DrawMainTree(NodeClock);
            // For example, err = 40 (bits 8 and 32) gives Defaults and Dayplans image 2 and
            // Annuals image 1.
            if ((err & 8) == 0)
                NodeDefaults.StateImageIndex = 1;
            else
                NodeDefaults.StateImageIndex = 2;
            if ((err & 16) == 0)
                NodeAnnuals.StateImageIndex = 1;
            else
                NodeAnnuals.StateImageIndex = 2;
            if ((err & 32) == 0)
                NodeDayplans.StateImageIndex = 1;
            else
                NodeDayplans.StateImageIndex = 2;

        }
    }
}
