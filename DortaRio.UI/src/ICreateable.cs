namespace DortaRio.UI
{
    /// <summary>
    /// An object that can create new entries or instances.
    /// </summary>
    public interface ICreateable
    {
        /// <summary>
        /// An event that is triggered when the instance state changes.
        /// </summary>
        event ClientStateChangedEventHander ClientStateChanged;

        /// <summary>
        /// Creates a new object and assigns default values marking it as target for a future save.
        /// </summary>
        void CreateNew();

        /// <summary>
        /// The current state of the object.
        /// </summary>
        ClientState CurrentState
        {
            // Lets callers enable or disable a create command without calling CreateNew.
            get;
        }



    }

}
