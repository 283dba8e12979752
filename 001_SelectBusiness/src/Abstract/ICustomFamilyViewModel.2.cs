using System;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Wrapper object for a simple checkbox in our custom family dropdown list.
    /// </summary>
    public interface ICustomFamilyViewModel
    {
        /// <summary>
        /// The ID of the custom family.
        /// </summary>
        Guid ID { get; set; }

        /// <summary>
        /// The display name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The is-checked flag.
        /// </summary>
        bool IsSelected { get; set; }
    }
}
