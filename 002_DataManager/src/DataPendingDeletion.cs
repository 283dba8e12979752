/*
 * Plain container carrying two settable lists of GUIDs.
 */
using System;
using System.Collections.Generic;

namespace DataManager
{
    public class DataPendingDeletion
    {
        /// <summary>
        /// Both lists start null until assigned.
        /// </summary>
        public List<Guid> UserIds { get; set; }

        public List<Guid> ProjectIds { get; set; }
    }
}
