namespace Common.Oval.Inteface
{
    /// <summary>
    /// A target's file finder (Oval5's BaseFileFinder and its Windows and Unix kinds).
    /// </summary>
    public interface IFileFinder
    {
    }
}
