/*
 * Lists the available string-distance metrics and adds a CaseSensitive switch. The enum has no
 * Flags attribute and its values run from 0 to 12 in order. Combining two of them with | therefore
 * gives another member: UseJaccardDistance (1) | UseJaroDistance (2) is 3, which is
 * UseJaroWinklerDistance.
 */
namespace FuzzyString
{
	public enum FuzzyStringComparisonOptions
	{
		UseHammingDistance,
		UseJaccardDistance,
		UseJaroDistance,
		UseJaroWinklerDistance,
		UseLevenshteinDistance,
		UseLongestCommonSubsequence,
		UseLongestCommonSubstring,
		UseNormalizedLevenshteinDistance,
		UseOverlapCoefficient,
		UseRatcliffObershelpSimilarity,
		UseSorensenDiceDistance,
		UseTanimotoCoefficient,
		CaseSensitive
	}
}
