/*
 * RU starts at 1, so 0 matches no member; CN ends at 11.
 */
namespace Language
{
public enum LangType
{
	RU = 1,
	EN,
	FR,
	DE,
	PT,
	IT,
	ES,
	TR,
	KR,
	JP,
	CN
}
}
