/// <summary>
/// Four texture keys: play, followed by three share variants, valued 0 to 3.
/// </summary>
public enum MyTextures
{
	play,
	t_share,
	f_share,
	b_share
}
