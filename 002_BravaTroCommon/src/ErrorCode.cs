namespace BravaTro.Common
{
    /// <summary>
    /// The error codes that the service sends in the errorCode node of a SOAP fault's detail.
    /// </summary>
    public enum ErrorCode
    {
        Undefined,
        Invalid,
        UserPasswordMismatch,
        InterviewIdWrong,
        NonExistentInterviewCode,
        InvalidHash,
        InvalidBufferHash
    }
}
