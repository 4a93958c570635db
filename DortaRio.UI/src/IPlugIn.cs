/*
 * Plug-ins register and unregister with an IShell and can show themselves.
 */
namespace DortaRio.UI
{
    public interface IPlugIn
    {
        void RegisterPlugIn(IShell shell);

        void UnregisterPlugIn(IShell shell);

        void ShowPlugIn();

    }
}
