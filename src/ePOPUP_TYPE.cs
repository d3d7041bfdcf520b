/// <summary>
/// Button set of a csPopup: OK alone, or YES and NO.
/// </summary>
public enum ePOPUP_TYPE
{
	OK,
	YESNO
}
