using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FENLALIO
{
    /// <summary>
    /// Holds the groups of one master group. Group numbers are expected to be unique because
    /// lookups return the first match.
    /// </summary>
    public class MasterGroup : SYLAVIOData
    {
        /// <summary>
        /// the list of Groups 
        /// </summary>
        public List<Group> theGroups = new List<Group>();

        /// <summary>
        /// Master Group Number of the Group.
        /// </summary>
        public MasterGroup(int mg)
            : base(mg, 0)
        {
        }

        /// <summary>
        /// Copy constructorn for the MasterGroup
        /// </summary>
        /// <param name="theMG">The MasterGroup to copy</param>
        public MasterGroup(MasterGroup theMG)
            : base(theMG.MasterGroupNumber, 0)
        {
            // Each group is copied, so the new master group shares no Group objects with the
            // source.
            foreach (Group gp in theMG.theGroups)
                theGroups.Add(new Group(gp));
        }

        /// <summary>
        /// Desturctor
        /// </summary>
        ~MasterGroup()
        {
            theGroups.RemoveRange(0, theGroups.Count);
        }

        /// <summary>
        /// Search method for Group
        /// </summary>
        /// <param name="gpn">Group Number to find</param>
        /// <returns>Group of gpn if found else null</returns>
        public Group FindGroup(int gpn)
        {
            foreach (Group gp in theGroups)
            {
                if (gp.GroupNumber == gpn)
                    return gp;
            }
            return null;
        }

        /// <summary>
        /// Find or create a Group
        /// </summary>
        /// <param name="gpn">The group to find</param>
        /// <returns>The group</returns>
        public Group FindCreateGroup(int gpn)
        {
            Group gp = FindGroup(gpn);
            if (gp == null)
            {
                // The group is added under a placeholder name and then found again so the caller
                // gets the instance that is stored in the list.
                theGroups.Add(new Group("Not Named", MasterGroupNumber, gpn));
                gp = FindGroup(gpn);
            }
            return gp;
        }

        /// <summary>
        /// Finds a group by its TreeNode
        /// </summary>
        /// <param name="tn">The tree node that belongs to a group</param>
        /// <returns>The group that corresponds to the tn.</returns>
        public Group FindGroup(TreeNode tn)
        {
            foreach (Group gp in theGroups)
            {
                if (gp.IsYourNode(tn) == true)
                    return gp;
            }
            return null;
        }

        /// <summary>
        /// Deletes the Gropu identified by gpn
        /// </summary>
        /// <param name="gpn">The Group Number of the group to delete</param>
        public void DeleteGroup(int gpn)
        {
            // Removing at i moves the next element into i, and the loop then moves past it. Two
            // matching groups next to each other would not both be removed.
            for (int i = 0; i < theGroups.Count; i++)
            {
                if (theGroups[i].GroupNumber == gpn)
                    theGroups.RemoveAt(i);
            }
        }

        /// <summary>
        /// Find or Create the group (by group number) and assign a name
        /// </summary>
        /// <param name="gpn">The group number for the desired group</param>
        /// <param name="name">The name to assign to the group</param>
        /// <returns>The Group</returns>
        public Group FindCreateGroup(int gpn, string name)
        {
            Group gp = this.FindCreateGroup(gpn);
            gp.GroupName = name;
            return gp;
        }

    } // class
} // FenlaLio
