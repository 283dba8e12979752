/*
 * Declares a selectable custom family with a Guid id and a name.
 */
using System;

namespace SelectBusiness.Abstract
{
    public interface ICustomFamilyViewModel
    {
        Guid ID { get; set; }
        string Name { get; set; }

        bool IsSelected { get; set; }
    }
}
