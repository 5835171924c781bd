/// <summary>
/// Parameterless callback; menu pages and selections store these as actions.
/// </summary>
public delegate void CommonHandler();
