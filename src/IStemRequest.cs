/// <summary>
/// Marks an object that can hold a music stem through MusicPlayer.AddStemRequest; the stem plays
/// while any holder keeps it.
/// </summary>
public interface IStemRequest
{
}
