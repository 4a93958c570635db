/*
 * Shell contract: exposes security credentials and sets status, with or without a message.
 */
using DortaRio.Security;

namespace DortaRio.UI
{
    public interface IShell
    {
        SecurityCredential Credentials
        {
            get;
        }

        void SetStatus(string message);
        void SetStatus();

    }

}
