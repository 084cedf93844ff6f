using System.Threading.Tasks;
using LANLAVIO.MobileDialog.Internal;

namespace LANLAVIO.MobileDialog
{
    /// <summary>
    /// The LoadingOptions instance passed in identifies which dialog an update or dismiss refers
    /// to.
    /// </summary>
    internal interface ILoadingDialogWorker
    {
        // True when a dialog is up once it completes.
        Task<bool> ShowAsync(LoadingOptions options);

        Task UpdateAsync(LoadingOptions options);

        Task DismissAsync(LoadingOptions options);
    }
}
