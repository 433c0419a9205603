/// <summary>
/// Target component with a read-write IsBlocked flag and an Initialize step.
/// </summary>
public interface ITargetComponent
{
	bool IsBlocked
	{
		get;
		set;
	}

	void Initialize();
}
