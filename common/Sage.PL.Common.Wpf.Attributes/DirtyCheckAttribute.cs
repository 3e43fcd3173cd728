using System;

namespace Sage.PL.Common.Wpf.Attributes
{
    /// <summary>
    /// Marks a property whose change makes a <see cref="Sage.PL.Common.Wpf.ViewModel.DirtyCheckViewModel"/> dirty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class DirtyCheckAttribute : Attribute
    {
    }
}
