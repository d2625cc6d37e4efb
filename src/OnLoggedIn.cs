/// <summary>
/// Parameterless callback signature for a successful-login notification.
/// </summary>
public delegate void OnSuccessfulLogin();
