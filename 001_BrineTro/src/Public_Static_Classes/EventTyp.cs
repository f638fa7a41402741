/*
 * Lists five event kinds, implicitly numbered 0 (Error) to 4 (FailureAudit).
 */
namespace BrineTro.Public_Static_Classes
{
    public enum EventTyp
    {
        Error,
        Warning,
        Information,
        SuccessAudit,
        FailureAudit
    }
}
