/*
 * Holds key and version check results for display. IsValidKey and IsValidVersion are the negations
 * of the stored invalid flags, and FileStatuses starts empty.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class VersionStatusViewModel
    {
        public bool KeyFileExists { get; set; }

        public bool KeyRequired { get; set; }

        public bool IsInvalidKey { get; set; }

        public bool IsValidKey => !IsInvalidKey;

        public bool IsInvalidVersion { get; set; }

        public bool IsValidVersion => !IsInvalidVersion;

        public DateTime KeyExpiryDate { get; set; }

        public List<FileStatusViewModel> FileStatuses { get; set; }

        public VersionStatusViewModel()
        {
            FileStatuses = new List<FileStatusViewModel>();
        }
    }
}
