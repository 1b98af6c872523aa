/*
 * Packed activity ID layout: bit 24 marks a team, bits 16–23 hold the sport, bits 0–15 the
 * activity.
 */
namespace GaldeDex.Data.Model
{
    internal class ActivityConstants
    {
        public const ulong TEAM_FLAG = 0x0000000001000000;
        public const ulong SPORT_MASK = 0x0000000000FF0000;
        public const ulong ACTIVITY_MASK = 0x000000000000FFFF;
    }
}
