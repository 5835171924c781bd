/// <summary>
/// Callback type that takes one bool and returns nothing.
/// </summary>
public delegate void BooleanHandler(bool boolean);
