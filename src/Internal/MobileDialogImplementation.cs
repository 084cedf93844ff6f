/*
 * Wires the given platform worker into a new loading dialog exposed as Loading.
 */
namespace LANLAVIO.MobileDialog.Internal
{
    internal class MobileDialogImplementation : IMobileDialog
    {
        internal MobileDialogImplementation(ILoadingDialogWorker platformLoading) 
        {
            Loading = new LoadingDialogImplementation(platformLoading);
        }

        public ILoadingDialog Loading { get; }
    }
}
