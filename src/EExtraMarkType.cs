/// <summary>
/// Values have no explicit numbers, so wild is 0, bonus 1, scatter 2.
/// </summary>
public enum EExtraMarkType
{
	wild,
	bonus,
	scatter
}
