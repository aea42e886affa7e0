/// <summary>
/// Four audience levels, numbered 0 to 3 in declaration order, from NONE to EVERYONE.
/// </summary>
public enum FacebookSessionDefaultAudience
{
	NONE,
	ONLY_ME,
	FRIENDS,
	EVERYONE
};
