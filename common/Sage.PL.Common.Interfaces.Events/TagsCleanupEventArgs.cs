using System;

namespace Sage.PL.Common.Interfaces.Events
{
    public class TagsCleanupEventArgs : EventArgs
    {
        public TagsCleanupEventArgs(string owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// The owner whose tags were dropped.
        /// </summary>
        public string Owner { get; }
    }
}
