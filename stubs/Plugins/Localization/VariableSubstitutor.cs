/*
 * Stand-in for Prime31 Localization's VariableSubstitutor. PPLanguage only names it in a using
 * alias and calls none of its members.
 */
namespace Prime31.Localization
{
	public static class VariableSubstitutor
	{
	}
}
