/*
 * Holds one internal integer constant, teams_count, fixed at 30.
 */
namespace GaldeDex
{
    static class NumericConst
    {
        internal const int teams_count = 30;
    }
}
