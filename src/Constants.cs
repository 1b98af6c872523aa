namespace GaldeDex
{
    /// <summary>
    /// Names and values shared by several parts of the program.
    /// </summary>
    internal static class Constants
    {
    }
}
