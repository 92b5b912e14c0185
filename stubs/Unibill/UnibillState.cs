// Stand-in for Unibill's UnibillState (how initialisation went).
/// <summary>
/// How initialisation went; the stand-in always reports SUCCESS.
/// </summary>
public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR
}
