/// <summary>
/// Groups three integer ids; as a struct, each copy is an independent value.
/// </summary>
public struct RenderCfg
{
	public int heroId;
	public int partId;
	public int spriteId;
}
