/*
 * Stand-in for Prime31 Localization's LanguageCode: the codes the game uses. N (none) comes
 * first, so an unset field differs from every real language.
 */
namespace Prime31.Localization
{
	public enum LanguageCode
	{
		N,
		EN,
		FR,
		IT,
		ES,
		PT,
		RU,
		TR,
		AR,
		ZH,
		KO,
		JA
	}
}
