/// <summary>
/// 通用委托：无参有返回值、一参有返回值（返回值类型在前）；无参无返回值的 ED_Void 在 ED_Void.cs
/// </summary>
public delegate R ED_0Param_Return<R>();

public delegate R ED_1Param_Return<R, P1>(P1 param1);
