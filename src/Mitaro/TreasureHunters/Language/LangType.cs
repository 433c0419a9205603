/*
 * Language codes numbered 1 to 11, so zero matches no member.
 */
namespace Language
{
	public enum LangType
	{
		RU = 1, EN,FR,DE,PT,IT,ES,TR,KR,JP,CN
	}
}
