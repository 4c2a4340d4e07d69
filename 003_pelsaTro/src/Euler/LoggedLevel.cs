namespace Euler.Flog
{
    public enum LoggedLevel
    {
        Warning,
        Error,
        Critical
    }
}
