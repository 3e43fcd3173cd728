/*
 * Declares flag enums for collection access and for implicit-use targets and kinds, plus a plain
 * enum of assertion conditions; members of the flag enums combine by bitwise OR.
 */
using System;

namespace Contacts.BusinessLayer.Annotations
{
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        /// <summary>
        /// Equals 6 (2 | 4), so setting it also sets ModifyExistingContent.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }

    public enum AssertionConditionType
    {
        IS_TRUE = 0, 
        IS_FALSE = 1,
        IS_NULL = 2, 
        IS_NOT_NULL = 3, 
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Equals 7: Access, Assign and fixed-signature instantiation, but not the value 8.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
