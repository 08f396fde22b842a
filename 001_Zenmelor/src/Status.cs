/*
 * Gives the shared status and error codes that messages carry. Each primary name has a Display
 * description with its readable text. The extra names are aliases with the same numeric values, so
 * they compare equal to their primaries.
 */
using System.ComponentModel.DataAnnotations;

namespace Zenmelor
{
    /// <summary>
    /// Status of a message. The names the parts use for the same state are one value.
    /// </summary>
    public enum Status
    {
        [Display(Description = "Complete")] Complete,
        [Display(Description = "Busy")] Busy,
        [Display(Description = "Warning")] Warning,
        [Display(Description = "Error")] Error,
        /// <summary>
        /// Each of these names has the value of Complete, so a check against NORMAL or OK is a
        /// check against Complete.
        /// </summary>
        NORMAL = Complete, None = Complete, OK = Complete, Default = Complete,
        In_Progress = Busy, WARNING = Warning, FAULT = Error
    }

    /// <summary>
    /// Error of a message.
    /// </summary>
    public enum Error
    {
        [Display(Description = "None")] None,
        [Display(Description = "Connection")] Connection,
        [Display(Description = "Connection lost")] Connection_Lost,
        [Display(Description = "Reconnect")] Connection_ReConnect,
        [Display(Description = "Fatal")] Fatal,
        [Display(Description = "Request")] Request,
        [Display(Description = "Timeout")] Timeout,
        [Display(Description = "Transfer")] Transfer,
        [Display(Description = "Invalid answer")] Invalid_Answer,
        [Display(Description = "Analysis error")] Analysis_Error,
        [Display(Description = "Command failed")] Command_Failed,
        [Display(Description = "Write failed")] Write_Failed,
        [Display(Description = "Download failed")] Download_Failed,
        [Display(Description = "Information unavailable")] INFORMATION_UNAVAILABLE,
        /// <summary>
        /// NONE and Default have the value of None.
        /// </summary>
        NONE = None, Default = None
    }
}
