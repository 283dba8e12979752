using System;
using System.Collections.Generic;

namespace SelectDesktop.Tools.Downloads
{
    /// <summary>
    /// Defines a PatchDownload.
    /// </summary>
    [Serializable()]
    public class PatchDownloadData : DownloadData
    {
        /// <summary>
        /// Gets or sets the ID of the current download.
        /// </summary>
        public Guid CurrentDownloadId { get; set; }
        
        /// <summary>
        /// Gets or sets the queue of download IDs.
        /// </summary>
        public List<Guid> Queue { get; set;}

        /// <summary>
        /// Initializes a new instance of PatchDownload.
        /// </summary>
        public PatchDownloadData()
        {
            // Starts empty rather than null, so code can add to the queue right after construction
            // or deserialisation.
            Queue = new List<Guid>();
        }
    }
}
