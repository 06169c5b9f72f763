/// <summary>
/// Delegate type for parameterless callbacks that return nothing.
/// </summary>
public delegate void CallBack_Void();
