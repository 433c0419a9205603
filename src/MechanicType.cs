/// <summary>
/// Thirteen mechanic kinds valued 0 to 12; generation kinds are separate members.
/// </summary>
public enum MechanicType
{
	Cat,
	GoldCat,
	Owl,
	OwlGeneration,
	DownItem,
	Bug,
	BugGeneration,
	CatGeneration,
	Bomb,
	Spirit,
	Sand,
	Parrot,
	ParrotGeneration
}
