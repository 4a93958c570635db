/*
 * Delegate type for the ClientStateChanged events of ICreateable, ISaveable and IDeleteable.
 */
namespace DortaRio.UI
{
    public delegate void ClientStateChangedEventHander(object sender, ClientStateChangedEventArgs e);
}
