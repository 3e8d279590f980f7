/// <summary>
/// Touch input switched on or off, as Lua sees it.
/// </summary>
public enum TouchMode
{
	On,
	Off
}
