/*
 * Exposes the loading dialog as the plugin's entry point.
 */
namespace LANLAVIO.MobileDialog
{
    public interface IMobileDialog
    {
        ILoadingDialog Loading { get; }
    }
}
