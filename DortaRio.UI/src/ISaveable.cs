namespace DortaRio.UI
{
    /// <summary>
    /// An object that can be saved.
    /// </summary>
    public interface ISaveable
    {
        /// <summary>
        ///  An event that is triggered when the instance state changes.
        /// </summary>
        event ClientStateChangedEventHander ClientStateChanged;

        /// <summary>
        /// Saves the targeted object.
        /// </summary>
        void Save();

        /// <summary>
        /// The target's current state.
        /// </summary>
        ClientState CurrentState
        {
            // Callers should check for CanSave here before calling Save.
            get;
        }



    }


}
