namespace DortaRio.UI
{
    /// <summary>
    /// An object that can be deleted.
    /// </summary>
    public interface IDeleteable
    {
        /// <summary>
        ///  An event that is triggered when the instance state changes.
        /// </summary>
       event ClientStateChangedEventHander ClientStateChanged;

        /// <summary>
        /// Deletes the target object.
        /// </summary>
        void Delete();

        /// <summary>
        /// The targeted object's current state.
        /// </summary>
        ClientState CurrentState
        {
            // Callers should check for CanDelete here before calling Delete.
            get;
        }



    }

}
