/// <summary>
/// A callback with no parameters and no result; PopupBoxBase.Show and Hide use it for completion.
/// </summary>
public delegate void ED_Void();
