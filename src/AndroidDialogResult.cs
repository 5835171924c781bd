/// <summary>
/// Results a dialog can report, numbered from zero in the order listed.
/// </summary>
public enum AndroidDialogResult
{
	YES = 0, NO, RATED, REMIND, DECLINED, CLOSED
};
