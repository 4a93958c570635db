using System;

namespace DortaRio.UI
{
    /// <summary>
    /// The state of an object with respect to the actions supported by that object.
    /// </summary>
    [Flags]public enum ClientState : int
    {
        /// <summary>
        /// This object is in an unavailable mode, due to lack of resources or lack of an operation in focus.
        /// </summary>
        Unavailable = 1,
        /// <summary>
        /// This object is available for processing or resources.
        /// </summary>
        Ready = 2,
        /// <summary>
        /// This object is able to create new items.
        /// </summary>
        CanCreate = 4,
        /// <summary>
        /// This object is able to save items.
        /// </summary>
        CanSave = 8,
        /// <summary>
        /// This object is able to delete items.
        /// </summary>
        CanDelete = 16,
    }

}
