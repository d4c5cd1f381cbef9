// Stand-in for the application's core: backend results and popup settings.
namespace Velranex.Core.Models.General
{
    /// <summary>
    /// Result of a backend call.
    /// </summary>
    public class BackendResult
    {
        public bool Success { get; set; }
        public string? Message { get; set; }
    }

    /// <summary>
    /// Callback that receives the result of a backend call.
    /// </summary>
    public delegate Task BackendResultDelegate(BackendResult result);
}

namespace Velranex.Core.Models.General.Popup
{
    public enum PopupDialogResult
    {
        Ok,
        Confirm,
        Cancel
    }

    public enum DialogType
    {
        Confirm,
        Info,
        Error
    }

    public class PopupSettings
    {
        public string Title { get; set; } = string.Empty;
        public string Message { get; set; } = string.Empty;
        public string ConfirmButtonText { get; set; } = "Ok";
        public string? CancelButtonText { get; set; }
    }
}
