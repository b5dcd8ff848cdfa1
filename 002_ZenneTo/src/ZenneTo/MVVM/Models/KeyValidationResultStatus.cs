namespace ZenneTo.MVVM.Models
{
    /// <summary>
    /// Whether a license key was validated.
    /// </summary>
    public enum KeyValidationResultStatus
    {
        /// <summary>
        /// This is the zero value, so an unset status reads as FAIL.
        /// </summary>
        FAIL,
        SUCCESS_OK
    }
}
