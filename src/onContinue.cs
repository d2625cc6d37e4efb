/// <summary>
/// Parameterless callback signature for a continue action.
/// </summary>
public delegate void onContinueDelegate();
