/// <summary>
/// Handler signature that receives the finishing popup and its completion arguments.
/// </summary>
public delegate void PopupCompleteDelegate(PopupBase sender, PopupCompleteEventArgs args);
