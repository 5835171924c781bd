/// <summary>
/// Callback that freezes or unfreezes whatever answers to the given flag.
/// </summary>
public delegate void FreezeHandler(int flag, bool freeze);
