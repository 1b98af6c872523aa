using System.Security;

namespace GaldeDex.MVVM
{
    /// <summary>
    /// A view that hands its password box's content to the view model on login.
    /// </summary>
    public interface IHavePassword
    {
        SecureString GetPassword();
    }
}
