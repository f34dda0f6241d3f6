/*
 * Grades HeroBase registers: Perfect, Good, Early tap, or Late when untapped.
 */
namespace Levels.Utils
{
	public enum TapType
	{
		Perfect,
		Good,
		Early,
		Late
	}
}
