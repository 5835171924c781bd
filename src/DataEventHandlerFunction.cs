/// <summary>
/// Callback type that receives a CEvent and returns nothing.
/// </summary>
public delegate void DataEventHandlerFunction(CEvent e);
