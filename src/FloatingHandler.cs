/// <summary>
/// Callback that receives a single float.
/// </summary>
public delegate void FloatingHandler(float value);
