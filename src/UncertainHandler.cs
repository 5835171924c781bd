/// <summary>
/// Callback that receives a loose list of values, such as a curve point's comment strings.
/// </summary>
public delegate void UncertainHandler(object[] para);
