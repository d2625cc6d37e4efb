/// <summary>
/// Callback signatures carrying a message string for failed and successful requests.
/// </summary>
public delegate void RequestFailed(string message);
public delegate void RequestSuccess(string message);
