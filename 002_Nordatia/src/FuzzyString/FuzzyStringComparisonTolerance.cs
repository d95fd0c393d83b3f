/*
 * Strictness levels for a fuzzy match, with Manual for a tolerance the caller sets.
 */
namespace FuzzyString
{
	public enum FuzzyStringComparisonTolerance
	{
		Strong,
		Normal,
		Weak,
		Manual
	}
}
